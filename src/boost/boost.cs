using System.Runtime.InteropServices;

namespace boost
{
    // boost::circular_buffer<unsigned char>: +0 storage, +4 end of storage, +8 front, +12 back,
    // +16 count.
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct ByteRing { }
    // boost::circular_buffer<SharedBuffer*>, the same layout with 4-byte slots.
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct BufferRing { }

    namespace noncopyable_
    {
        [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct noncopyable { }
    }

    namespace exception_detail
    {
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct refcount_ptr { }
        [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct error_info_container { }
    }
}
