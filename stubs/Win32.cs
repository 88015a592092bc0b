// Stand-in for the C runtime and Win32 functions that the program calls (operator new/delete,
// memmove_s, _invalid_parameter_noinfo, events and critical sections), which cannot be reached
// outside Windows. It is managed code over .NET: an event handle is a GCHandle of an EventWaitHandle,
// a critical section's first slot a GCHandle of a lock object, and new/delete hand out memory from
// one region mapped below 2 GB, so that every address fits the program's 4-byte slots.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

internal partial class Module1
{
    const long LowHeapSize = 0x10000000;
    static readonly object lowHeapLock = new object();
    static readonly Dictionary<int, Stack<int>> lowHeapFree = new Dictionary<int, Stack<int>>();
    static long lowHeapBase;
    static long lowHeapUsed;

    [DllImport("libc", SetLastError = true)]
    static extern IntPtr mmap(IntPtr address, UIntPtr length, int protection, int flags, int fd, IntPtr offset);

    [DllImport("libc", SetLastError = true)]
    static extern int munmap(IntPtr address, UIntPtr length);

    /// <summary>
    /// Maps the heap's region at the first free hint between 512 MB and 1.75 GB (PROT_READ |
    /// PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE | MAP_FIXED_NOREPLACE).
    /// </summary>
    static long MapLowHeap()
    {
        for (long hint = 0x20000000; hint + LowHeapSize <= 0x80000000; hint += LowHeapSize)
        {
            IntPtr region = mmap(new IntPtr(hint), new UIntPtr(LowHeapSize), 3, 0x2 | 0x20 | 0x4000 | 0x100000, -1, IntPtr.Zero);
            if (region.ToInt64() == hint)
            {
                return hint;
            }
            if (region.ToInt64() != -1)
            {
                munmap(region, new UIntPtr(LowHeapSize));
            }
        }
        throw new OutOfMemoryException("no address range below 2 GB is free");
    }

    /// <summary>
    /// With Cdecl the caller pops the arguments; with StdCall the callee does. On 32-bit x86, a
    /// convention that does not match the native function unbalances the stack on every call.
    /// </summary>
    public static unsafe void* @new(uint size)
    {
        // Blocks come in powers of two with an 8-byte header that keeps the size class; freed
        // blocks are zeroed and reused for the same class.
        int sizeClass = 4;
        while ((1L << sizeClass) < (long)size + 8)
        {
            sizeClass++;
        }
        lock (lowHeapLock)
        {
            if (lowHeapBase == 0)
            {
                lowHeapBase = MapLowHeap();
            }
            long block;
            Stack<int> free;
            if (lowHeapFree.TryGetValue(sizeClass, out free) && free.Count > 0)
            {
                block = free.Pop();
                for (long i = 8; i < (1L << sizeClass); i++)
                {
                    *(byte*)(block + i) = 0;
                }
            }
            else
            {
                if (lowHeapUsed + (1L << sizeClass) > LowHeapSize)
                {
                    throw new OutOfMemoryException();
                }
                block = lowHeapBase + lowHeapUsed;
                lowHeapUsed += 1L << sizeClass;
            }
            *(int*)block = sizeClass;
            return (void*)(block + 8);
        }
    }

    public static unsafe void delete(void* block)
    {
        if (block == null)
        {
            return;
        }
        int start = (int)block - 8;
        lock (lowHeapLock)
        {
            int sizeClass = *(int*)start;
            Stack<int> free;
            if (!lowHeapFree.TryGetValue(sizeClass, out free))
            {
                lowHeapFree[sizeClass] = free = new Stack<int>();
            }
            free.Push(start);
        }
    }

    /// <summary>
    /// Copies correctly even when the ranges overlap. When count exceeds destinationSize or a pointer
    /// is null, it reports an invalid parameter and returns nonzero instead of writing past the
    /// destination.
    /// </summary>
    public static unsafe int memmove_s(void* destination, uint destinationSize, void* source, uint count)
    {
        if (count == 0U)
        {
            return 0;
        }
        if (destination == null || source == null)
        {
            _invalid_parameter_noinfo();
            return 22;
        }
        if (count > destinationSize)
        {
            _invalid_parameter_noinfo();
            return 34;
        }
        Buffer.MemoryCopy(source, destination, destinationSize, count);
        return 0;
    }

    /// <summary>
    /// The C runtime ends the process here; the stand-in throws, so the caller's thread ends instead.
    /// </summary>
    public static void _invalid_parameter_noinfo()
    {
        throw new ArgumentException("invalid parameter");
    }

    /// <summary>
    /// manualReset zero gives an auto-reset event that wakes one waiter and clears itself; nonzero
    /// stays signalled until reset. A null name keeps the event private to this process. Failure
    /// returns null, not INVALID_HANDLE_VALUE.
    /// </summary>
    public static unsafe void* CreateEventW(_SECURITY_ATTRIBUTES* attributes, int manualReset, int initialState, char* name)
    {
        EventWaitHandle waitHandle = new EventWaitHandle(initialState != 0, manualReset != 0 ? EventResetMode.ManualReset : EventResetMode.AutoReset);
        return GCHandle.ToIntPtr(GCHandle.Alloc(waitHandle)).ToPointer();
    }

    public static unsafe int SetEvent(void* handle)
    {
        ((EventWaitHandle)GCHandle.FromIntPtr(new IntPtr(handle)).Target).Set();
        return 1;
    }

    /// <summary>
    /// Returns WAIT_OBJECT_0 (0) once the event is signalled, or WAIT_TIMEOUT (258).
    /// </summary>
    public static unsafe uint WaitForSingleObject(void* handle, uint milliseconds)
    {
        EventWaitHandle waitHandle = (EventWaitHandle)GCHandle.FromIntPtr(new IntPtr(handle)).Target;
        return waitHandle.WaitOne(milliseconds == uint.MaxValue ? Timeout.Infinite : (int)milliseconds) ? 0U : 258U;
    }

    /// <summary>
    /// With SetLastError set, the marshaler saves the thread's Win32 error right after each call.
    /// Read it with Marshal.GetLastWin32Error, because runtime work done in between can overwrite the
    /// native value. Each handle must be closed exactly once; a second close can hit an unrelated
    /// handle that reused the value.
    /// </summary>
    public static unsafe int CloseHandle(void* handle)
    {
        GCHandle gchandle = GCHandle.FromIntPtr(new IntPtr(handle));
        ((IDisposable)gchandle.Target).Dispose();
        gchandle.Free();
        return 1;
    }

    /// <summary>
    /// spinCount is how many times a waiting thread spins before blocking, which on multiprocessor
    /// machines avoids a kernel wait for short holds. The section must be initialized before the
    /// first Enter, and deleted only when no thread owns it.
    /// </summary>
    public static unsafe int InitializeCriticalSectionAndSpinCount(_RTL_CRITICAL_SECTION* section, uint spinCount)
    {
        *(int*)section = (int)GCHandle.ToIntPtr(GCHandle.Alloc(new object()));
        return 1;
    }

    /// <summary>
    /// The owning thread may enter again. Each Enter needs a matching Leave on that same thread, or
    /// other threads block forever.
    /// </summary>
    public static unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* section)
    {
        Monitor.Enter(GCHandle.FromIntPtr(new IntPtr(*(int*)section)).Target);
    }

    public static unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* section)
    {
        Monitor.Exit(GCHandle.FromIntPtr(new IntPtr(*(int*)section)).Target);
    }

    public static unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* section)
    {
        GCHandle.FromIntPtr(new IntPtr(*(int*)section)).Free();
        *(int*)section = 0;
    }
}
