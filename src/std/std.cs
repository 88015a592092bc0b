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
};
