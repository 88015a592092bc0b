/*
 * Declares structs with no fields whose sizes match C++ standard library objects. Managed code can
 * hold pointers to them and reach members by byte offset, as the UDP receiver does when it zeroes
 * offsets 12 to 20 of its NativeBuffer. The offsets in these comments assume 4-byte pointers. Each
 * Size has to equal the native object's size for such offsets and for any sizeof taken in managed
 * code.
 */
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// One of three holder structs with the same shape: no fields and an AssignFrom method that
    /// takes target and source pointers.
    /// </summary>
    internal struct NativeCopyHolder
    {
        public static unsafe void AssignFrom(NativeCopyHolder* target, NativeCopyHolder* source)
        {
        }
    }

    internal struct NativeTransferHolder
    {
        public static unsafe void AssignFrom(NativeTransferHolder* target, NativeTransferHolder* source)
        {
        }
    }

    internal struct NativeAssignHolder
    {
        public static unsafe void AssignFrom(NativeAssignHolder* target, NativeAssignHolder* source)
        {
        }
    }
    // std::vector<short>: +0 container aux, +8 allocator, +12 first, +16 last, +20 end of storage.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ShortVector { }
    // std::vector<std::vector<short>> (24-byte elements).
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ShortVectorList { }
    // std::vector<SharedBuffer*>.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct BufferPtrVector { }
    // std::vector<std::string> (28-byte elements).
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct StringVector { }
    // std::vector<unsigned char>.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ByteVector { }
    // The addresses that OnAddressesChanged reports, with the layout of hs.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct AddressVector { }
    // The receiver's datagram bytes, with the layout of ij.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct NativeBuffer { }
    // Checked vector iterators: +0 container aux, +4 element pointer.
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ShortVectorIterator { }
    /// <summary>
    /// Same 8-byte iterator layout as ShortVectorIterator, over BufferPtrVector elements.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct BufferPtrVectorIterator { }
    /// <summary>
    /// Same layout, over StringVector elements, each of which is a 28-byte CxxString.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct StringVectorIterator { }
    // Maps and sets: +20 head node, +24 size.
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct Map
    {
        /// <summary>
        /// Constant iterator into a Map, 8 bytes like the vector iterators.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ConstIterator { }
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Iterator { }
    }
    /// <summary>
    /// The head node at +20 and the size at +24, 4 bytes each, end at byte 28.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct Set
    {
        /// <summary>
        /// Set iterators match the Map iterators in size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ConstIterator { }
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct Iterator { }
    }
    // std::map<std::string, IPPort>: +20 head node, +24 size.
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct AddressMap { }
    // std::queue: +28 size.
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct Queue { }
    // std::pair<unsigned short, unsigned short>.
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct UShortPair { }
    // Allocators.
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ShortAllocator { }
    /// <summary>
    /// Size 1 matches a C++ class with no data members, which still takes one byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct BufferPtrAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct cn { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct AuxAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ByteAllocator { }
    // Container aux holders and null pointers.
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ShortVectorAux { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct df { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct du { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct dv { }
    /// <summary>
    /// Four bytes, the width of one 32-bit pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Container_base_aux { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Aux_cont { }
    /// <summary>
    /// One pointer wide, like _Container_base_aux.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Iterator_base_aux { }
    // Tags.
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Scalar_ptr_iterator_tag { }
    /// <summary>
    /// Tag types carry no data, so each one is a single byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Range_checked_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Different_checked_iterator_base_type_tag { }
    // Exceptions: std::exception, its message string at +12 in logic_error and runtime_error.
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct exception { }
    /// <summary>
    /// 40 bytes: the 12-byte exception base, then the 28-byte message string at +12.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct logic_error { }
    /// <summary>
    /// Same layout as logic_error.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct runtime_error { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct gp { }
    // The C++ library types of the runtime imports.
    // std::basic_string<char>: +0 container aux, +4 text (capacity below 16) or pointer to it,
    // +20 size, +24 capacity.
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct CxxString { }
    /// <summary>
    /// Same 28 bytes as CxxString: 4 bytes of aux, a 16-byte inline buffer ending at +20, then 4
    /// bytes of size and 4 bytes of capacity.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct CxxWString { }
    /// <summary>
    /// 8 bytes, the same size as the checked iterators above.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CxxWStringIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CxxPosition { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CxxIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CxxRange { }
    /// <summary>
    /// 24 bytes, the size of every vector declared above.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct CxxVector { }
    /// <summary>
    /// One byte here, like the allocators and tags.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CxxHashtable { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CxxOStream { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CxxStreamBuf { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ios_base { }
    /// <summary>
    /// locale has no Size of its own and only scopes facet.
    /// </summary>
    internal struct locale
    {
        [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct facet { }
    }
};
