/*
 * Stores a GCHandle as a 32-bit integer in a 4-byte slot, and copying allocates a fresh handle to
 * the same object.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct GcHandleHolder
{
	public unsafe static void CopyHandle(GcHandleHolder* target, GcHandleHolder* source)
	{
		GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
		GCHandle value = GCHandle.Alloc(sourceHandle.Target);
		*(int*)target = (int)GCHandle.ToIntPtr(value);
	}

	public unsafe static void FreeHandle(GcHandleHolder* target)
    {
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)target));
		// Zeroing the slot after Free marks it empty.
		handle.Free();
		*(int*)target = 0;
	}
}
