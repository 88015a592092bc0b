using System;

unsafe class GlobalFunctions
{
    // The map's key order: ordinal less-than.
    public static bool CompareKeys(String _Left, String _Right)
    {
        return String.CompareOrdinal(_Left, _Right) < 0;
    }

    // Frees the bytes of a NativeBuffer (vector<unsigned char> layout) and leaves it empty.
    public static void DestroyBuffer(std.NativeBuffer* buffer)
    {
        Module1.delete((void*)*(int*)((IntPtr)buffer + 12));
        *(int*)((IntPtr)buffer + 12) = 0;
        *(int*)((IntPtr)buffer + 16) = 0;
        *(int*)((IntPtr)buffer + 20) = 0;
    }

    public static void Delete(void* block)
    {
        Module1.delete(block);
    }
}
