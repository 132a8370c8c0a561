/*
 * Exercises NS_ManagedEagleDTV.ManagedEagleDTV against a tab-separated data file named by the
 * EAGLEDTV_DATA environment variable. The constructor writes the file and sets the variable, so
 * every ManagedEagleDTV made in a test reads it, and Dispose clears the variable and removes the
 * temporary directory. The tests check the native object's lifetime through Gui.PointerField on
 * m_pUMEagleDTV and the required order of LoadEagleDTVLib before LoadEagleDTVDev. They also check
 * how the file's rows come back as managed objects through the notification callbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NS_ManagedEagleDTV;
using Xunit;

public class ManagedEagleDTVTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own directory and data
    /// file.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "dtv-" + Guid.NewGuid().ToString("N"));

    public ManagedEagleDTVTests()
    {
        Directory.CreateDirectory(dir);
        // Each row starts with its kind, and its fields are tab separated; the folder row names
        // this directory, which the file-change test writes into.
        Data("product\tefzCURR_INSTL_TYPE_ESTIMA_1DR",
            "channel\t1\t27\tOne\tProv A\t1\t0x0400",
            "channel\t2\t26\tTwo\t\t1\t0x0408",
            "channel\t3\t25\tThree\tProv B\t2\t0x0410",
            "service\t1\t1\t27\t32736\t1024\t1\tProv A\tOne",
            "event\t7\t1\t27\t1024\t2026,12,18,20,30,0\t1,15,0\tNews\t\tToday\t2"
                + "\t2\t16\t0\t1\t1\t48000\tjpn\t\tMain\t2\t17\t1\t0\t3\t32000\tjpn\teng\tDual",
            "stream\t1024\t32736\t273\t2\t2\t5\t0\t2",
            "stream\t1024\t32736\t274\t0\t3\t6\t16\t15",
            "time\t2026\t12\t18\t20\t31\t5",
            "folder\t" + dir);
    }

    public void Dispose()
    {
        // Clearing the variable stops objects made later from being pointed at a deleted file.
        Environment.SetEnvironmentVariable("EAGLEDTV_DATA", null);
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Overwrites data.tsv with only the given rows and points the variable at it, replacing the
    /// constructor's data.
    /// </summary>
    void Data(params string[] lines)
    {
        string path = Path.Combine(dir, "data.tsv");
        File.WriteAllLines(path, lines);
        Environment.SetEnvironmentVariable("EAGLEDTV_DATA", path);
    }

    /// <summary>
    /// Returns an object with both the library and the device loaded, asserting each step; the
    /// library must come first, as the load test shows.
    /// </summary>
    static ManagedEagleDTV Loaded()
    {
        var dtv = new ManagedEagleDTV();
        Assert.Equal(0, dtv.LoadEagleDTVLib());
        Assert.Equal(M_Load_EagleDTV_Status.LOAD_EGL_OK, dtv.LoadEagleDTVDev(IntPtr.Zero));
        return dtv;
    }

    [Fact]
    public void CreatingAndDisposingBuildsAndDeletesTheNativeObject()
    {
        var dtv = new ManagedEagleDTV();
        // The native block's address, read from a private pointer field.
        IntPtr first = Gui.PointerField(dtv, "m_pUMEagleDTV");
        Assert.NotEqual(IntPtr.Zero, first);
        dtv.Dispose();
        // The freed block is the one the next object gets, and a second Dispose leaves it to that one.
        using (var next = new ManagedEagleDTV())
        {
            Assert.Equal(first, Gui.PointerField(next, "m_pUMEagleDTV"));
            // The test reads the second Dispose this way: if it freed the block again, next's
            // block would be free for other to receive, so a different address shows it did
            // nothing.
            dtv.Dispose();
            using (var other = new ManagedEagleDTV())
                Assert.NotEqual(first, Gui.PointerField(other, "m_pUMEagleDTV"));
        }

        // One dropped without Dispose is freed by its finalizer.
        IntPtr dropped = Dropped();
        // Collecting and waiting for finalizers lets the dropped object's finalizer run before a
        // new object is made, so the new object can receive the block it freed.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        using (var next = new ManagedEagleDTV())
            Assert.Equal(dropped, Gui.PointerField(next, "m_pUMEagleDTV"));
    }

    static IntPtr Dropped()
    {
        // Made on another thread, so that no stale reference stays on this stack.
        IntPtr p = IntPtr.Zero;
        // The thread keeps only the address and never the object.
        var t = new Thread(() => p = Gui.PointerField(new ManagedEagleDTV(), "m_pUMEagleDTV"));
        t.Start();
        t.Join();
        return p;
    }

    [Fact]
    public void DeviceTypeReportsTheInstalledProduct()
    {
        using (var dtv = new ManagedEagleDTV())
        {
            Assert.Equal(M_DeviceType.M_DEV_TYPE_ESTIMA_1DR, dtv.Prop_DeviceType);
            var info = new M_struct_DeviceInfo();
            dtv.GetCurrInstalledProduct(info);
            Assert.Equal(M_DeviceType.M_DEV_TYPE_ESTIMA_1DR, info.dtDevType);
        }
    }

    /// <summary>
    /// Each product name maps to one device type; an unknown value or a missing product row gives
    /// M_DEV_TYPE_UNKNOWN.
    /// </summary>
    [Theory]
    [InlineData("efzCURR_INSTL_TYPE_NONE", M_DeviceType.M_DEV_TYPE_UNKNOWN)]
    [InlineData("efzCURR_INSTL_TYPE_ESTIMA_1D", M_DeviceType.M_DEV_TYPE_ESTIMA_1D)]
    [InlineData("efzCURR_INSTL_TYPE_ESTIMA_1DE", M_DeviceType.M_DEV_TYPE_ESTIMA_1DE)]
    [InlineData("efzCURR_INSTL_TYPE_ESTIMA_1DEL", M_DeviceType.M_DEV_TYPE_ESTIMA_1DEL)]
    [InlineData("efzCURR_INSTL_TYPE_ESTIMA_TBS", M_DeviceType.M_DEV_TYPE_ESTIMA_TBS)]
    [InlineData("efzCURR_INSTL_TYPE_FSEGLEGEND", M_DeviceType.M_DEV_TYPE_FSEG_LEGEND)]
    [InlineData("99", M_DeviceType.M_DEV_TYPE_UNKNOWN)]
    [InlineData(null, M_DeviceType.M_DEV_TYPE_UNKNOWN)]
    public void EachProductMapsToItsDeviceType(string product, M_DeviceType type)
    {
        // A null product writes only a comment row, so the file has no product row at all.
        Data(product == null ? "# no product" : "product\t" + product);
        using (var dtv = new ManagedEagleDTV())
            Assert.Equal(type, dtv.Prop_DeviceType);
    }

    [Fact]
    public void LoadsAndUnloadsTheEngineAndTheDevice()
    {
        using (var dtv = new ManagedEagleDTV())
        {
            // Loading the device before the library fails with LOAD_EGL_E_LOAD_LIB_FAIL.
            Assert.Equal(M_Load_EagleDTV_Status.LOAD_EGL_E_LOAD_LIB_FAIL, dtv.LoadEagleDTVDev(IntPtr.Zero));
            Assert.Equal(0, dtv.LoadEagleDTVLib());
            Assert.Equal(M_Load_EagleDTV_Status.LOAD_EGL_OK, dtv.LoadEagleDTVDev(IntPtr.Zero));
            Assert.Equal(0, dtv.RunUVMeter());
            // After unloading, the meter no longer answers 0, and the device load fails again
            // until the library is reloaded.
            dtv.UnloadEagleDTV();
            Assert.NotEqual(0, dtv.RunUVMeter());
            // A second unload does nothing, and the device needs the library again.
            dtv.UnloadEagleDTV();
            Assert.Equal(M_Load_EagleDTV_Status.LOAD_EGL_E_LOAD_LIB_FAIL, dtv.LoadEagleDTVDev(IntPtr.Zero));
        }
    }

    [Fact]
    public void DataBroadcastWindowIsLoadedRefreshedAndNotified()
    {
        using (var dtv = Loaded())
        using (var panel = new Panel())
        using (Gui.Host(panel, 100, 100))
        {
            int invalidated = 0;
            // Counts invalidations of the host panel to see whether RefreshBMLWnd reaches the
            // window passed to LoadBML.
            panel.Invalidated += (s, e) => invalidated++;
            dtv.RefreshBMLWnd();
            // Before LoadBML there is no window, so a refresh invalidates nothing; after it, one
            // refresh gives exactly one invalidation.
            Assert.Equal(0, invalidated);
            Assert.Equal(0, dtv.LoadBML(IntPtr.Zero, panel.Handle, M_EglProfileType.M_eglProfA));
            dtv.RefreshBMLWnd();
            Assert.Equal(1, invalidated);
            Assert.Equal(0, dtv.NotifyBMLDownloaded(0x8007));
        }
    }

    [Fact]
    public void AddScheduleTakesRealDatesWithAPositiveDuration()
    {
        using (var dtv = Loaded())
        {
            // Arguments run minute, hour, day, month, year, duration, flag. A leap day is accepted
            // in a leap year and refused in a non-leap year, and minute 60 and a zero duration are
            // both refused.
            Assert.True(dtv.AddSchedule(30, 20, 18, 12, 2026, 60, true));
            Assert.True(dtv.AddSchedule(0, 0, 29, 2, 2028, 1, false));
            Assert.False(dtv.AddSchedule(0, 0, 29, 2, 2027, 60, false));
            Assert.False(dtv.AddSchedule(60, 20, 18, 12, 2026, 60, false));
            Assert.False(dtv.AddSchedule(30, 20, 18, 12, 2026, 0, false));
        }
    }

    [Fact]
    public void MeterSubtitlesAndStopAnswerZeroOnlyWithTheDeviceLoaded()
    {
        using (var dtv = new ManagedEagleDTV())
        using (var panel = new Panel())
        {
            // Only the library is loaded here, so these calls fail; each answers 0 once the device
            // is loaded.
            dtv.LoadEagleDTVLib();
            Assert.NotEqual(0, dtv.RunUVMeter());
            Assert.NotEqual(0, dtv.InitSubTitle(panel.Handle));
            Assert.NotEqual(0, dtv.Stop());
            dtv.LoadEagleDTVDev(IntPtr.Zero);
            Assert.Equal(0, dtv.RunUVMeter());
            Assert.Equal(0, dtv.StopUVMeter());
            Assert.Equal(0, dtv.InitSubTitle(panel.Handle));
            Assert.Equal(0, dtv.RepositionSubTitle());
            Assert.Equal(0, dtv.Stop());
        }
    }

    [Fact]
    public void TableUpdatesAnswerTheFailureCodeWithoutTheDevice()
    {
        using (var dtv = new ManagedEagleDTV())
        {
            dtv.LoadEagleDTVLib();
            // With the device never loaded, all three table updates return the same failure code.
            Assert.Equal(-2147467259, dtv.UpdateTDT());
            Assert.Equal(-2147467259, dtv.ForceUpdateSDT());
            Assert.Equal(-2147467259, dtv.ForceUpdateEIT());
        }
    }

    [Fact]
    public void NotificationsReachTheHostAsManagedObjects()
    {
        var channels = new List<M_SDTChannelInfo>();
        var services = new List<M_NIT_ServiceInfo>();
        var events = new List<M_EPGEventInfo>();
        var streams = new List<M_PMT_ESEventInfo>();
        int[] time = null;
        using (var dtv = new ManagedEagleDTV())
        {
            // The handlers are set before loading, and each list collects one managed object per
            // matching data row.
            dtv.SetUpdateSDTNotification(channels.Add);
            dtv.SetUpdateNITSLNotification(services.Add);
            dtv.SetUpdateEITNotification(events.Add);
            dtv.SetUpdatePMTESNotification(streams.Add);
            dtv.SetUpdateTDTNotification((y, mo, d, h, mi, s) => time = new[] { y, mo, d, h, mi, s });
            dtv.LoadEagleDTVLib();
            dtv.LoadEagleDTVDev(IntPtr.Zero);
            Assert.Equal(0, dtv.ForceUpdateSDT());
            Assert.Equal(0, dtv.ForceUpdateEIT());
            Assert.Equal(0, dtv.UpdateTDT());
        }

        // Channel fields map in order: the row with 3, 25, Three, Prov B, 2 becomes iRemokonChnNum
        // 3, iFreqChnNum 25, name, provider, type 2, with serviceIds kept as text; an empty
        // provider field comes back null, not empty.
        Assert.Equal(new[] { "One", "Two", "Three" }, channels.ConvertAll(c => c.name));
        Assert.Null(channels[1].provider);
        Assert.Equal("Prov B", channels[2].provider);
        Assert.Equal(3, channels[2].iRemokonChnNum);
        Assert.Equal(25, channels[2].iFreqChnNum);
        Assert.Equal(2, channels[2].type);
        Assert.Equal("0x0410", channels[2].serviceIds);

        // The service row's first field becomes bIs3Seg, followed by remote channel, frequency
        // channel, TSID, service ID and type, then the provider and service names.
        var sv = Assert.Single(services);
        Assert.True(sv.bIs3Seg);
        Assert.Equal(new[] { 1, 27, 32736, 1024, 1 }, new[] { sv.iRemokonChnNum, sv.iFreqChn, sv.iTSID, sv.iServiceID, sv.iServiceType });
        Assert.Equal("Prov A", sv.szProviderName);
        Assert.Equal("One", sv.szServiceName);

        // An event row holds id, remote and frequency channels, service ID, a six-number start
        // time, a three-number duration, title, subtitle, text and the audio count, then nine
        // fields per audio item: component type, tag, multi-language flag, main-language flag,
        // quality, sampling rate, two language names and text.
        var ev = Assert.Single(events);
        Assert.Equal(new[] { 7, 1, 27, 1024 }, new[] { ev.id, ev.iRemokonChn, ev.iFreqChn, ev.iServiceID });
        Assert.Equal(new short[] { 2026, 12, 18, 20, 30, 0 }, ev.startTime);
        Assert.Equal(new short[] { 1, 15, 0 }, ev.duration);
        Assert.Equal("News", ev.title);
        Assert.Null(ev.subtitle);
        Assert.Equal("Today", ev.text);
        Assert.Equal(2, ev.iNumAudioItem);
        var a = ev.AudioInfoList[1];
        Assert.Equal(new short[] { 2, 17, 3 }, new[] { a.sComponentType, a.sComponentTag, a.sQualityIndicator });
        Assert.True(a.bHasMultiLang);
        Assert.False(a.bIsLang1Main);
        Assert.Equal(32000, a.iSamplingRate);
        Assert.Equal(new[] { "jpn", "eng", "Dual" }, new[] { a.szLang1Name, a.szLang2Name, a.szText });
        // An empty second language name comes back null.
        Assert.Null(ev.AudioInfoList[0].szLang2Name);
        Assert.True(ev.AudioInfoList[0].bIsLang1Main);

        // Both stream rows arrive; in the second, PID type field 3 and stream type field 15 come
        // back as M_PT_Audio and M_ST_AAC.
        Assert.Equal(2, streams.Count);
        var es = streams[1];
        Assert.Equal(new[] { 1024, 32736, 274, 0 }, new[] { es.iServiceID, es.iTSID, es.iPID, es.iCopyGenStatus });
        Assert.Equal(M_PIDType.M_PT_Audio, es.ptPIDType);
        Assert.Equal(new short[] { 6, 16 }, new[] { es.sContCount, es.sComponentTag });
        Assert.Equal(M_StreamType.M_ST_AAC, es.stStreamType);

        Assert.Equal(new[] { 2026, 12, 18, 20, 31, 5 }, time);
    }

    [Fact]
    public void RecordingFolderChangesReachTheHostUntilTheMonitorStops()
    {
        // The handler may run off the test thread, so every access to the list is locked and the
        // event wakes the test thread.
        var kinds = new List<int>();
        var added = new ManualResetEventSlim();
        using (var dtv = new ManagedEagleDTV())
        {
            // Mono's watcher may report the write (3) before the addition (1).
            dtv.SetUpdateFileNotification(k => { lock (kinds) kinds.Add(k); if (k == 1) added.Set(); });
            dtv.LoadEagleDTVLib();
            dtv.LoadEagleDTVDev(IntPtr.Zero);
            File.WriteAllText(Path.Combine(dir, "rec1.ts"), "x");
            // Waits up to 10 seconds for an addition to be reported.
            Assert.True(added.Wait(10000));

            // After stopping, a short pause lets any notifications already queued arrive before
            // the list is cleared, so only changes after the stop count.
            dtv.StopMonitorDirectoryChanges();
            Thread.Sleep(500);
            lock (kinds) kinds.Clear();
            File.WriteAllText(Path.Combine(dir, "rec2.ts"), "x");
            // Gives the new file 1.5 seconds to be reported; nothing may arrive once monitoring
            // has stopped.
            Thread.Sleep(1500);
            lock (kinds) Assert.Empty(kinds);
            Assert.Equal(0, dtv.Stop());
        }
    }
}
