/*
 * Stand-in for NativeWin32API's native half (the CNativeCalls block and its routines) and the
 * Win32 calls it makes, which Windows alone has. The ARP table comes from /proc/net/arp, or from
 * the file of that format that ARP_TABLE_FILE names. Window calls reach the Windows Forms
 * control of this process with that handle. Shutdown is only reported on standard error.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct CNativeCalls
{
    public uint hWaitTimer;
    public uint mWakeupSem;
    public T_ARPInfo* pArpInfo;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public unsafe struct T_ARPInfo
{
    public fixed byte ip[4];
    public fixed byte mac[6];
}

public static unsafe partial class Module1
{
    const uint ES_CONTINUOUS = 0x80000000;
    static uint executionState = ES_CONTINUOUS;

    /// <summary>Reads the ARP table into pArpInfo; the count, or -1 when it can't be read.</summary>
    public static int uh(CNativeCalls* pNative)
    {
        string[] lines;
        try
        {
            lines = File.ReadAllLines(Environment.GetEnvironmentVariable("ARP_TABLE_FILE") ?? "/proc/net/arp");
        }
        catch (Exception)
        {
            return -1;
        }
        var entries = new System.Collections.Generic.List<byte[]>();
        foreach (string line in lines)
        {
            // IP address, HW type, Flags, HW address, Mask, Device; the header parses as neither.
            string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            IPAddress ip;
            string[] mac = f.Length > 3 ? f[3].Split(':') : new string[0];
            if (mac.Length != 6 || !IPAddress.TryParse(f[0], out ip) || ip.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                continue;
            var entry = new byte[10];
            ip.GetAddressBytes().CopyTo(entry, 0);
            for (int i = 0; i < 6; i++)
                entry[4 + i] = Convert.ToByte(mac[i], 16);
            entries.Add(entry);
        }
        pNative->pArpInfo = null;
        if (entries.Count == 0)
            return 0;
        byte* p = (byte*)@new((uint)entries.Count * 10);
        for (int i = 0; i < entries.Count; i++)
            Marshal.Copy(entries[i], 0, (IntPtr)(p + i * 10), 10);
        pNative->pArpInfo = (T_ARPInfo*)p;
        return entries.Count;
    }

    public static void vb(T_ARPInfo* pArpInfo)
    {
        delete(pArpInfo);
    }

    class WaitableTimer
    {
        public DateTime Due;
        public bool Cancelled;
    }

    /// <summary>Sets a wake-up timer due seconds from now.</summary>
    public static bool uf(CNativeCalls* pNative, uint seconds)
    {
        pNative->hWaitTimer = NewHandle(new WaitableTimer { Due = DateTime.Now.AddSeconds(seconds) });
        return true;
    }

    public static int CancelWaitableTimer(uint h)
    {
        var timer = GetHandle(h) as WaitableTimer;
        if (timer == null)
            return 0;
        timer.Cancelled = true;
        return 1;
    }

    /// <summary>Takes the caption and border off the form with that handle.</summary>
    public static bool ud(CNativeCalls* pNative, HWND__* hwnd, int captionBarHeight)
    {
        var form = Control.FromHandle((IntPtr)hwnd) as Form;
        if (form == null)
            return false;
        form.Invoke((MethodInvoker)delegate { form.FormBorderStyle = FormBorderStyle.None; });
        return true;
    }

    static int Deliver(Control c, Message m)
    {
        var args = new object[] { m };
        typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, args);
        return (int)((Message)args[0]).Result;
    }

    /// <summary>Runs the window procedure of the control with that handle at once.</summary>
    public static int SendMessageW(HWND__* hwnd, uint msg, uint wParam, int lParam)
    {
        Control c = Control.FromHandle((IntPtr)hwnd);
        if (c == null)
            return 0;
        Message m = Message.Create((IntPtr)hwnd, (int)msg, (IntPtr)wParam, (IntPtr)lParam);
        return (int)c.Invoke((Func<int>)(() => Deliver(c, m)));
    }

    /// <summary>Queues the message on the thread of the control with that handle.</summary>
    public static int PostMessageW(HWND__* hwnd, uint msg, uint wParam, int lParam)
    {
        Control c = Control.FromHandle((IntPtr)hwnd);
        if (c == null)
            return 0;
        Message m = Message.Create((IntPtr)hwnd, (int)msg, (IntPtr)wParam, (IntPtr)lParam);
        c.BeginInvoke((MethodInvoker)(() => Deliver(c, m)));
        return 1;
    }

    static void ReleaseCapture(Control.ControlCollection controls)
    {
        foreach (Control c in controls)
        {
            c.Capture = false;
            ReleaseCapture(c.Controls);
        }
    }

    public static int ReleaseCapture()
    {
        foreach (Form f in Application.OpenForms)
        {
            f.Capture = false;
            ReleaseCapture(f.Controls);
        }
        return 1;
    }

    /// <summary>Never ends the session here: it reports the request.</summary>
    public static int ExitWindowsEx(uint flags, uint reason)
    {
        Console.Error.WriteLine("ExitWindowsEx flags 0x{0:X8} reason 0x{1:X8}", flags, reason);
        return 1;
    }

    public static uint SetThreadExecutionState(uint flags)
    {
        lock (handles)
        {
            uint previous = executionState;
            executionState = flags;
            return previous;
        }
    }
}
