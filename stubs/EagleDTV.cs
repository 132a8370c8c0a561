/*
 * Stand-in for the native tuner engine and its device, which can't be had here. What the device
 * would receive it reads from a text file: the one that EAGLEDTV_DATA names, else
 * EagleDTV.sample.tsv beside this assembly. One record a line, fields tab-separated, the kind
 * first, then the fields in the order of the managed classes; an empty text field is a null
 * string, lines starting with # are comments:
 *   product  EglProduct name (or number)
 *   channel  iRemokonChnNum iFreqChnNum name provider type serviceIds
 *   service  bIs3Seg(0/1) iRemokonChnNum iFreqChn iTSID iServiceID iServiceType szProviderName szServiceName
 *   event    id iRemokonChn iFreqChn iServiceID startTime(6 numbers, comma-separated)
 *            duration(3 numbers, comma-separated) title subtitle text iNumAudioItem, then for
 *            each audio item: sComponentType sComponentTag bHasMultiLang(0/1) bIsLang1Main(0/1)
 *            sQualityIndicator iSamplingRate szLang1Name szLang2Name szText
 *   stream   iServiceID iTSID iPID iCopyGenStatus ptPIDType sContCount sComponentTag stStreamType
 *   time     year month day hour minute second
 *   folder   the recording folder to monitor
 * Records reach the host through the function pointers it registered, laid out as the wrapper
 * reads them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

[StructLayout(LayoutKind.Sequential, Size = 68276)]
public struct UnmanagedEagleDTV
{
}

public struct HINSTANCE__
{
}

public enum EglProfileType
{
    eglProfNone = 0,
    eglProfA = 1,
    eglProfC = 2,
    eglProfP2 = 3
}

public enum EglProduct
{
    efzCURR_INSTL_TYPE_NONE,
    efzCURR_INSTL_TYPE_ESTIMA_1D,
    efzCURR_INSTL_TYPE_ESTIMA_1DE,
    efzCURR_INSTL_TYPE_ESTIMA_1DR,
    efzCURR_INSTL_TYPE_ESTIMA_1DEL,
    efzCURR_INSTL_TYPE_ESTIMA_TBS,
    efzCURR_INSTL_TYPE_FSEGLEGEND
}

[StructLayout(LayoutKind.Sequential)]
public struct tagEPGChannelInfo
{
    public int iRemokonChnNum, iFreqChnNum, name, provider, type, serviceIds;
}

/// <summary>52 bytes, followed by iNumAudioItem tagEPGAudioInfo records.</summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct tagEPGEventInfo
{
    public int id, iRemokonChn, iFreqChn, iServiceID;
    public fixed short startTime[6];
    public fixed short duration[3];
    short reserved;
    public int title, subtitle, text, iNumAudioItem;
}

[StructLayout(LayoutKind.Sequential)]
public struct tagEPGAudioInfo
{
    public byte sComponentType, sComponentTag;
    short reserved;
    public int bHasMultiLang, bIsLang1Main;
    public byte sQualityIndicator;
    byte reserved1, reserved2, reserved3;
    public int iSamplingRate, szLang1Name, szLang2Name, szText;
}

[StructLayout(LayoutKind.Sequential)]
public struct UM_struct_PMT_ESEventInfo_TAG
{
    public int iServiceID, iTSID, iPID, iCopyGenStatus, ptPIDType;
    public byte sContCount, sComponentTag;
    short reserved;
    public int stStreamType;
}

[StructLayout(LayoutKind.Sequential)]
public struct UM_struct_NIT_ServiceInfo_TAG
{
    public int bIs3Seg, iRemokonChnNum, iFreqChn, iTSID, iServiceID, iServiceType, szProviderName, szServiceName;
}

public static unsafe partial class Module1
{
    const int E_NOT_LOADED = 1;
    // Byte offsets in the native object that the wrapper reads.
    const int OfsLibrary = 24, OfsLibrary2 = 28, OfsBMLWnd = 36, OfsMonitorSem = 68272;

    class Engine
    {
        public bool Loaded;
        public IntPtr SDT, EIT, TDT, PMT, NIT, File;
        public uint SubTitleWnd, BMLMessage;
        public readonly List<int[]> Schedules = new List<int[]>();
    }

    static readonly Dictionary<long, Engine> engines = new Dictionary<long, Engine>();

    static Engine Of(UnmanagedEagleDTV* p)
    {
        lock (engines)
            return engines[(long)p];
    }

    static string[][] Records(string kind)
    {
        string path = Environment.GetEnvironmentVariable("EAGLEDTV_DATA")
            ?? Path.Combine(Path.GetDirectoryName(typeof(Module1).Assembly.Location), "EagleDTV.sample.tsv");
        return File.ReadAllLines(path)
            .Where(l => l.Length > 0 && !l.StartsWith("#"))
            .Select(l => l.Split('\t'))
            .Where(f => f[0] == kind).ToArray();
    }

    static string Text(string field)
    {
        return field.Length == 0 ? null : field;
    }

    public static UnmanagedEagleDTV* ue(UnmanagedEagleDTV* memory)
    {
        lock (engines)
            engines[(long)memory] = new Engine();
        return memory;
    }

    public static void SetSDTNotification(UnmanagedEagleDTV* p, IntPtr fn) { Of(p).SDT = fn; }
    public static void SetEITNotification(UnmanagedEagleDTV* p, IntPtr fn) { Of(p).EIT = fn; }
    public static void SetTDTNotification(UnmanagedEagleDTV* p, IntPtr fn) { Of(p).TDT = fn; }
    public static void SetPMTESNotification(UnmanagedEagleDTV* p, IntPtr fn) { Of(p).PMT = fn; }
    public static void SetNITSLNotification(UnmanagedEagleDTV* p, IntPtr fn) { Of(p).NIT = fn; }
    public static void SetFileNotification(UnmanagedEagleDTV* p, IntPtr fn) { Of(p).File = fn; }

    public static EglProduct EagleGetProduct()
    {
        string[][] product = Records("product");
        return product.Length == 0 ? EglProduct.efzCURR_INSTL_TYPE_NONE : (EglProduct)Enum.Parse(typeof(EglProduct), product[0][1]);
    }

    /// <summary>Loads the engine library: the engine and library handles go to offsets 0, 24 and 28.</summary>
    public static int uz(UnmanagedEagleDTV* p)
    {
        byte* b = (byte*)p;
        *(uint*)b = NewHandle(Of(p));
        *(uint*)(b + OfsLibrary) = NewHandle("engine library");
        *(uint*)(b + OfsLibrary2) = NewHandle("device library");
        return 0;
    }

    /// <summary>Loads the device: starts the recording-folder monitor and sends the elementary streams.</summary>
    public static int va(UnmanagedEagleDTV* p, HWND__* hwnd)
    {
        byte* b = (byte*)p;
        if (*(int*)(b + OfsLibrary) == 0)
            return 4096; // LOAD_EGL_E_LOAD_LIB_FAIL
        Engine engine = Of(p);
        engine.Loaded = true;
        string[][] folder = Records("folder");
        if (folder.Length > 0)
        {
            var watcher = new FileSystemWatcher(folder[0][1]);
            // Win32's FILE_ACTION_ADDED, _REMOVED, _MODIFIED and _RENAMED_NEW_NAME.
            FileSystemEventHandler changed = (s, e) => Notify(engine.File,
                e.ChangeType == WatcherChangeTypes.Created ? 1 : e.ChangeType == WatcherChangeTypes.Deleted ? 2 : e.ChangeType == WatcherChangeTypes.Renamed ? 5 : 3);
            watcher.Created += changed;
            watcher.Deleted += changed;
            watcher.Changed += changed;
            watcher.Renamed += (s, e) => changed(s, e);
            watcher.EnableRaisingEvents = true;
            *(uint*)(b + OfsMonitorSem) = NewHandle(watcher);
        }
        foreach (string[] f in Records("stream"))
        {
            var es = new UM_struct_PMT_ESEventInfo_TAG
            {
                iServiceID = int.Parse(f[1]), iTSID = int.Parse(f[2]), iPID = int.Parse(f[3]), iCopyGenStatus = int.Parse(f[4]),
                ptPIDType = int.Parse(f[5]), sContCount = byte.Parse(f[6]), sComponentTag = byte.Parse(f[7]), stStreamType = int.Parse(f[8]),
            };
            if (engine.PMT != IntPtr.Zero)
                ((delegate* unmanaged[Cdecl]<UM_struct_PMT_ESEventInfo_TAG*, void>)engine.PMT)(&es);
        }
        return 0;
    }

    /// <summary>Stops the folder monitor whose handle this is.</summary>
    public static int ReleaseSemaphore(uint h, int count, int previous)
    {
        var watcher = TakeHandle(h) as FileSystemWatcher;
        if (watcher == null)
            return 0;
        watcher.EnableRaisingEvents = false;
        watcher.Dispose();
        return 1;
    }

    public static int ReleaseEagleDTV(int h)
    {
        var engine = TakeHandle((uint)h) as Engine;
        if (engine == null)
            return 0;
        engine.Loaded = false;
        return 1;
    }

    public static int FreeLibrary(int h)
    {
        return TakeHandle((uint)h) != null ? 1 : 0;
    }

    /// <summary>LoadBML: keeps the data-broadcast window at offset 36.</summary>
    public static int uu(UnmanagedEagleDTV* p, HINSTANCE__* inst, HWND__* hwnd, EglProfileType profile)
    {
        *(uint*)((byte*)p + OfsBMLWnd) = (uint)hwnd;
        return 0;
    }

    public static int InvalidateRect(uint hwnd, int rect, int erase)
    {
        Control c = Control.FromHandle((IntPtr)hwnd);
        if (c == null)
            return 0;
        c.Invalidate();
        return 1;
    }

    /// <summary>NotifyBMLDownloaded.</summary>
    public static int xu(UnmanagedEagleDTV* p, uint message)
    {
        Of(p).BMLMessage = message;
        return 0;
    }

    /// <summary>AddSchedule: 1 when the fields make a real date and the duration is positive.</summary>
    public static int ur(UnmanagedEagleDTV* p, int min, int hour, int day, int mon, int year, int durMin, int weekly)
    {
        if (durMin <= 0 || year < 1 || year > 9999 || mon < 1 || mon > 12 || day < 1 || day > DateTime.DaysInMonth(year, mon)
            || hour < 0 || hour > 23 || min < 0 || min > 59)
            return 0;
        Of(p).Schedules.Add(new[] { min, hour, day, mon, year, durMin, weekly });
        return 1;
    }

    static int Loaded(UnmanagedEagleDTV* p)
    {
        return Of(p).Loaded ? 0 : E_NOT_LOADED;
    }

    /// <summary>RunUVMeter.</summary>
    public static int vf(UnmanagedEagleDTV* p) { return Loaded(p); }

    /// <summary>StopUVMeter.</summary>
    public static int vg(UnmanagedEagleDTV* p) { return Loaded(p); }

    /// <summary>InitSubTitle: subtitles go to that window.</summary>
    public static int vi(UnmanagedEagleDTV* p, HWND__* hwnd)
    {
        int result = Loaded(p);
        if (result == 0)
            Of(p).SubTitleWnd = (uint)hwnd;
        return result;
    }

    /// <summary>RepositionSubTitle.</summary>
    public static int vl(UnmanagedEagleDTV* p) { return Loaded(p); }

    /// <summary>Stop.</summary>
    public static int xc(UnmanagedEagleDTV* p) { return Loaded(p); }

    /// <summary>UpdateTDT: the file's time, or the clock's without one.</summary>
    public static int wa(UnmanagedEagleDTV* p)
    {
        if (Loaded(p) != 0)
            return E_NOT_LOADED;
        Engine engine = Of(p);
        string[][] time = Records("time");
        DateTime n = DateTime.Now;
        int[] t = time.Length > 0 ? time[0].Skip(1).Select(int.Parse).ToArray() : new[] { n.Year, n.Month, n.Day, n.Hour, n.Minute, n.Second };
        if (engine.TDT != IntPtr.Zero)
            ((delegate* unmanaged[Cdecl]<int, int, int, int, int, int, void>)engine.TDT)(t[0], t[1], t[2], t[3], t[4], t[5]);
        return 0;
    }

    /// <summary>ForceUpdateSDT: each channel, then each network service.</summary>
    public static int vv(UnmanagedEagleDTV* p)
    {
        if (Loaded(p) != 0)
            return E_NOT_LOADED;
        Engine engine = Of(p);
        foreach (string[] f in Records("channel"))
        {
            var ch = new tagEPGChannelInfo
            {
                iRemokonChnNum = int.Parse(f[1]), iFreqChnNum = int.Parse(f[2]), name = NewString(Text(f[3])),
                provider = NewString(Text(f[4])), type = int.Parse(f[5]), serviceIds = NewString(Text(f[6])),
            };
            if (engine.SDT != IntPtr.Zero)
                ((delegate* unmanaged[Cdecl]<tagEPGChannelInfo*, void>)engine.SDT)(&ch);
            FreeStrings(ch.name, ch.provider, ch.serviceIds);
        }
        foreach (string[] f in Records("service"))
        {
            var sv = new UM_struct_NIT_ServiceInfo_TAG
            {
                bIs3Seg = int.Parse(f[1]), iRemokonChnNum = int.Parse(f[2]), iFreqChn = int.Parse(f[3]), iTSID = int.Parse(f[4]),
                iServiceID = int.Parse(f[5]), iServiceType = int.Parse(f[6]), szProviderName = NewString(Text(f[7])), szServiceName = NewString(Text(f[8])),
            };
            if (engine.NIT != IntPtr.Zero)
                ((delegate* unmanaged[Cdecl]<UM_struct_NIT_ServiceInfo_TAG*, void>)engine.NIT)(&sv);
            FreeStrings(sv.szProviderName, sv.szServiceName);
        }
        return 0;
    }

    /// <summary>ForceUpdateEIT: each guide event with its audio items.</summary>
    public static int vy(UnmanagedEagleDTV* p)
    {
        if (Loaded(p) != 0)
            return E_NOT_LOADED;
        Engine engine = Of(p);
        foreach (string[] f in Records("event"))
        {
            int count = int.Parse(f[10]);
            var ev = (tagEPGEventInfo*)@new((uint)(sizeof(tagEPGEventInfo) + count * sizeof(tagEPGAudioInfo)));
            ev->id = int.Parse(f[1]);
            ev->iRemokonChn = int.Parse(f[2]);
            ev->iFreqChn = int.Parse(f[3]);
            ev->iServiceID = int.Parse(f[4]);
            short[] start = f[5].Split(',').Select(short.Parse).ToArray(), duration = f[6].Split(',').Select(short.Parse).ToArray();
            for (int i = 0; i < 6; i++)
                ev->startTime[i] = start[i];
            for (int i = 0; i < 3; i++)
                ev->duration[i] = duration[i];
            ev->title = NewString(Text(f[7]));
            ev->subtitle = NewString(Text(f[8]));
            ev->text = NewString(Text(f[9]));
            ev->iNumAudioItem = count;
            var audio = (tagEPGAudioInfo*)(ev + 1);
            for (int i = 0; i < count; i++)
            {
                string[] a = f.Skip(11 + i * 9).Take(9).ToArray();
                audio[i].sComponentType = byte.Parse(a[0]);
                audio[i].sComponentTag = byte.Parse(a[1]);
                audio[i].bHasMultiLang = int.Parse(a[2]);
                audio[i].bIsLang1Main = int.Parse(a[3]);
                audio[i].sQualityIndicator = byte.Parse(a[4]);
                audio[i].iSamplingRate = int.Parse(a[5]);
                audio[i].szLang1Name = NewString(Text(a[6]));
                audio[i].szLang2Name = NewString(Text(a[7]));
                audio[i].szText = NewString(Text(a[8]));
            }
            if (engine.EIT != IntPtr.Zero)
                ((delegate* unmanaged[Cdecl]<tagEPGEventInfo*, void>)engine.EIT)(ev);
            for (int i = 0; i < count; i++)
                FreeStrings(audio[i].szLang1Name, audio[i].szLang2Name, audio[i].szText);
            FreeStrings(ev->title, ev->subtitle, ev->text);
            delete(ev);
        }
        return 0;
    }

    static void Notify(IntPtr fn, int iType)
    {
        if (fn != IntPtr.Zero)
            ((delegate* unmanaged[Cdecl]<int, void>)fn)(iType);
    }

    static void FreeStrings(params int[] strings)
    {
        foreach (int s in strings)
            delete((void*)s);
    }
}
