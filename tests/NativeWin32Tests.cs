/*
 * Tests NativeWin32API.NativeWin32Calls, reading its native state through the private m_pNative
 * pointer cast to CNativeCalls*, which is why the class is unsafe. The ARP tests feed a table
 * through a temporary file named by ARP_TABLE_FILE. The window tests use a shown Probe form that
 * answers one custom message, so sent and posted messages can be told apart.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using NativeWin32API;
using Xunit;

public unsafe class NativeWin32Tests
{
    /// <summary>
    /// Reads the pointer as an IntPtr through Gui.PointerField and casts it, so fields such as
    /// hWaitTimer can be read directly.
    /// </summary>
    static CNativeCalls* Native(NativeWin32Calls n) => (CNativeCalls*)Gui.PointerField(n, "m_pNative");

    /// <summary>
    /// Writes the table to a temporary file, or deletes the file for null so the path names
    /// nothing, then returns GetArpEntries' result. The finally block clears the variable and the
    /// file even when the call throws.
    /// </summary>
    static int Arp(string table, ArrayList list)
    {
        string path = Path.GetTempFileName();
        if (table != null) File.WriteAllText(path, table); else File.Delete(path);
        Environment.SetEnvironmentVariable("ARP_TABLE_FILE", path);
        try
        {
            using (var n = new NativeWin32Calls())
                return n.GetArpEntries(list);
        }
        finally
        {
            Environment.SetEnvironmentVariable("ARP_TABLE_FILE", null);
            File.Delete(path);
        }
    }

    const string Header = "IP address       HW type     Flags       HW address            Mask     Device\n";

    [Fact]
    public void GetArpEntriesListsTheTableAsEntries()
    {
        var list = new ArrayList();
        // The header row gives no entry; entries come in table order, with lower-case hardware
        // addresses returned upper-case.
        int n = Arp(Header +
            "192.168.1.1      0x1         0x2         00:1a:2b:3c:4d:5e     *        eth0\n" +
            "192.168.1.20     0x1         0x2         aa:bb:cc:dd:ee:0f     *        eth0\n" +
            "10.0.0.7         0x1         0x2         01:02:03:04:05:06     *        wlan0\n", list);
        Assert.Equal(3, n);
        Assert.Equal(3, list.Count);
        var e = (M_ARPEntry)list[1];
        Assert.Equal("192.168.1.20", e.strIPAddress);
        Assert.Equal("AA:BB:CC:DD:EE:0F", e.strMACAddress);
        Assert.Equal("00:1A:2B:3C:4D:5E", ((M_ARPEntry)list[0]).strMACAddress);
        Assert.Equal("10.0.0.7", ((M_ARPEntry)list[2]).strIPAddress);
    }

    [Fact]
    public void EmptyAndUnreadableTablesGiveNoEntries()
    {
        // The list is emptied before filling: a header-only table leaves it empty with count 0,
        // and a missing file leaves it empty with a negative result.
        var list = new ArrayList { "old" };
        Assert.Equal(0, Arp(Header, list));
        Assert.Empty(list);
        list.Add("old");
        Assert.True(Arp(null, list) < 0);
        Assert.Empty(list);
    }

    [Fact]
    public void ArpEntryComparesAddresses()
    {
        var e = new M_ARPEntry { IPAddress = new byte[] { 192, 168, 1, 20 }, MACAddress = new byte[] { 0, 1, 2, 3, 4, 5 } };
        Assert.True(e.CompareIPAddress(new byte[] { 192, 168, 1, 20 }));
        Assert.False(e.CompareIPAddress(new byte[] { 192, 168, 1, 21 }));
        // IsSameNetwork matches here when the first three bytes agree and fails when the third
        // byte differs.
        Assert.True(e.IsSameNetwork(new byte[] { 192, 168, 1, 99 }));
        Assert.False(e.IsSameNetwork(new byte[] { 192, 168, 2, 20 }));
        Assert.True(e.CompareMACAddress(new byte[] { 0, 1, 2, 3, 4, 5 }));
        Assert.False(e.CompareMACAddress(new byte[] { 0, 1, 2, 3, 4, 6 }));
    }

    [Fact]
    public void WakeupTimerIsSetThenCancelledAndClosedOnce()
    {
        using (var n = new NativeWin32Calls())
        {
            Assert.True(n.SetWakeupTimer(60));
            // Setting the timer stores a nonzero handle in the native block; killing it closes the
            // handle and zeroes the field.
            uint timer = Native(n)->hWaitTimer;
            Assert.NotEqual(0u, timer);
            n.KillWakeupTimer();
            Assert.Equal(0u, Native(n)->hWaitTimer);
            // The handle is gone, and a second kill does nothing.
            Assert.Equal(0, Module1.CloseHandle(timer));
            n.KillWakeupTimer();
            Assert.Equal(0u, Native(n)->hWaitTimer);
        }
    }

    class Probe : Form
    {
        public int Got;
        protected override void WndProc(ref Message m)
        {
            // Answers message 0x8001 by storing WParam plus LParam and returning 42, and leaves
            // every other message to the base form.
            if (m.Msg == 0x8001) { Got = (int)m.WParam + (int)m.LParam; m.Result = (IntPtr)42; return; }
            base.WndProc(ref m);
        }
    }

    [Fact]
    public void WindowCallsRemoveTheCaptionAndPassMessages()
    {
        using (var n = new NativeWin32Calls())
        using (var f = new Probe())
        {
            f.Show();
            Assert.True(n.Call_RemoveCaption(f.Handle, 20));
            Assert.Equal(FormBorderStyle.None, f.FormBorderStyle);
            Assert.False(n.Call_RemoveCaption((IntPtr)0x7777, 20));

            // Sending 3 and 4 runs the handler at once, giving Got 7 and result 42; an invalid
            // handle gives 0.
            Assert.Equal(42, n.Call_SendMessage(f.Handle, 0x8001, 3, 4));
            Assert.Equal(7, f.Got);
            Assert.Equal(0, n.Call_SendMessage((IntPtr)0x7777, 0x8001, 3, 4));

            // Posting only queues the message: the call returns 1 while Got stays 7, and after
            // DoEvents the handler adds 5 and 5 for 10.
            Assert.Equal(1, n.Call_PostMessage(f.Handle, 0x8001, 5, 5));
            Assert.Equal(7, f.Got);
            Application.DoEvents();
            Assert.Equal(10, f.Got);

            f.Capture = true;
            Assert.NotEqual(0, n.Call_ReleaseCapture());
            Assert.False(f.Capture);

            const uint WM_CLOSE = 0x10;
            // The posted close is processed by DoEvents and hides the form.
            n.Call_PostMessage(f.Handle, WM_CLOSE, 0, 0);
            Application.DoEvents();
            Assert.False(f.Visible);
        }
    }

    [Fact]
    public void ExitWindowsAsksWithThePlannedReasonWhenNoneIsGiven()
    {
        // Console.Error is redirected so each exit request's logged line can be read, and it is
        // restored in finally even if an assertion throws.
        var err = new StringWriter();
        var old = Console.Error;
        Console.SetError(err);
        try
        {
            using (var n = new NativeWin32Calls())
            {
                // The first request passes reason 0, and its logged line shows a nonzero reason in
                // its place; the second line shows the given reason.
                Assert.True(n.Call_ExitWindowsEx(0x4, 0));
                Assert.True(n.Call_ExitWindowsEx(0x0, 0x40001));
            }
        }
        finally
        {
            Console.SetError(old);
        }
        string[] lines = err.ToString().Trim().Split('\n');
        Assert.Equal(2, lines.Length);
        Assert.Contains("0x00000004", lines[0]);
        Assert.Contains("0x80040001", lines[0]);
        Assert.Contains("0x00040001", lines[1]);
    }

    [Fact]
    public void EnableSystemIdleSetsTheContinuousFlags()
    {
        using (var n = new NativeWin32Calls())
        {
            Assert.True(n.Call_EnableSystemIdle(false));
            // SetThreadExecutionState returns the previous state, so this call reads back what
            // Call_EnableSystemIdle set and resets it to the single flag passed.
            Assert.Equal(0x80000003u, Module1.SetThreadExecutionState(0x80000000));
            Assert.True(n.Call_EnableSystemIdle(true));
            Assert.Equal(0x80000000u, Module1.SetThreadExecutionState(0x80000000));
        }
    }

    [Fact]
    public void DisposeFreesTheNativeBlockOnce()
    {
        var n = new NativeWin32Calls();
        // Dispose frees the block and nulls the pointer, and a second call is tolerated.
        Assert.True(Native(n) != null);
        n.Dispose();
        Assert.True(Native(n) == null);
        n.Dispose();
    }
}
