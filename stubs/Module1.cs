/*
 * Stand-in for the native side that the two wrappers (NativeWin32API and ManagedEagleDTV) call as
 * Module1: memory and the handle table that both share. The wrappers were built for 32 bits and
 * keep native pointers in 32-bit words, so every block comes from one anonymous mapping below
 * 2 GiB. NativeWin32.cs and EagleDTV.cs hold the rest of Module1.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public static unsafe partial class Module1
{
    const int PROT_READ = 1, PROT_WRITE = 2, MAP_PRIVATE = 2, MAP_ANONYMOUS = 0x20;
    const long ArenaSize = 64 << 20;

    [DllImport("libc")]
    static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

    [DllImport("libc")]
    static extern int munmap(IntPtr addr, UIntPtr length);

    static readonly object arenaLock = new object();
    static byte* arena;
    static long arenaUsed;
    static readonly Dictionary<long, uint> blockSizes = new Dictionary<long, uint>();
    static readonly Dictionary<uint, Stack<long>> freeBlocks = new Dictionary<uint, Stack<long>>();

    /// <summary>Maps the arena at the first low hint address the kernel honours.</summary>
    static void MapArena()
    {
        for (long hint = 0x10000000; hint + ArenaSize <= 0x80000000L; hint += 0x10000000)
        {
            IntPtr p = mmap((IntPtr)hint, (UIntPtr)(ulong)ArenaSize, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS, -1, IntPtr.Zero);
            if (p == (IntPtr)(-1))
                continue;
            if (p.ToInt64() + ArenaSize <= 0x80000000L)
            {
                arena = (byte*)p;
                return;
            }
            munmap(p, (UIntPtr)(ulong)ArenaSize);
        }
        throw new OutOfMemoryException("no memory below 2 GiB");
    }

    /// <summary>Zeroed memory, sizes rounded up to 16 bytes; null when the arena is full.</summary>
    public static void* @new(uint size)
    {
        uint n = Math.Max(16u, (size + 15) & ~15u);
        lock (arenaLock)
        {
            long addr;
            Stack<long> free;
            if (freeBlocks.TryGetValue(n, out free) && free.Count > 0)
                addr = free.Pop();
            else
            {
                if (arena == null)
                    MapArena();
                if (arenaUsed + n > ArenaSize)
                    return null;
                addr = (long)(arena + arenaUsed);
                arenaUsed += n;
            }
            blockSizes[addr] = n;
            for (uint i = 0; i < n; i++)
                ((byte*)addr)[i] = 0;
            return (void*)addr;
        }
    }

    public static void delete(void* p)
    {
        uint n;
        lock (arenaLock)
        {
            if (!blockSizes.TryGetValue((long)p, out n))
                return;
            blockSizes.Remove((long)p);
            if (!freeBlocks.ContainsKey(n))
                freeBlocks[n] = new Stack<long>();
            freeBlocks[n].Push((long)p);
        }
    }

    static readonly Dictionary<uint, object> handles = new Dictionary<uint, object>();
    static uint nextHandle = 0x100;

    static uint NewHandle(object o)
    {
        lock (handles)
        {
            nextHandle += 4;
            handles[nextHandle] = o;
            return nextHandle;
        }
    }

    static object GetHandle(uint h)
    {
        lock (handles)
        {
            object o;
            return handles.TryGetValue(h, out o) ? o : null;
        }
    }

    /// <summary>Removes a handle from the table and returns what it held, or null.</summary>
    static object TakeHandle(uint h)
    {
        lock (handles)
        {
            object o = GetHandle(h);
            handles.Remove(h);
            return o;
        }
    }

    public static int CloseHandle(uint h)
    {
        return TakeHandle(h) != null ? 1 : 0;
    }

    public static int DeleteObject(uint h)
    {
        return TakeHandle(h) != null ? 1 : 0;
    }

    /// <summary>A UTF-16 copy of s in the arena, as a 32-bit address; 0 for null.</summary>
    static int NewString(string s)
    {
        if (s == null)
            return 0;
        char* p = (char*)@new((uint)(s.Length + 1) * 2);
        for (int i = 0; i < s.Length; i++)
            p[i] = s[i];
        return (int)p;
    }
}

/// <summary>An opaque window handle.</summary>
public struct HWND__
{
}
