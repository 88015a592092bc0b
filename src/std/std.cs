using System.Runtime.InteropServices;

namespace std
{
    internal struct NativeCopyHolder
    {
        /// <summary>
        /// These holders declare no fields, so AssignFrom has nothing to copy and does nothing.
        /// </summary>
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
    // std::basic_string<char>: +0 container aux, +4 text (capacity below 16) or pointer to it,
    // +20 size, +24 capacity.
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct az { }
    // std::vector<short>: +0 container aux, +8 allocator, +12 first, +16 last, +20 end of storage.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct cd { }
    // std::vector<std::vector<short>> (24-byte elements).
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct cc { }
    // std::vector<SharedBuffer*>.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ce { }
    // std::vector<std::string> (28-byte elements).
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct hs { }
    // std::vector<unsigned char>.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ij { }
    // The addresses that OnAddressesChanged reports, with the layout of hs.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct hv { }
    // The receiver's datagram bytes, with the layout of ij.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct NativeBuffer { }
    // Checked vector iterators: +0 container aux, +4 element pointer.
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct aq { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct cf { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ii { }
    // Maps and sets: +20 head node, +24 size.
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct gk
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gl { }
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gm { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct hd
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct he { }
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct hf { }
    }
    // std::map<std::string, IPPort>: +20 head node, +24 size.
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct hm { }
    // std::queue: +28 size.
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct hg { }
    // std::pair<unsigned short, unsigned short>.
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct iq { }
    // Allocators.
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct cr { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct cg { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct cn { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct dp { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ik { }
    // Container aux holders and null pointers.
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct cu { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct df { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct du { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct dv { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Container_base_aux { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Aux_cont { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Iterator_base_aux { }
    // Tags.
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Scalar_ptr_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Range_checked_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Different_checked_iterator_base_type_tag { }
    // Exceptions: std::exception, its message string at +12 in logic_error and runtime_error.
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct exception { }
    [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct logic_error { }
    [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct runtime_error { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct gp { }
    // The C++ library types of the runtime imports.
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct CxxString { }
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct CxxWString { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CxxWStringIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CxxPosition { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CxxIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CxxRange { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct CxxVector { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CxxHashtable { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CxxOStream { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CxxStreamBuf { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ios_base { }
    internal struct locale
    {
        [StructLayout(LayoutKind.Sequential, Size = 1)] internal struct facet { }
    }
};
