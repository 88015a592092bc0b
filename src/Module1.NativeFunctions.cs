using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

internal partial class Module1
{
    /// <summary>
    /// Stores the owning container's address in the proxy's single slot; AuxContGetContainer reads
    /// it back.
    /// </summary>
    internal static unsafe std._Aux_cont* AuxContCtor(std._Aux_cont* self, std._Container_base_aux* _Pcont)
    {
        *(int*)self = (int)_Pcont;
        return self;
    }

    internal static unsafe std._Container_base_aux* ContainerBaseAuxCtor(std._Container_base_aux* self)
    {
        return self;
    }

    [SpecialName]
    internal static unsafe std._Container_base_aux* ContainerBaseAuxCopy(std._Container_base_aux* self, std._Container_base_aux* other)
    {
        return self;
    }

    internal static unsafe void ContainerBaseAuxDtor(std._Container_base_aux* self)
    {
    }

    /// <summary>
    /// An iterator's first slot holds its container's proxy pointer; zero means the iterator
    /// belongs to no container, which IteratorBaseAuxHasContainer tests.
    /// </summary>
    internal static unsafe std._Iterator_base_aux* IteratorBaseAuxCtor(std._Iterator_base_aux* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// Copies the container's proxy pointer (its first slot), not the container's address, so two
    /// iterators of one container compare equal in IteratorBaseAuxSameContainer.
    /// </summary>
    internal static unsafe void IteratorBaseAuxSetContainer(std._Iterator_base_aux* self, std._Container_base_aux* _Pcont)
    {
        *(int*)self = *(int*)_Pcont;
    }

    internal static unsafe boost.noncopyable_.noncopyable* NoncopyableCtor(boost.noncopyable_.noncopyable* self)
    {
        return self;
    }

    internal static unsafe void NoncopyableDtor(boost.noncopyable_.noncopyable* self)
    {
    }

    /// <summary>
    /// Placement form: no memory is obtained, the caller's address is handed back for construction
    /// in place.
    /// </summary>
    internal static unsafe void* @new(uint _Size, void* _Where)
    {
        return _Where;
    }

    /// <summary>
    /// Placement delete has nothing to free; it is what the construction guards below call when the
    /// object was placed in memory they still own.
    /// </summary>
    internal static unsafe void delete(void* memory, void* place)
    {
    }

    /// <summary>
    /// The message is a CxxString held 12 bytes into the exception object, read through StringCStr.
    /// </summary>
    internal static unsafe sbyte* LogicErrorWhat(std.logic_error* self)
    {
        return StringCStr((std.CxxString*)((IntPtr)self + 12));
    }

    internal static unsafe sbyte* RuntimeErrorWhat(std.runtime_error* self)
    {
        return StringCStr((std.CxxString*)((IntPtr)self + 12));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CoreAudioIsStarted(CoreAudioWin* self)
    {
        // The byte at +40 is the started flag that CoreAudioStart sets and CoreAudioCtor clears.
        return *(byte*)((IntPtr)self + 40) != 0;
    }

    internal static unsafe void CoreAudioStart(CoreAudioWin* self)
    {
        // Guards against a second open: StartService can run more than once, and each run reaches
        // here through StartStreaming.
        if (*(byte*)((IntPtr)self + 40) == 0)
        {
            // The flag is set only after CoreAudioOpen returns, so if opening throws the input
            // still reads as not started.
            CoreAudioOpen(self, 0, 0);
            *(sbyte*)((IntPtr)self + 40) = 1;
        }
    }

    internal static unsafe void ShortVectorAuxDtor(std.ShortVectorAux* self)
    {
        // Frees the 4-byte proxy that ShortVectorAuxCtor allocated and stored in the vector's
        // first slot.
        delete((void*)*(int*)self);
    }

    [SpecialName]
    internal static unsafe std.cn* AllocatorCnCopy(std.cn* self, std.cn* other)
    {
        return self;
    }

    internal static unsafe uint ShortVectorSize(std.ShortVector* self)
    {
        // The vector keeps first at +12, last at +16 and end of storage at +20; the byte distance
        // is halved to count shorts, so 2048 bytes give 1024 samples.
        return (uint)(*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12) >> 1);
    }

    internal static unsafe void ShortVectorTidy(std.ShortVector* self)
    {
        // Frees the sample storage, if any, and leaves all three pointers null, the same state
        // ShortVectorBuy gives a zero capacity.
        uint first = (uint)*(int*)((IntPtr)self + 12);
        if (first != 0U)
        {
            delete((void*)first);
        }
        *(int*)((IntPtr)self + 12) = 0;
        *(int*)((IntPtr)self + 16) = 0;
        *(int*)((IntPtr)self + 20) = 0;
    }

    /// <summary>
    /// Gives the vector its proxy: a 4-byte block holding a back-pointer to the vector, whose
    /// address goes in the vector's first slot for iterators to copy.
    /// </summary>
    internal static unsafe std.ShortVectorAux* ShortVectorAuxCtor(std.ShortVectorAux* self, std.ShortAllocator* _Al)
    {
        void* memory = @new(4U);
        std._Aux_cont* aux;
        // The finally branch acts only when the try block is left by an exception, so a completed
        // construction keeps the memory.
        bool constructed = false;
        try
        {
            if (memory != null)
            {
                *(int*)memory = (int)self;
                aux = (std._Aux_cont*)memory;
            }
            else
            {
                aux = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(memory, memory);
            }
        }
        *(int*)self = (int)aux;
        return self;
    }

    internal static unsafe void ContainerAuxDtorDf(std.df* self)
    {
        delete((void*)*(int*)self);
    }

    [SpecialName]
    internal static unsafe std.ShortAllocator* ShortAllocatorCopy(std.ShortAllocator* self, std.ShortAllocator* other)
    {
        return self;
    }

    [SpecialName]
    internal static unsafe std.BufferPtrAllocator* BufferPtrAllocatorCopy(std.BufferPtrAllocator* self, std.BufferPtrAllocator* other)
    {
        return self;
    }

    internal static unsafe void AuxAllocatorDeallocate(std.AuxAllocator* self, std._Aux_cont* _Ptr, uint _Count)
    {
        delete(_Ptr);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShortVectorBuy(std.ShortVector* self, uint _Capacity)
    {
        *(int*)((IntPtr)self + 12) = 0;
        *(int*)((IntPtr)self + 16) = 0;
        *(int*)((IntPtr)self + 20) = 0;
        // A zero capacity leaves the vector empty with null pointers and reports false;
        // SharedBufferCtor then sees zero samples.
        if (_Capacity == 0U)
        {
            return false;
        }
        // 2147483647 is what ShortVectorMaxSize and ShortAllocatorMaxSize report; larger requests
        // throw through VectorLengthError before any allocation.
        if (_Capacity > 2147483647U)
        {
            VectorLengthError();
        }
        // The allocator sits at +8, between the proxy slot and the three pointers.
        short* ptr = ShortAllocatorAllocate((std.ShortAllocator*)((IntPtr)self + 8), _Capacity);
        *(int*)((IntPtr)self + 12) = (int)ptr;
        *(int*)((IntPtr)self + 16) = (int)ptr;
        *(int*)((IntPtr)self + 20) = (int)_Capacity * 2 + (int)ptr;
        return true;
    }

    internal static unsafe void ShortVectorDestroyRange(std.ShortVector* self, short* _First, short* _Last)
    {
    }

    /// <summary>
    /// Same construction as ShortVectorAuxCtor: a 4-byte proxy pointing back at the container,
    /// stored in its first slot.
    /// </summary>
    internal static unsafe std.df* ContainerAuxCtorDf(std.df* self, std.ShortAllocator* _Al)
    {
        void* memory = @new(4U);
        std._Aux_cont* aux;
        bool constructed = false;
        try
        {
            if (memory != null)
            {
                *(int*)memory = (int)self;
                aux = (std._Aux_cont*)memory;
            }
            else
            {
                aux = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(memory, memory);
            }
        }
        *(int*)self = (int)aux;
        return self;
    }

    internal static unsafe void ShortAllocatorDeallocate(std.ShortAllocator* self, short* _Ptr, uint _Count)
    {
        delete(_Ptr);
    }

    internal static unsafe uint ShortVectorMaxSize(std.ShortVector* self)
    {
        return 2147483647U;
    }

    internal static unsafe std.ShortVectorIterator* ShortVectorBegin(std.ShortVector* self, std.ShortVectorIterator* result)
    {
        // The iterator gets the container's proxy in its first slot and the element pointer in its
        // second; first after last means a broken vector and goes to _invalid_parameter_noinfo.
        short* ptr = (short*)*(int*)((IntPtr)self + 12);
        *(int*)result = 0;
        if ((uint)ptr > (uint)*(int*)((IntPtr)self + 16))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)self;
        *(int*)((IntPtr)result + 4) = (int)ptr;
        return result;
    }

    internal static unsafe std.ShortVectorIterator* ShortVectorEnd(std.ShortVector* self, std.ShortVectorIterator* result)
    {
        // end is the last pointer at +16, one past the final sample, with the same
        // proxy-and-pointer iterator layout as ShortVectorBegin.
        short* ptr = (short*)*(int*)((IntPtr)self + 16);
        *(int*)result = 0;
        if ((uint)*(int*)((IntPtr)self + 12) > (uint)ptr)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)self;
        *(int*)((IntPtr)result + 4) = (int)ptr;
        return result;
    }

    internal static unsafe uint ShortAllocatorMaxSize(std.ShortAllocator* self)
    {
        return 2147483647U;
    }

    internal static unsafe std.ShortVectorIterator* ShortVectorIteratorCtor(std.ShortVectorIterator* self, short* _Ptr, std._Container_base_aux* _Pvector)
    {
        *(int*)self = 0;
        // Checks the pointer lies within [first, last] of the vector, end included; a null vector
        // is rejected too, and the iterator then takes the vector's proxy pointer.
        if (_Pvector == null || (uint)*(int*)((IntPtr)_Pvector + 12) > (uint)_Ptr || (uint)_Ptr > (uint)*(int*)((IntPtr)_Pvector + 16))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)self = *(int*)_Pvector;
        *(int*)((IntPtr)self + 4) = (int)_Ptr;
        return self;
    }

    internal static unsafe std.du* NullPointerCtorDu(std.du* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe std.dv* NullPointerCtorDv(std.dv* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe void ShortDestroyRange(short* _First, short* _Last, std.ShortAllocator* _Al)
    {
    }

    internal static unsafe std.AuxAllocator* AuxAllocatorFromShortAllocator(std.AuxAllocator* self, std.ShortAllocator* other)
    {
        return self;
    }

    internal static unsafe std._Scalar_ptr_iterator_tag PointerCategory(short** first, short** second)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    internal static unsafe void ShortDestroyRange(short* _First, short* _Last, std.ShortAllocator* _Al, std._Scalar_ptr_iterator_tag _Cat)
    {
    }

    internal static unsafe short* ShortIteratorCheckedBase(std.ShortVectorIterator* _It)
    {
        return (short*)*(int*)((IntPtr)_It + 4);
    }

    internal static unsafe std._Scalar_ptr_iterator_tag IteratorPointerCategory(std.ShortVectorIterator* iterator, short** pointer)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    internal static unsafe short* ShortCopyRange(short* _First, short* _Last, short* _Dest, std.ShortAllocator* _Al, std._Scalar_ptr_iterator_tag _Cat, std._Range_checked_iterator_tag _Tag)
    {
        // Pointer subtraction gives elements, doubled for bytes: 10 shorts copy 20 bytes and the
        // returned end is 20 bytes past _Dest.
        uint count = (uint)(_Last - _First);
        int byteCount = (int)count * 2;
        short* end = (short*)(byteCount + (int)_Dest);
        if (count > 0U)
        {
            // memmove_s is given the copy size as the destination size too, and copes with
            // overlapping ranges; an empty range skips the call and returns _Dest.
            memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
        }
        return end;
    }

    internal static unsafe short* ShortIteratorCheckedBaseTagged(std.ShortVectorIterator* _It, std._Different_checked_iterator_base_type_tag _Tag)
    {
        return (short*)*(int*)((IntPtr)_It + 4);
    }

    internal static unsafe short* ShortIteratorBase(std.ShortVectorIterator* self)
    {
        return (short*)*(int*)((IntPtr)self + 4);
    }

    internal static unsafe std._Container_base_aux* AuxContGetContainer(std._Aux_cont* self)
    {
        return (std._Container_base_aux*)*(int*)self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorBaseAuxSameContainer(std._Iterator_base_aux* self, std._Iterator_base_aux* _Other)
    {
        // Two iterators belong to one container when they carry the same proxy pointer.
        return *(int*)self == *(int*)_Other;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorBaseAuxHasContainer(std._Iterator_base_aux* self)
    {
        return *(int*)self != 0;
    }

    internal static unsafe int IPPortGetPort(IPPort* self)
    {
        // An IPPort starts with its IP as a 28-byte CxxString; the port follows at +28, the
        // last-seen ticks at +32 and the enabled flag at +60.
        return *(int*)((IntPtr)self + 28);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IPPortIsEnabled(IPPort* self)
    {
        return *(byte*)((IntPtr)self + 60) != 0;
    }

    internal static unsafe void ExceptionDtor(std.exception* self)
    {
    }

    internal static unsafe void CondVarWait(CondVarWin32* self)
    {
        // The handle at +4 is the auto-reset event that CondVarCtor made; uint.MaxValue is an
        // infinite wait, and the wait consumes the signal.
        WaitForSingleObject((void*)*(int*)((IntPtr)self + 4), uint.MaxValue);
    }

    internal static unsafe void CondVarSignal(CondVarWin32* self)
    {
        // An auto-reset event stays set until one wait consumes it, so a signal given while nobody
        // waits is not lost: the next CondVarWait returns at once.
        SetEvent((void*)*(int*)((IntPtr)self + 4));
    }

    internal static unsafe void SyncedSectionEnter(SyncedSectionWin32* self)
    {
        // The critical section is embedded at +4 of the SyncedSectionWin32 and initialised by
        // SyncedSectionCtor.
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)((IntPtr)self + 4));
    }

    internal static unsafe void SyncedSectionLeave(SyncedSectionWin32* self)
    {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((IntPtr)self + 4));
    }

    internal static unsafe void SimpleThreadRun(SimpleThreadWinDotNet* self)
    {
        // The slot at +4 holds the GCHandle that ThreadHandleCtor allocated and SimpleThreadCtor
        // pointed at the managed thread object.
        GCHandle gchandle = (GCHandle)new IntPtr(*(int*)((IntPtr)self + 4));
        SimpleThreadWinDotNetManaged simpleThreadWinDotNetManaged = (SimpleThreadWinDotNetManaged)gchandle.Target;
        simpleThreadWinDotNetManaged.run();
    }

    internal static unsafe void SimpleThreadStop(SimpleThreadWinDotNet* self)
    {
        GCHandle gchandle = (GCHandle)new IntPtr(*(int*)((IntPtr)self + 4));
        SimpleThreadWinDotNetManaged simpleThreadWinDotNetManaged = (SimpleThreadWinDotNetManaged)gchandle.Target;
        simpleThreadWinDotNetManaged.stop();
    }

    internal static unsafe IndepConcurrency* GetConcurrency()
    {
        // The first call allocates a 1-byte object and keeps it in the static Concurrency; later
        // calls return that same object.
        if (Concurrency == null)
        {
            IndepConcurrency* memory = (IndepConcurrency*)@new(1U);
            bool constructed = false;
            IndepConcurrency* indepConcurrency;
            try
            {
                indepConcurrency = memory;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(memory);
                }
            }
            Concurrency = indepConcurrency;
        }
        return Concurrency;
    }

    internal static unsafe IndepSimpleThread* CreateSimpleThread(IndepConcurrency* self, IndepSimpleRunner* indepSimpleRunner)
    {
        // 8 bytes: the ThreadHandle lives at +4 inside SimpleThreadWinDotNet, as SimpleThreadCtor
        // lays it out.
        SimpleThreadWinDotNet* memory = (SimpleThreadWinDotNet*)@new(8U);
        bool constructed = false;
        SimpleThreadWinDotNet* thread;
        try
        {
            if (memory != null)
            {
                // A null allocation leaves the thread null, and the null goes back to the caller
                // unchanged.
                thread = SimpleThreadCtor(memory, indepSimpleRunner);
            }
            else
            {
                thread = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(memory);
            }
        }
        return (IndepSimpleThread*)thread;
    }

    internal static unsafe IndepConcurrency* IndepConcurrencyCtor(IndepConcurrency* self)
    {
        return self;
    }

    /// <summary>
    /// The id sits at +24, after the 24-byte vector&lt;short&gt; that starts every SharedBuffer.
    /// </summary>
    internal static unsafe void SharedBufferSetId(SharedBuffer* self, int id)
    {
        *(int*)((IntPtr)self + 24) = id;
    }

    internal static unsafe int SharedBufferGetId(SharedBuffer* self)
    {
        return *(int*)((IntPtr)self + 24);
    }

    internal static unsafe void TcpSessionDtor(TCPSessionWinDotNet* self)
    {
    }

    internal static unsafe void TcpSessionConnect(TCPSessionWinDotNet* self, std.CxxString* ip, ushort port)
    {
        StringToManaged(ip);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TcpSessionIsConnected(TCPSessionWinDotNet* self)
    {
        return true;
    }

    internal static unsafe void TcpSessionClose(TCPSessionWinDotNet* self)
    {
    }

    internal static unsafe void UdpSenderDtor(UDPSenderWinDotNet* self)
    {
    }

    /// <summary>
    /// Bit 0 of flags chooses whether the memory is freed after the destructor runs; without it the
    /// object is only destroyed, for storage owned elsewhere.
    /// </summary>
    internal static unsafe void* GpDeletingDtor(std.gp* self, uint flags)
    {
        GpDtor(self);
        if ((flags & 1U) != 0U)
        {
            delete(self);
        }
        return self;
    }

    internal static unsafe UDPSender* CreateUdpSender()
    {
        // 8 bytes: the UdpClient's handle lives at +4, as UdpSenderCtor lays it out.
        UDPSenderWinDotNet* memory = (UDPSenderWinDotNet*)@new(8U);
        bool constructed = false;
        UDPSenderWinDotNet* sender;
        try
        {
            if (memory != null)
            {
                sender = UdpSenderCtor(memory);
            }
            else
            {
                sender = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(memory);
            }
        }
        return (UDPSender*)sender;
    }

    internal static unsafe void ControlMsgSetVolume(ControlMsg* self, float volume)
    {
        *(float*)((IntPtr)self + 104) = volume;
    }

    /// <summary>
    /// Target at +0, current at +4, rate at +8: full volume, already reached, closing a tenth of
    /// the gap per step.
    /// </summary>
    internal static unsafe VolumeInterpolator* VolumeInterpolatorCtor(VolumeInterpolator* self)
    {
        *(float*)self = 1f;
        *(float*)((IntPtr)self + 4) = 1f;
        *(float*)((IntPtr)self + 8) = 0.1f;
        return self;
    }

    internal static unsafe void VolumeInterpolatorDtor(VolumeInterpolator* self)
    {
    }

    internal static unsafe void VolumeInterpolatorStep(VolumeInterpolator* self)
    {
        *(float*)((IntPtr)self + 4) = (float)(((double)*(float*)self - (double)*(float*)((IntPtr)self + 4)) * *(float*)((IntPtr)self + 8) + *(float*)((IntPtr)self + 4));
    }

    /// <summary>
    /// Moves the first bytesToAdd bytes of the encoder's output area at +4008 into the byte ring at
    /// +240600, counting each at +240624.
    /// </summary>
    internal static unsafe void StreamBufferAddBytes(StreamBuffer* self, int bytesToAdd)
    {
        int index = 0;
        // A count of zero or below adds nothing, which covers a negative count from the LAME calls
        // that feed this.
        if (0 < bytesToAdd)
        {
            boost.ByteRing* ring = (boost.ByteRing*)((IntPtr)self + 240600);
            byte* source = (byte*)((IntPtr)self + 4008);
            do
            {
                // A full ring overwrites its oldest byte here, so output larger than the
                // 32768-byte ring keeps only its newest bytes.
                ByteRingPushBack(ring, source[index]);
                *(int*)((IntPtr)self + 240624) = *(int*)((IntPtr)self + 240624) + 1;
                index++;
            }
            while (index < bytesToAdd);
        }
    }

    internal static unsafe void OnAddressesChanged(ServiceDelegateImp* self, std.AddressVector* currentAddresses)
    {
        // Called by ServiceAddressesReport after it has left its lock; the vector is freed once
        // this returns, so ShowAddresses copies the strings out.
        ShowAddresses(currentAddresses);
    }

    internal static unsafe void ServiceDelegateImpDtor(ServiceDelegateImp* self)
    {
    }

    internal static unsafe void OnServiceUpdated(ServiceDelegateImp* self)
    {
    }

    internal static unsafe void OnRunningChanged(ServiceDelegateImp* self, [MarshalAs(UnmanagedType.U1)] bool isRunning)
    {
    }

    internal static unsafe void OnVersionChecked(ServiceDelegateImp* self, [MarshalAs(UnmanagedType.U1)] bool isLatestVersion)
    {
        // The slot at +4 is the GCHandle that CreateServiceDelegate made for the download panel,
        // so the panel is shown only for an outdated version.
        if (!isLatestVersion)
        {
            GCHandle gchandle = (GCHandle)new IntPtr(*(int*)((IntPtr)self + 4));
            Util.showDownloadPanel((Panel)gchandle.Target);
        }
    }

    internal static unsafe AudioIn* CreateAudioIn(SharedBuffers* sharedBuffers)
    {
        // 48 bytes covers the CoreAudioWin fields up to the started flag at +40.
        CoreAudioWin* memory = (CoreAudioWin*)@new(48U);
        bool constructed = false;
        CoreAudioWin* audio;
        try
        {
            if (memory != null)
            {
                audio = CoreAudioCtor(memory, sharedBuffers);
            }
            else
            {
                audio = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(memory);
            }
        }
        return (AudioIn*)audio;
    }

    internal static unsafe void CheckVersionDtor(CheckVersion* self)
    {
    }

    /// <summary>
    /// The members are built in dependency order: ServiceAddresses needs the delegate and the
    /// sender, and the audio input needs the SharedBuffers, so each is stored before the next is
    /// made.
    /// </summary>
    internal static unsafe CPPWrapper* CPPWrapperCtor(CPPWrapper* self)
    {
        *(int*)self = (int)CreateServiceDelegate();
        UDPSenderWinDotNet* senderMemory = (UDPSenderWinDotNet*)@new(8U);
        bool constructed = false;
        UDPSenderWinDotNet* sender;
        try
        {
            if (senderMemory != null)
            {
                sender = UdpSenderCtor(senderMemory);
            }
            else
            {
                sender = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(senderMemory);
            }
        }
        *(int*)((IntPtr)self + 4) = (int)sender;
        SharedBuffers* buffersMemory = (SharedBuffers*)@new(96U);
        constructed = false;
        SharedBuffers* buffers;
        try
        {
            if (buffersMemory != null)
            {
                // Creates 448 buffers, each sized by SamplesPerBuffer truncated to 16 bits.
                buffers = SharedBuffersCtor(buffersMemory, unchecked((ushort)SamplesPerBuffer), 448, true);
            }
            else
            {
                buffers = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(buffersMemory);
            }
        }
        *(int*)((IntPtr)self + 8) = (int)buffers;
        ServiceAddresses* addressesMemory = (ServiceAddresses*)@new(76U);
        constructed = false;
        ServiceAddresses* addresses;
        try
        {
            if (addressesMemory != null)
            {
                // The addresses get the wrapper itself so ServiceAddressesReceived can reach the
                // StreamBuffer at the wrapper's +20.
                addresses = ServiceAddressesCtor(addressesMemory, (ServiceDelegate*)*(int*)self, self, (UDPSender*)*(int*)((IntPtr)self + 4));
            }
            else
            {
                addresses = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(addressesMemory);
            }
        }
        *(int*)((IntPtr)self + 12) = (int)addresses;
        // Read back from +8 rather than the local, so the input uses the pool the wrapper actually
        // stores, null included.
        SharedBuffers* sharedBuffers = (SharedBuffers*)*(int*)((IntPtr)self + 8);
        CoreAudioWin* audioMemory = (CoreAudioWin*)@new(48U);
        constructed = false;
        CoreAudioWin* audio;
        try
        {
            if (audioMemory != null)
            {
                audio = CoreAudioCtor(audioMemory, sharedBuffers);
            }
            else
            {
                audio = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(audioMemory);
            }
        }
        *(int*)((IntPtr)self + 16) = (int)audio;
        *(int*)((IntPtr)self + 20) = 0;
        *(int*)((IntPtr)self + 24) = 0;
        return self;
    }

    internal static unsafe void* ServiceAddressesDeletingDtor(ServiceAddresses* self, uint flags)
    {
        // Runs the destructor first; bit 0 of flags then decides whether the object's own memory
        // is freed.
        ServiceAddressesDtor(self);
        if ((flags & 1U) != 0U)
        {
            delete(self);
        }
        return self;
    }

    internal static unsafe void* SharedBuffersDeletingDtor(SharedBuffers* self, uint flags)
    {
        SharedBuffersDtor(self);
        if ((flags & 1U) != 0U)
        {
            delete(self);
        }
        return self;
    }

    internal static unsafe void SetEncoderQuality(CPPWrapper* self, lameEncoderQuality quality)
    {
        // The old encoder is flushed and closed first, since OpenEncoder overwrites the encoder
        // slot without closing what it held.
        CloseEncoder(self);
        OpenEncoder(self, quality);
    }

    internal static unsafe void SetEncoderQuality(CPPWrapper* self, int qualityIndex)
    {
        CloseEncoder(self);
        lameEncoderQuality lameEncoderQuality = lameEncoderQuality.LAME_QUAL_WORST;
        // Any index above zero picks the best quality; zero and negative indexes give the worst,
        // so 0 gives LAME_QUAL_WORST and 1 or 5 give LAME_QUAL_BEST.
        if (qualityIndex > 0)
        {
            lameEncoderQuality = lameEncoderQuality.LAME_QUAL_BEST;
        }
        OpenEncoder(self, lameEncoderQuality);
    }

    internal static unsafe void StartService(CPPWrapper* self)
    {
        // The control receiver starts before streaming, so addresses can be enabled while the
        // first buffers are encoded.
        ServiceAddressesStart((ServiceAddresses*)*(int*)((IntPtr)self + 12));
        StartStreaming(self);
    }

    internal static unsafe void StopService(CPPWrapper* self)
    {
        // Only the receiver and the addresses are stopped; the capture input and the encoder
        // thread stay as they are, and a later StartService reuses them, as StartStreaming skips
        // an existing thread and CoreAudioStart an open device.
        ServiceAddressesStop((ServiceAddresses*)*(int*)((IntPtr)self + 12));
    }

    internal static unsafe ServiceDelegate* GetDelegate(CPPWrapper* self)
    {
        return (ServiceDelegate*)*(int*)self;
    }

    internal static unsafe boost.exception_detail.refcount_ptr* ErrorInfoHolderCtor(boost.exception_detail.refcount_ptr* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe boost.exception_detail.error_info_container* ErrorInfoHolderGet(boost.exception_detail.refcount_ptr* self)
    {
        return (boost.exception_detail.error_info_container*)*(int*)self;
    }

    [DebuggerStepThrough]
    internal static unsafe ThreadHandle* ThreadHandleCtor(ThreadHandle* self)
    {
        *(int*)self = (int)((IntPtr)GCHandle.Alloc(null)).ToPointer();
        return self;
    }

    [DebuggerStepThrough]
    internal static unsafe void ThreadHandleDtor(ThreadHandle* self)
    {
        ((GCHandle)new IntPtr(*(int*)self)).Free();
        *(int*)self = 0;
    }

    [DebuggerStepThrough]
    internal static unsafe ThreadHandle* ThreadHandleAssign(ThreadHandle* self, SimpleThreadWinDotNetManaged t)
    {
        GCHandle gchandle = (GCHandle)new IntPtr(*(int*)self);
        // Setting Target keeps the managed object alive for as long as the handle exists.
        gchandle.Target = t;
        return self;
    }

    internal static unsafe std.ShortVector* ShortVectorListAt(std.ShortVectorList* self, uint _Pos)
    {
        // Each element is a 24-byte vector<short>, so the byte span divided by 24 counts them; 72
        // bytes hold 3, and position 3 or more goes to _invalid_parameter_noinfo.
        if (_Pos >= (uint)((*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12)) / 24))
        {
            _invalid_parameter_noinfo();
        }
        return (std.ShortVector*)((int)(_Pos * 24U) + *(int*)((IntPtr)self + 12));
    }

    internal static unsafe short* ShortVectorAt(std.ShortVector* self, uint _Pos)
    {
        // The bound check counts shorts as ShortVectorSize does; position 5 returns first plus 10
        // bytes.
        if (_Pos >= (uint)(*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12) >> 1))
        {
            _invalid_parameter_noinfo();
        }
        return (short*)((int)(_Pos * 2U) + *(int*)((IntPtr)self + 12));
    }

    internal static unsafe std.BufferPtrVectorIterator* BufferPtrVectorBegin(std.BufferPtrVector* self, std.BufferPtrVectorIterator* result)
    {
        SharedBuffer** ptr = (SharedBuffer**)*(int*)((IntPtr)self + 12);
        *(int*)result = 0;
        if ((uint)ptr > (uint)*(int*)((IntPtr)self + 16))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)self;
        *(int*)((IntPtr)result + 4) = (int)ptr;
        return result;
    }

    internal static unsafe uint BufferPtrVectorSize(std.BufferPtrVector* self)
    {
        // Each element is a 4-byte SharedBuffer pointer, hence the shift by 2: 1792 bytes hold 448
        // buffers.
        return (uint)(*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12) >> 2);
    }

    internal static unsafe SharedBuffer** BufferPtrVectorAt(std.BufferPtrVector* self, uint _Pos)
    {
        if (_Pos >= (uint)(*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12) >> 2))
        {
            _invalid_parameter_noinfo();
        }
        return (SharedBuffer**)((int)(_Pos * 4U) + *(int*)((IntPtr)self + 12));
    }

    internal static unsafe std.BufferPtrAllocator* BufferPtrAllocatorCtor(std.BufferPtrAllocator* self)
    {
        return self;
    }

    internal static unsafe SharedBuffer** BufferRingAt(boost.BufferRing* self, uint index)
    {
        // The ring keeps storage start at +0, storage end at +4, front at +8, back at +12 and
        // element count at +16.
        SharedBuffer** first = (SharedBuffer**)*(int*)((IntPtr)self + 8);
        int end = *(int*)((IntPtr)self + 4);
        uint offset;
        // Indexes that fit before the storage end count straight from the front; the others wrap
        // to the start of storage.
        if ((int)index < (end - (int)first >> 2))
        {
            offset = index;
        }
        else
        {
            // Wrapped case: with 448 slots and the front in slot 446, index 3 gives 3 - 448 and
            // lands in slot 1 after the front, counted back from the storage end.
            offset = index - (uint)(end - *(int*)self >> 2);
        }
        return (SharedBuffer**)((int)(offset * 4U) + (int)first);
    }

    internal static unsafe boost.BufferRing* BufferRingCtor(boost.BufferRing* self, uint buffer_capacity, std.BufferPtrAllocator* alloc)
    {
        *(int*)((IntPtr)self + 16) = 0;
        SharedBuffer** buffer = BufferRingAllocate(self, buffer_capacity);
        *(int*)self = (int)buffer;
        *(int*)((IntPtr)self + 4) = (int)buffer_capacity * 4 + (int)buffer;
        *(int*)((IntPtr)self + 12) = (int)buffer;
        *(int*)((IntPtr)self + 8) = (int)buffer;
        return self;
    }

    internal static unsafe void BufferRingDtor(boost.BufferRing* self)
    {
        BufferRingDestroy(self);
    }

    /// <summary>
    /// Drops the front element without checking for an empty ring; SharedBuffersPop calls it only
    /// after seeing a positive count.
    /// </summary>
    internal static unsafe void BufferRingPopFront(boost.BufferRing* self)
    {
        *(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 4;
        // Passing the storage end wraps the front back to the start of storage.
        if (*(int*)((IntPtr)self + 8) == *(int*)((IntPtr)self + 4))
        {
            *(int*)((IntPtr)self + 8) = *(int*)self;
        }
        *(int*)((IntPtr)self + 16) = *(int*)((IntPtr)self + 16) + -1;
    }

    internal static unsafe std.Map.Iterator* MapEnd(std.Map* self, std.Map.Iterator* result)
    {
        *(int*)((IntPtr)result + 4) = *(int*)((IntPtr)self + 20);
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe std.Map.Iterator* MapIteratorCtor(std.Map.Iterator* self)
    {
        *(int*)self = 0;
        *(int*)((IntPtr)self + 4) = 0;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MapIteratorNotEqual(std.Map.ConstIterator* self, std.Map.ConstIterator* _Right)
    {
        // Comparing iterators of no container, or of different containers, goes to
        // _invalid_parameter_noinfo before the node pointers are compared.
        uint container = (uint)*(int*)self;
        if (container == 0U || container != (uint)*(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((IntPtr)self + 4) != *(int*)((IntPtr)_Right + 4);
    }

    [DebuggerStepThrough]
    internal static unsafe TcpClientHandle* TcpClientHandleCtor(TcpClientHandle* self)
    {
        *(int*)self = (int)((IntPtr)GCHandle.Alloc(null)).ToPointer();
        return self;
    }

    [DebuggerStepThrough]
    internal static unsafe void TcpClientHandleDtor(TcpClientHandle* self)
    {
        ((GCHandle)new IntPtr(*(int*)self)).Free();
        *(int*)self = 0;
    }

    [DebuggerStepThrough]
    internal static unsafe TcpClientHandle* TcpClientHandleAssign(TcpClientHandle* self, TcpClient t)
    {
        GCHandle gchandle = (GCHandle)new IntPtr(*(int*)self);
        gchandle.Target = t;
        return self;
    }

    [DebuggerStepThrough]
    internal static unsafe UdpClientHandle* UdpClientHandleCtor(UdpClientHandle* self)
    {
        *(int*)self = (int)((IntPtr)GCHandle.Alloc(null)).ToPointer();
        return self;
    }

    [DebuggerStepThrough]
    internal static unsafe void UdpClientHandleDtor(UdpClientHandle* self)
    {
        ((GCHandle)new IntPtr(*(int*)self)).Free();
        *(int*)self = 0;
    }

    [DebuggerStepThrough]
    internal static unsafe UdpClientHandle* UdpClientHandleAssign(UdpClientHandle* self, UdpClient t)
    {
        GCHandle gchandle = (GCHandle)new IntPtr(*(int*)self);
        gchandle.Target = t;
        return self;
    }

    internal static unsafe UdpClient UdpClientHandleGet(UdpClientHandle* self)
    {
        // Reads the client back out of the handle; it is null until UdpClientHandleAssign has run.
        return (UdpClient)((GCHandle)new IntPtr(*(int*)self)).Target;
    }

    internal static unsafe std.StringVectorIterator* StringVectorBegin(std.StringVector* self, std.StringVectorIterator* result)
    {
        // Strings are 28 bytes each; the iterator layout matches ShortVectorBegin's.
        std.CxxString* ptr = (std.CxxString*)*(int*)((IntPtr)self + 12);
        *(int*)result = 0;
        if ((uint)ptr > (uint)*(int*)((IntPtr)self + 16))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)self;
        *(int*)((IntPtr)result + 4) = (int)ptr;
        return result;
    }

    internal static unsafe std.StringVectorIterator* StringVectorEnd(std.StringVector* self, std.StringVectorIterator* result)
    {
        std.CxxString* ptr = (std.CxxString*)*(int*)((IntPtr)self + 16);
        *(int*)result = 0;
        if ((uint)*(int*)((IntPtr)self + 12) > (uint)ptr)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)self;
        *(int*)((IntPtr)result + 4) = (int)ptr;
        return result;
    }

    internal static unsafe uint StringVectorSize(std.StringVector* self)
    {
        // Each CxxString is 28 bytes, so a span of 84 bytes holds 3 strings.
        return (uint)((*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12)) / 28);
    }

    internal static unsafe std.Set.Iterator* SetEnd(std.Set* self, std.Set.Iterator* result)
    {
        *(int*)((IntPtr)result + 4) = *(int*)((IntPtr)self + 20);
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe uint SetSize(std.Set* self)
    {
        // The set keeps its element count at +24 and its head node at +20.
        return (uint)(*(int*)((IntPtr)self + 24));
    }

    internal static unsafe std.Set.Iterator* SetIteratorCtor(std.Set.Iterator* self)
    {
        *(int*)self = 0;
        *(int*)((IntPtr)self + 4) = 0;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetIteratorNotEqual(std.Set.ConstIterator* self, std.Set.ConstIterator* _Right)
    {
        uint container = (uint)*(int*)self;
        if (container == 0U || container != (uint)*(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((IntPtr)self + 4) != *(int*)((IntPtr)_Right + 4);
    }

    internal static unsafe uint AddressMapSize(std.AddressMap* self)
    {
        return (uint)(*(int*)((IntPtr)self + 24));
    }

    internal static unsafe uint ByteVectorSize(std.ByteVector* self)
    {
        // One byte per element, so the byte span is the size.
        return (uint)(*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12));
    }

    internal static unsafe byte* ByteVectorAt(std.ByteVector* self, uint _Pos)
    {
        // A position equal to the size is out of range; a 108-byte message accepts 0 through 107.
        if (_Pos >= (uint)(*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12)))
        {
            _invalid_parameter_noinfo();
        }
        return (byte*)(*(int*)((IntPtr)self + 12) + (int)_Pos);
    }

    internal static unsafe std.ByteAllocator* ByteAllocatorCtor(std.ByteAllocator* self)
    {
        return self;
    }

    internal static unsafe uint QueueSize(std.Queue* self)
    {
        // The queue keeps its element count at +28.
        return (uint)(*(int*)((IntPtr)self + 28));
    }

    internal static unsafe std.UShortPair* UShortPairCtor(std.UShortPair* self, ushort* _Val1, ushort* _Val2)
    {
        *(ushort*)self = *_Val1;
        *(ushort*)((IntPtr)self + 2) = *_Val2;
        return self;
    }

    internal static unsafe byte* ByteRingAt(boost.ByteRing* self, uint index)
    {
        // Same addressing as BufferRingAt with 1-byte slots: index 0 is the front, the oldest
        // byte.
        byte* first = (byte*)*(int*)((IntPtr)self + 8);
        int end = *(int*)((IntPtr)self + 4);
        uint offset;
        if ((int)index < end - (int)first)
        {
            offset = index;
        }
        else
        {
            // Wrapped case: with 32768 bytes and the front 8 bytes before the storage end, index
            // 10 gives 10 - 32768 and lands 2 bytes into storage.
            offset = (uint)(*(int*)self - end) + index;
        }
        return (byte*)((int)offset + (int)first);
    }

    internal static unsafe boost.ByteRing* ByteRingCtor(boost.ByteRing* self, uint buffer_capacity, std.ByteAllocator* alloc)
    {
        *(int*)((IntPtr)self + 16) = 0;
        byte* buffer = ByteRingAllocate(self, buffer_capacity);
        *(int*)self = (int)buffer;
        *(int*)((IntPtr)self + 4) = (int)buffer + (int)buffer_capacity;
        *(int*)((IntPtr)self + 12) = (int)buffer;
        *(int*)((IntPtr)self + 8) = (int)buffer;
        return self;
    }

    internal static unsafe void ByteRingDtor(boost.ByteRing* self)
    {
        // Moving the front past all size bytes, with the same wrap as ByteRingAt, leaves it where
        // the back is before the storage is freed.
        uint size = (uint)*(int*)((IntPtr)self + 16);
        byte* first = (byte*)*(int*)((IntPtr)self + 8);
        int end = *(int*)((IntPtr)self + 4);
        uint offset;
        if ((int)size < end - (int)first)
        {
            offset = size;
        }
        else
        {
            offset = (uint)(*(int*)self - end) + size;
        }
        *(int*)((IntPtr)self + 8) = (int)offset + (int)first;
        byte* buffer = (byte*)*(int*)self;
        // A zero-capacity ring has null storage and nothing to free.
        if (buffer != null)
        {
            delete(buffer);
        }
    }

    internal static unsafe void ByteRingPopFront(boost.ByteRing* self)
    {
        *(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 1;
        // Passing the storage end wraps the front to the start; the count at +16 drops by one
        // without an empty check, and EncoderStep pops only as many bytes as the count held.
        if (*(int*)((IntPtr)self + 8) == *(int*)((IntPtr)self + 4))
        {
            *(int*)((IntPtr)self + 8) = *(int*)self;
        }
        *(int*)((IntPtr)self + 16) = *(int*)((IntPtr)self + 16) + -1;
    }

    [DebuggerStepThrough]
    internal static unsafe ReceiverHandle* ManagedHandleCtor(ReceiverHandle* self)
    {
        *(int*)self = (int)((IntPtr)GCHandle.Alloc(null)).ToPointer();
        return self;
    }

    [DebuggerStepThrough]
    internal static unsafe ReceiverHandle* ManagedHandleAssign(ReceiverHandle* self, UDPReceiverWinDotNetManaged t)
    {
        GCHandle gchandle = (GCHandle)new IntPtr(*(int*)self);
        gchandle.Target = t;
        return self;
    }

    internal static unsafe UDPReceiverWinDotNetManaged ManagedHandleGet(ReceiverHandle* self)
    {
        // The target is null before ServiceAddressesStart and after ServiceAddressesStop, which
        // ServiceAddressesStop itself relies on.
        return (UDPReceiverWinDotNetManaged)((GCHandle)new IntPtr(*(int*)self)).Target;
    }

    [DebuggerStepThrough]
    internal static unsafe void ManagedHandleDtor(ReceiverHandle* self)
    {
        ((GCHandle)new IntPtr(*(int*)self)).Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// c_str: the text lies in place at +4 while the capacity at +24 is below 16, else at the
    /// pointer stored there.
    /// </summary>
    internal static unsafe sbyte* StringCStr(std.CxxString* self)
    {
        // The default capacity is 15, so strings up to 15 characters keep their text inline in the
        // 16 bytes from +4 with room for the terminator.
        if ((uint)*(int*)((IntPtr)self + 24) < 16U)
        {
            return (sbyte*)((IntPtr)self + 4);
        }
        return (sbyte*)*(int*)((IntPtr)self + 4);
    }

    internal static unsafe String StringToManaged(std.CxxString* self)
    {
        // The length at +20 bounds the copy, so the terminator is not needed here.
        return new String(StringCStr(self), 0, *(int*)((IntPtr)self + 20));
    }

    /// <summary>
    /// Constructs the string from text's characters (ASCII); 16 or more go to allocated storage.
    /// </summary>
    internal static unsafe std.CxxString* StringCtor(std.CxxString* self, String text)
    {
        int length = text.Length;
        sbyte* chars = (sbyte*)((IntPtr)self + 4);
        // Starts in the inline form with capacity 15; the first slot, the proxy, stays zero.
        int capacity = 15;
        *(int*)self = 0;
        // A 16-character text needs 17 bytes with its terminator, more than the inline area, so it
        // gets length + 1 bytes and capacity 16.
        if (length >= 16)
        {
            chars = (sbyte*)@new((uint)length + 1U);
            *(int*)((IntPtr)self + 4) = (int)chars;
            capacity = length;
        }
        for (int index = 0; index < length; index++)
        {
            // The cast keeps only the low 8 bits of each char.
            chars[index] = (sbyte)text[index];
        }
        chars[length] = 0;
        *(int*)((IntPtr)self + 20) = length;
        *(int*)((IntPtr)self + 24) = capacity;
        return self;
    }

    internal static unsafe void StringDtor(std.CxxString* self)
    {
        // Only the allocated form owns memory; the inline form has nothing to free.
        if ((uint)*(int*)((IntPtr)self + 24) >= 16U)
        {
            delete((void*)*(int*)((IntPtr)self + 4));
        }
        *(int*)((IntPtr)self + 20) = 0;
        *(int*)((IntPtr)self + 24) = 15;
    }

    internal static void VectorLengthError()
    {
        throw new InvalidOperationException("vector<T> too long");
    }

    internal static unsafe short* ShortAllocatorAllocate(std.ShortAllocator* self, uint _Count)
    {
        // Two bytes per short: 1024 samples ask for 2048 bytes.
        return (short*)@new(_Count * 2U);
    }

    internal static unsafe void GpDtor(std.gp* self)
    {
        ExceptionDtor((std.exception*)self);
    }

    /// <summary>
    /// Makes the vector<unsigned char> hold a copy of count bytes, reallocating when its capacity
    /// is smaller.
    /// </summary>
    internal static unsafe void ByteVectorAssign(std.ByteVector* self, byte* data, uint count)
    {
        // The check is against capacity (end minus first, +20 minus +12), not size, so storage is
        // reused while it is large enough.
        if ((uint)(*(int*)((IntPtr)self + 20) - *(int*)((IntPtr)self + 12)) < count)
        {
            // The old bytes are discarded before the copy, which is what allows a plain
            // reallocation; capacity becomes exactly count.
            delete((void*)*(int*)((IntPtr)self + 12));
            byte* storage = (byte*)@new(count);
            *(int*)((IntPtr)self + 12) = (int)storage;
            *(int*)((IntPtr)self + 20) = (int)storage + (int)count;
        }
        memmove_s((void*)*(int*)((IntPtr)self + 12), count, data, count);
        *(int*)((IntPtr)self + 16) = *(int*)((IntPtr)self + 12) + (int)count;
    }

    internal static unsafe byte* ByteRingAllocate(boost.ByteRing* self, uint _Count)
    {
        // Zero capacity allocates nothing and leaves the ring's storage null.
        return _Count == 0U ? null : (byte*)@new(_Count);
    }

    internal static unsafe SharedBuffer** BufferRingAllocate(boost.BufferRing* self, uint _Count)
    {
        // Four bytes per SharedBuffer pointer: 448 slots ask for 1792 bytes.
        return _Count == 0U ? null : (SharedBuffer**)@new(_Count * 4U);
    }

    internal static unsafe void BufferRingDestroy(boost.BufferRing* self)
    {
        // Only the storage is freed; the SharedBuffers the slots point to are owned by the pool's
        // vector and freed by SharedBuffersDtor.
        void* buffer = (void*)*(int*)self;
        if (buffer != null)
        {
            delete(buffer);
        }
    }

    /// <summary>
    /// push_back: stores the byte at the back (+12) and advances it, wrapping at the end of
    /// storage. When the ring is full the back is the front, so the oldest byte is overwritten and
    /// the front moves on with the back.
    /// </summary>
    internal static unsafe void ByteRingPushBack(boost.ByteRing* self, byte item)
    {
        // A ring with no storage ignores the push instead of writing through a null pointer.
        int capacity = *(int*)((IntPtr)self + 4) - *(int*)self;
        if (capacity == 0)
        {
            return;
        }
        int back = *(int*)((IntPtr)self + 12);
        *(byte*)back = item;
        back++;
        if (back == *(int*)((IntPtr)self + 4))
        {
            back = *(int*)self;
        }
        *(int*)((IntPtr)self + 12) = back;
        // Example with capacity 4 and 4 bytes held: the new byte takes the oldest's slot, the
        // front moves to the new back, and the count stays 4.
        if (*(int*)((IntPtr)self + 16) == capacity)
        {
            *(int*)((IntPtr)self + 8) = back;
        }
        else
        {
            *(int*)((IntPtr)self + 16) = *(int*)((IntPtr)self + 16) + 1;
        }
    }

    /// <summary>
    /// The pointer ring's push_back, as ByteRingPushBack with 4-byte slots.
    /// </summary>
    internal static unsafe void BufferRingPushBack(boost.BufferRing* self, SharedBuffer* item)
    {
        // Capacity in slots is the storage bytes over 4, so 1792 bytes give 448.
        int capacity = *(int*)((IntPtr)self + 4) - *(int*)self >> 2;
        if (capacity == 0)
        {
            return;
        }
        int back = *(int*)((IntPtr)self + 12);
        *(int*)back = (int)item;
        back += 4;
        if (back == *(int*)((IntPtr)self + 4))
        {
            back = *(int*)self;
        }
        *(int*)((IntPtr)self + 12) = back;
        // When all slots are taken the oldest buffer pointer is overwritten, so that buffer is
        // never popped and its contents are not encoded.
        if (*(int*)((IntPtr)self + 16) == capacity)
        {
            *(int*)((IntPtr)self + 8) = back;
        }
        else
        {
            *(int*)((IntPtr)self + 16) = *(int*)((IntPtr)self + 16) + 1;
        }
    }

    internal static unsafe CondVarWin32* CondVarCtor(CondVarWin32* self)
    {
        *(int*)((IntPtr)self + 4) = (int)CreateEventW(null, 0, 0, null);
        return self;
    }

    internal static unsafe void CondVarDtor(CondVarWin32* self)
    {
        CloseHandle((void*)*(int*)((IntPtr)self + 4));
    }

    internal static unsafe SyncedSectionWin32* SyncedSectionCtor(SyncedSectionWin32* self)
    {
        // The spin count of 4000 lets a thread spin briefly before blocking when the section is
        // held for short periods, as around the ring pushes and pops.
        InitializeCriticalSectionAndSpinCount((_RTL_CRITICAL_SECTION*)((IntPtr)self + 4), 4000U);
        return self;
    }

    internal static unsafe void SyncedSectionDtor(SyncedSectionWin32* self)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)((IntPtr)self + 4));
    }

    internal static unsafe SimpleThreadWinDotNet* SimpleThreadCtor(SimpleThreadWinDotNet* self, IndepSimpleRunner* indepSimpleRunner)
    {
        // The handle is made first, then pointed at a new managed thread object that carries the
        // runner.
        ThreadHandleCtor((ThreadHandle*)((IntPtr)self + 4));
        ThreadHandleAssign((ThreadHandle*)((IntPtr)self + 4), new SimpleThreadWinDotNetManaged(indepSimpleRunner));
        return self;
    }

    /// <summary>
    /// The runner's work is a delegate held by the GCHandle in its first slot.
    /// </summary>
    internal static unsafe IndepSimpleRunner* SimpleRunnerCtor(IndepSimpleRunner* self, ThreadStart work)
    {
        *(int*)self = (int)((IntPtr)GCHandle.Alloc(work)).ToPointer();
        return self;
    }

    /// <summary>
    /// A vector<short> of size zeroed samples (the aux holder at +0, the allocator at +8) and the id.
    /// </summary>
    internal static unsafe SharedBuffer* SharedBufferCtor(SharedBuffer* self, uint size, int id)
    {
        // The proxy slot at +0 and the allocator at +8 make the first 24 bytes a vector<short>,
        // which is why a SharedBuffer can be passed wherever a ShortVector is expected.
        ShortVectorAuxCtor((std.ShortVectorAux*)self, (std.ShortAllocator*)((IntPtr)self + 8));
        ShortVectorBuy((std.ShortVector*)self, size);
        *(int*)((IntPtr)self + 16) = *(int*)((IntPtr)self + 20);
        SharedBufferSetId(self, id);
        return self;
    }

    /// <summary>
    /// count SharedBuffers of size samples, ids 0 to count - 1; wait says whether taking a filled
    /// buffer waits for one.
    /// </summary>
    internal static unsafe SharedBuffers* SharedBuffersCtor(SharedBuffers* self, ushort size, int count, [MarshalAs(UnmanagedType.U1)] bool wait)
    {
        std.BufferPtrVector* buffers = (std.BufferPtrVector*)((IntPtr)self + 4);
        // The pointer vector's first, last and end all cover count slots at once, so its size is
        // count from the start.
        int first = (int)@new((uint)count * 4U);
        *(int*)buffers = 0;
        *(int*)((IntPtr)buffers + 12) = first;
        *(int*)((IntPtr)buffers + 16) = first + count * 4;
        *(int*)((IntPtr)buffers + 20) = first + count * 4;
        for (int id = 0; id < count; id++)
        {
            *(int*)(first + id * 4) = (int)SharedBufferCtor((SharedBuffer*)@new(28U), size, id);
        }
        // The filled ring holds up to count pointers, one per buffer, and starts empty.
        BufferRingCtor((boost.BufferRing*)((IntPtr)self + 28), (uint)count, BufferPtrAllocatorCtor((std.BufferPtrAllocator*)((IntPtr)buffers + 8)));
        CondVarCtor((CondVarWin32*)((IntPtr)self + 48));
        SyncedSectionCtor((SyncedSectionWin32*)((IntPtr)self + 56));
        *(sbyte*)((IntPtr)self + 84) = wait ? (sbyte)1 : (sbyte)0;
        *(int*)((IntPtr)self + 88) = 0;
        return self;
    }

    internal static unsafe void SharedBuffersDtor(SharedBuffers* self)
    {
        std.BufferPtrVector* buffers = (std.BufferPtrVector*)((IntPtr)self + 4);
        uint count = BufferPtrVectorSize(buffers);
        for (uint index = 0U; index < count; index++)
        {
            std.ShortVector* buffer = (std.ShortVector*)*(int*)BufferPtrVectorAt(buffers, index);
            // Each buffer's samples are freed, then its proxy, then the buffer itself.
            ShortVectorTidy(buffer);
            ShortVectorAuxDtor((std.ShortVectorAux*)buffer);
            delete(buffer);
        }
        // The pointer array itself goes last, after every buffer it lists.
        delete((void*)*(int*)((IntPtr)buffers + 12));
        BufferRingDtor((boost.BufferRing*)((IntPtr)self + 28));
        CondVarDtor((CondVarWin32*)((IntPtr)self + 48));
        SyncedSectionDtor((SyncedSectionWin32*)((IntPtr)self + 56));
    }

    /// <summary>
    /// The capture side's next buffer to fill: the buffers are taken in turn.
    /// </summary>
    internal static unsafe SharedBuffer* SharedBuffersNextFree(SharedBuffers* self)
    {
        std.BufferPtrVector* buffers = (std.BufferPtrVector*)((IntPtr)self + 4);
        // Example with 448 buffers: index 447 is returned and the next index becomes 448 % 448 =
        // 0.
        uint index = (uint)*(int*)((IntPtr)self + 88);
        *(int*)((IntPtr)self + 88) = (int)((index + 1U) % BufferPtrVectorSize(buffers));
        // The ring is not consulted, so a buffer still waiting for the encoder is handed out again
        // once all count buffers have been used in turn.
        return (SharedBuffer*)*(int*)BufferPtrVectorAt(buffers, index);
    }

    internal static unsafe void SharedBuffersPush(SharedBuffers* self, SharedBuffer* buffer)
    {
        // The push is done under the pool's lock because EncoderStep pops from another thread.
        SyncedSectionEnter((SyncedSectionWin32*)((IntPtr)self + 56));
        BufferRingPushBack((boost.BufferRing*)((IntPtr)self + 28), buffer);
        SyncedSectionLeave((SyncedSectionWin32*)((IntPtr)self + 56));
        // The signal comes after leaving the lock, so a woken SharedBuffersPop can take the lock
        // straight away.
        CondVarSignal((CondVarWin32*)((IntPtr)self + 48));
    }

    /// <summary>
    /// Takes the oldest filled buffer. With none, it waits for one when the SharedBuffers were
    /// made to wait, and returns null otherwise.
    /// </summary>
    internal static unsafe SharedBuffer* SharedBuffersPop(SharedBuffers* self)
    {
        boost.BufferRing* ring = (boost.BufferRing*)((IntPtr)self + 28);
        // Each pass checks the count under the lock and waits outside it; the loop rechecks after
        // every wake-up rather than assuming a buffer is there.
        while (true)
        {
            SyncedSectionEnter((SyncedSectionWin32*)((IntPtr)self + 56));
            if (*(int*)((IntPtr)ring + 16) > 0)
            {
                // Index 0 is the front, the oldest pushed buffer.
                SharedBuffer* buffer = (SharedBuffer*)*(int*)BufferRingAt(ring, 0U);
                BufferRingPopFront(ring);
                SyncedSectionLeave((SyncedSectionWin32*)((IntPtr)self + 56));
                return buffer;
            }
            SyncedSectionLeave((SyncedSectionWin32*)((IntPtr)self + 56));
            if (*(byte*)((IntPtr)self + 84) == 0)
            {
                return null;
            }
            // The event may have been set by a push that happened between the unlock above and
            // this wait; the auto-reset event keeps that signal, so the wait returns and the loop
            // finds the buffer.
            CondVarWait((CondVarWin32*)((IntPtr)self + 48));
        }
    }

    internal static unsafe CoreAudioWin* CoreAudioCtor(CoreAudioWin* self, SharedBuffers* sharedBuffers)
    {
        *(int*)((IntPtr)self + 4) = (int)sharedBuffers;
        *(int*)((IntPtr)self + 8) = 0;
        *(int*)((IntPtr)self + 12) = 0;
        *(int*)((IntPtr)self + 16) = 0;
        *(sbyte*)((IntPtr)self + 40) = 0;
        return self;
    }

    /// <summary>
    /// Opens the capture device and starts the capture thread.
    /// </summary>
    internal static unsafe void CoreAudioOpen(CoreAudioWin* self, int __unnamed001, int __unnamed002)
    {
        *(int*)((IntPtr)self + 16) = (int)((IntPtr)GCHandle.Alloc(new LoopbackCapture())).ToPointer();
        *(long*)((IntPtr)self + 24) = DateTime.UtcNow.Ticks;
        *(long*)((IntPtr)self + 32) = 0L;
        // The runner's lambda captures the object's address as an IntPtr and casts it back on each
        // call.
        IntPtr audio = (IntPtr)self;
        IndepSimpleRunner* runner = SimpleRunnerCtor((IndepSimpleRunner*)@new(4U), () => CoreAudioCapture((CoreAudioWin*)audio));
        *(int*)((IntPtr)self + 8) = (int)runner;
        IndepSimpleThread* thread = CreateSimpleThread(GetConcurrency(), runner);
        *(int*)((IntPtr)self + 12) = (int)thread;
        // The thread is started with the device and clock already set, so the first capture step
        // sees them.
        SimpleThreadRun((SimpleThreadWinDotNet*)thread);
    }

    /// <summary>
    /// The capture thread's work: reads SamplesPerBuffer / 2 frames into the next SharedBuffer
    /// (left half, then right half), pushes it, and sleeps until the frames captured so far are
    /// due at 44.1 kHz.
    /// </summary>
    internal static unsafe void CoreAudioCapture(CoreAudioWin* self)
    {
        SharedBuffers* sharedBuffers = (SharedBuffers*)*(int*)((IntPtr)self + 4);
        LoopbackCapture device = (LoopbackCapture)((GCHandle)new IntPtr(*(int*)((IntPtr)self + 16))).Target;
        SharedBuffer* buffer = SharedBuffersNextFree(sharedBuffers);
        // A buffer of SamplesPerBuffer samples holds that many over two stereo frames: 2048
        // samples give 1024 frames, left in samples 0 to 1023 and right in 1024 to 2047.
        int frames = SamplesPerBuffer / 2;
        short* left = ShortVectorAt((std.ShortVector*)buffer, 0U);
        device.Read(left, left + frames, frames);
        // The buffer is pushed as soon as it is filled, before the pacing sleep, so the encoder
        // can start on it at once.
        SharedBuffersPush(sharedBuffers, buffer);
        long captured = *(long*)((IntPtr)self + 32) + frames;
        *(long*)((IntPtr)self + 32) = captured;
        // Due time is start plus frames times ticks per second over 44100: after 441 frames it is
        // 100000 ticks past the start, and at 60000 ticks elapsed the thread sleeps 40000 ticks.
        long wait = *(long*)((IntPtr)self + 24) + captured * TimeSpan.TicksPerSecond / 44100L - DateTime.UtcNow.Ticks;
        // When capture runs behind schedule the wait is zero or negative and no sleep happens,
        // letting it catch up.
        if (wait > 0L)
        {
            Thread.Sleep(TimeSpan.FromTicks(wait));
        }
    }

    internal static unsafe UDPSenderWinDotNet* UdpSenderCtor(UDPSenderWinDotNet* self)
    {
        UdpClientHandleCtor((UdpClientHandle*)((IntPtr)self + 4));
        // One UdpClient is created per sender and used for every address.
        UdpClientHandleAssign((UdpClientHandle*)((IntPtr)self + 4), new UdpClient());
        return self;
    }

    /// <summary>
    /// Sends the bytes as one datagram to the address's IP and port. A failed send, or a port
    /// outside 0..65535 that a control message named, drops them.
    /// </summary>
    internal static unsafe void UdpSenderSend(UDPSenderWinDotNet* self, IPPort* address, byte[] datagram)
    {
        try
        {
            // The IP is the CxxString at the start of the IPPort and the port is the int at +28
            // that a control message wrote.
            UdpClientHandleGet((UdpClientHandle*)((IntPtr)self + 4)).Send(datagram, datagram.Length, StringToManaged((std.CxxString*)address), IPPortGetPort(address));
        }
        catch (SocketException)
        {
        }
        catch (ArgumentOutOfRangeException)
        {
        }
    }

    /// <summary>
    /// The map of IPPorts is a list in key order from the head node at +40 (+0 next, +4 previous,
    /// +8 the IPPort); +44 counts the nodes.
    /// </summary>
    internal static unsafe ServiceAddresses* ServiceAddressesCtor(ServiceAddresses* self, ServiceDelegate* serviceDelegate, CPPWrapper* wrapper, UDPSender* sender)
    {
        *(int*)((IntPtr)self + 4) = (int)serviceDelegate;
        *(int*)((IntPtr)self + 8) = (int)wrapper;
        *(int*)((IntPtr)self + 12) = (int)sender;
        ManagedHandleCtor((ReceiverHandle*)((IntPtr)self + 16));
        // The 8-byte head node links to itself both ways, which is how an empty list looks to
        // every walk below.
        int head = (int)@new(8U);
        *(int*)head = head;
        *(int*)(head + 4) = head;
        *(int*)((IntPtr)self + 20) = 0;
        *(int*)((IntPtr)self + 40) = head;
        *(int*)((IntPtr)self + 44) = 0;
        SyncedSectionCtor((SyncedSectionWin32*)((IntPtr)self + 48));
        return self;
    }

    internal static unsafe void ServiceAddressesDtor(ServiceAddresses* self)
    {
        // Freeing the handle does not close a receiver still assigned to it.
        ManagedHandleDtor((ReceiverHandle*)((IntPtr)self + 16));
        int head = *(int*)((IntPtr)self + 40);
        int node = *(int*)head;
        while (node != head)
        {
            int next = *(int*)node;
            // Each node's IPPort starts with its IP string, which may own memory and so is
            // destroyed before the node.
            StringDtor((std.CxxString*)(node + 8));
            delete((void*)node);
            node = next;
        }
        // The head node is freed last, after every node it linked.
        delete((void*)head);
        SyncedSectionDtor((SyncedSectionWin32*)((IntPtr)self + 48));
    }

    /// <summary>
    /// Starts receiving control messages on the ControlPort setting, joining the MulticastGroup
    /// setting's group when it is set.
    /// </summary>
    internal static unsafe void ServiceAddressesStart(ServiceAddresses* self)
    {
        String multicastGroup = ConfigurationManager.AppSettings["MulticastGroup"];
        // The ServiceAddresses itself is passed as the receiver's callback; int.Parse throws when
        // ControlPort is missing or not a number, before any receiver exists.
        UDPReceiverWinDotNetManaged receiver = new UDPReceiverWinDotNetManaged((UDPReceiverCallback*)self, int.Parse(ConfigurationManager.AppSettings["ControlPort"]), String.IsNullOrEmpty(multicastGroup) ? null : multicastGroup);
        // The receiver is stored in the handle before it runs, so ServiceAddressesStop can reach
        // it.
        ManagedHandleAssign((ReceiverHandle*)((IntPtr)self + 16), receiver);
        receiver.run();
    }

    /// <summary>
    /// Closes the receiver, disables every address and reports the empty list.
    /// </summary>
    internal static unsafe void ServiceAddressesStop(ServiceAddresses* self)
    {
        UDPReceiverWinDotNetManaged receiver = ManagedHandleGet((ReceiverHandle*)((IntPtr)self + 16));
        // A stop before any start, or a second stop, finds no receiver and goes straight to
        // disabling.
        if (receiver != null)
        {
            receiver.close();
            ManagedHandleAssign((ReceiverHandle*)((IntPtr)self + 16), null);
        }
        SyncedSectionEnter((SyncedSectionWin32*)((IntPtr)self + 48));
        int head = *(int*)((IntPtr)self + 40);
        for (int node = *(int*)head; node != head; node = *(int*)node)
        {
            *(sbyte*)(node + 8 + 60) = 0;
        }
        SyncedSectionLeave((SyncedSectionWin32*)((IntPtr)self + 48));
        // Reporting happens after the lock is left; ServiceAddressesReport takes the lock itself.
        ServiceAddressesReport(self);
    }

    /// <summary>
    /// The IPPort for ip; a missing one is inserted in key order, disabled.
    /// </summary>
    internal static unsafe IPPort* ServiceAddressesAt(ServiceAddresses* self, String ip)
    {
        int head = *(int*)((IntPtr)self + 40);
        int node = *(int*)head;
        // Walks forward while the node's key orders before ip, stopping at the first node that
        // does not.
        while (node != head && GlobalFunctions.CompareKeys(StringToManaged((std.CxxString*)(node + 8)), ip))
        {
            node = *(int*)node;
        }
        // If ip does not order before that node either, the two keys are equal and the existing
        // IPPort is returned.
        if (node != head && !GlobalFunctions.CompareKeys(ip, StringToManaged((std.CxxString*)(node + 8))))
        {
            return (IPPort*)(node + 8);
        }
        // 72 bytes: the 8 bytes of links plus a 64-byte IPPort.
        int inserted = (int)@new(72U);
        StringCtor((std.CxxString*)(inserted + 8), ip);
        *(sbyte*)(inserted + 8 + 60) = 0;
        *(int*)inserted = node;
        *(int*)(inserted + 4) = *(int*)(node + 4);
        *(int*)*(int*)(node + 4) = inserted;
        *(int*)(node + 4) = inserted;
        *(int*)((IntPtr)self + 44) = *(int*)((IntPtr)self + 44) + 1;
        return (IPPort*)(inserted + 8);
    }

    /// <summary>
    /// The UDPReceiverCallback: a datagram of 108 bytes or more is a ControlMsg (+0 the device's
    /// audio port, +104 its volume). The sender's IP with that port becomes, or stays, an enabled
    /// address seen now, and the volume becomes the VolumeInterpolator's target.
    /// </summary>
    internal static unsafe void ServiceAddressesReceived(ServiceAddresses* self, std.NativeBuffer* data, String ip)
    {
        // Shorter datagrams cannot hold the volume at +104, and are ignored.
        if (ByteVectorSize((std.ByteVector*)data) < 108U)
        {
            return;
        }
        ControlMsg* message = (ControlMsg*)ByteVectorAt((std.ByteVector*)data, 0U);
        SyncedSectionEnter((SyncedSectionWin32*)((IntPtr)self + 48));
        IPPort* address = ServiceAddressesAt(self, ip);
        // Only a change from disabled to enabled counts, so repeated messages from an enabled
        // device cause no report.
        bool changed = !IPPortIsEnabled(address);
        *(int*)((IntPtr)address + 28) = *(int*)message;
        *(long*)((IntPtr)address + 32) = DateTime.UtcNow.Ticks;
        *(sbyte*)((IntPtr)address + 60) = 1;
        SyncedSectionLeave((SyncedSectionWin32*)((IntPtr)self + 48));
        // The wrapper at +8 holds the StreamBuffer at its +20; it is null until an encoder has
        // been opened, and the volume is then dropped.
        StreamBuffer* streamBuffer = (StreamBuffer*)*(int*)(*(int*)((IntPtr)self + 8) + 20);
        if (streamBuffer != null)
        {
            *(float*)((IntPtr)streamBuffer + 8) = *(float*)((IntPtr)message + 104);
        }
        if (changed)
        {
            // Reported after the lock is released, since ServiceAddressesReport locks on its own.
            ServiceAddressesReport(self);
        }
    }

    /// <summary>
    /// Disables the addresses not seen for 5 s.
    /// </summary>
    internal static unsafe void ServiceAddressesDisableStale(ServiceAddresses* self)
    {
        // Sampled once before the walk, so every address is judged against the same moment.
        long now = DateTime.UtcNow.Ticks;
        bool changed = false;
        SyncedSectionEnter((SyncedSectionWin32*)((IntPtr)self + 48));
        int head = *(int*)((IntPtr)self + 40);
        for (int node = *(int*)head; node != head; node = *(int*)node)
        {
            IPPort* address = (IPPort*)(node + 8);
            // Five seconds is 50000000 ticks: an address last seen at tick t is disabled at t +
            // 50000001, not at exactly t + 50000000.
            if (IPPortIsEnabled(address) && now - *(long*)((IntPtr)address + 32) > 5L * TimeSpan.TicksPerSecond)
            {
                *(sbyte*)((IntPtr)address + 60) = 0;
                changed = true;
            }
        }
        SyncedSectionLeave((SyncedSectionWin32*)((IntPtr)self + 48));
        if (changed)
        {
            ServiceAddressesReport(self);
        }
    }

    internal static unsafe void ServiceAddressesSend(ServiceAddresses* self, byte[] datagram)
    {
        // The lock is held across all sends, so no address is enabled or disabled while a datagram
        // goes out.
        SyncedSectionEnter((SyncedSectionWin32*)((IntPtr)self + 48));
        int head = *(int*)((IntPtr)self + 40);
        for (int node = *(int*)head; node != head; node = *(int*)node)
        {
            if (IPPortIsEnabled((IPPort*)(node + 8)))
            {
                // UDPSenderWinDotNet is the one UDPSender.
                UdpSenderSend((UDPSenderWinDotNet*)*(int*)((IntPtr)self + 12), (IPPort*)(node + 8), datagram);
            }
        }
        SyncedSectionLeave((SyncedSectionWin32*)((IntPtr)self + 48));
    }

    /// <summary>
    /// Hands the enabled addresses' IPs, in key order, to the delegate's OnAddressesChanged.
    /// </summary>
    internal static unsafe void ServiceAddressesReport(ServiceAddresses* self)
    {
        // Both passes run under one lock, so the count and the copied strings agree.
        SyncedSectionEnter((SyncedSectionWin32*)((IntPtr)self + 48));
        int head = *(int*)((IntPtr)self + 40);
        int count = 0;
        for (int node = *(int*)head; node != head; node = *(int*)node)
        {
            count += IPPortIsEnabled((IPPort*)(node + 8)) ? 1 : 0;
        }
        std.AddressVector* current = (std.AddressVector*)@new(24U);
        // Each entry is a 28-byte CxxString; with no enabled address the vector is empty and
        // OnAddressesChanged gets an empty list.
        int first = (int)@new((uint)count * 28U);
        *(int*)current = 0;
        *(int*)((IntPtr)current + 12) = first;
        *(int*)((IntPtr)current + 16) = first + count * 28;
        *(int*)((IntPtr)current + 20) = first + count * 28;
        int last = first;
        for (int node = *(int*)head; node != head; node = *(int*)node)
        {
            if (IPPortIsEnabled((IPPort*)(node + 8)))
            {
                // Each IP is copied into a new string; the vector owns these copies, not the list
                // nodes.
                StringCtor((std.CxxString*)last, StringToManaged((std.CxxString*)(node + 8)));
                last += 28;
            }
        }
        SyncedSectionLeave((SyncedSectionWin32*)((IntPtr)self + 48));
        // ServiceDelegateImp is the one ServiceDelegate.
        OnAddressesChanged((ServiceDelegateImp*)*(int*)((IntPtr)self + 4), current);
        // The copies are destroyed and freed after the callback, so nothing in the vector may be
        // kept beyond OnAddressesChanged.
        for (last = first; last != first + count * 28; last += 28)
        {
            StringDtor((std.CxxString*)last);
        }
        delete((void*)first);
        delete(current);
    }

    internal static unsafe ServiceDelegateImp* CreateServiceDelegate()
    {
        ServiceDelegateImp* self = (ServiceDelegateImp*)@new(8U);
        *(int*)((IntPtr)self + 4) = (int)((IntPtr)GCHandle.Alloc(downloadPanel)).ToPointer();
        return self;
    }

    internal static unsafe void ShowAddresses(std.AddressVector* currentAddresses)
    {
        List<String> addresses = new List<String>();
        uint count = StringVectorSize((std.StringVector*)currentAddresses);
        for (uint index = 0U; index < count; index++)
        {
            // Each string sits 28 bytes after the previous one from the vector's first pointer at
            // +12.
            addresses.Add(StringToManaged((std.CxxString*)((int)(index * 28U) + *(int*)((IntPtr)currentAddresses + 12))));
        }
        Util.updateGridView(gridView, addresses, labelNoDevice, pictureBoxStreaming, pictureBoxNotStreaming);
    }

    internal static unsafe CheckVersion* CheckVersionCtor(CheckVersion* self, ServiceDelegate* serviceDelegate)
    {
        *(int*)((IntPtr)self + 4) = (int)serviceDelegate;
        return self;
    }

    /// <summary>
    /// On a background thread, fetches the VersionUrl setting's text (a version like 1.1.0) and
    /// reports whether this program's version is the latest. A failed fetch counts as latest.
    /// </summary>
    internal static unsafe void CheckVersionStart(CheckVersion* self)
    {
        // The delegate's address is carried into the lambda as an IntPtr.
        IntPtr serviceDelegate = new IntPtr(*(int*)((IntPtr)self + 4));
        Thread thread = new Thread(() =>
        {
            String served = null;
            try
            {
                // Only a WebException counts as a failed fetch here; the fetched text is trimmed
                // before parsing.
                served = new WebClient().DownloadString(ConfigurationManager.AppSettings["VersionUrl"]);
            }
            catch (WebException)
            {
            }
            Version version;
            bool isLatestVersion = served == null || !Version.TryParse(served.Trim(), out version) || version <= typeof(Module1).Assembly.GetName().Version;
            OnVersionChecked((ServiceDelegateImp*)serviceDelegate, isLatestVersion);
        });
        // A background thread does not keep the process alive if the check is still running at
        // exit.
        thread.IsBackground = true;
        thread.Start();
    }

    internal static unsafe StreamBuffer* StreamBufferCtor(StreamBuffer* self)
    {
        *(long*)self = 0L;
        VolumeInterpolatorCtor((VolumeInterpolator*)((IntPtr)self + 8));
        SyncedSectionCtor((SyncedSectionWin32*)((IntPtr)self + 20));
        // The byte ring gets 32768 bytes; the output area between +4008 and the ring at +240600 is
        // the 236592 bytes handed to LAME.
        ByteRingCtor((boost.ByteRing*)((IntPtr)self + 240600), 32768U, ByteAllocatorCtor((std.ByteAllocator*)((IntPtr)self + 4)));
        *(int*)((IntPtr)self + 240624) = 0;
        return self;
    }

    /// <summary>
    /// Closes the LAME encoder, if one is open, after adding what it still holds to the ring.
    /// </summary>
    internal static unsafe void CloseEncoder(CPPWrapper* self)
    {
        StreamBuffer* streamBuffer = (StreamBuffer*)*(int*)((IntPtr)self + 20);
        if (streamBuffer == null)
        {
            return;
        }
        // The StreamBuffer's lock keeps EncoderStep from encoding while the encoder is flushed and
        // closed.
        SyncedSectionEnter((SyncedSectionWin32*)((IntPtr)streamBuffer + 20));
        lame_global_struct* lame = (lame_global_struct*)*(long*)streamBuffer;
        if (lame != null)
        {
            // The flushed bytes stay in the ring; the next EncoderStep drains and sends them even
            // though no encoder is open.
            StreamBufferAddBytes(streamBuffer, lame_encode_flush_nogap(lame, (byte*)((IntPtr)streamBuffer + 4008), 236592));
            lame_close(lame);
            *(long*)streamBuffer = 0L;
        }
        SyncedSectionLeave((SyncedSectionWin32*)((IntPtr)streamBuffer + 20));
    }

    /// <summary>
    /// Opens a LAME encoder of the given quality in the StreamBuffer at +20, made on first use.
    /// </summary>
    internal static unsafe void OpenEncoder(CPPWrapper* self, lameEncoderQuality quality)
    {
        StreamBuffer* streamBuffer = (StreamBuffer*)*(int*)((IntPtr)self + 20);
        if (streamBuffer == null)
        {
            // 240628 bytes reach past the counter at +240624, the last field StreamBufferCtor
            // sets.
            streamBuffer = StreamBufferCtor((StreamBuffer*)@new(240628U));
            *(int*)((IntPtr)self + 20) = (int)streamBuffer;
        }
        SyncedSectionEnter((SyncedSectionWin32*)((IntPtr)streamBuffer + 20));
        lame_global_struct* lame = lame_init();
        lame_set_quality(lame, (int)quality);
        lame_init_params(lame);
        *(long*)streamBuffer = (long)lame;
        SyncedSectionLeave((SyncedSectionWin32*)((IntPtr)streamBuffer + 20));
    }

    /// <summary>
    /// The start step: opens an encoder if none is open, starts the encoder thread once, and starts
    /// the audio input.
    /// </summary>
    internal static unsafe void StartStreaming(CPPWrapper* self)
    {
        StreamBuffer* streamBuffer = (StreamBuffer*)*(int*)((IntPtr)self + 20);
        // An encoder opened earlier through SetEncoderQuality is kept, with its quality.
        if (streamBuffer == null || *(long*)streamBuffer == 0L)
        {
            OpenEncoder(self, lameEncoderQuality.LAME_QUAL_BEST);
        }
        // A non-zero +24 means the encoder thread exists, so a later StartService does not start a
        // second one.
        if (*(int*)((IntPtr)self + 24) == 0)
        {
            IntPtr wrapper = (IntPtr)self;
            // The runner captures the wrapper's address as an IntPtr, the same way CoreAudioOpen
            // does.
            IndepSimpleRunner* runner = SimpleRunnerCtor((IndepSimpleRunner*)@new(4U), () => EncoderStep((CPPWrapper*)wrapper));
            IndepSimpleThread* thread = CreateSimpleThread(GetConcurrency(), runner);
            *(int*)((IntPtr)self + 24) = (int)thread;
            SimpleThreadRun((SimpleThreadWinDotNet*)thread);
        }
        // CoreAudioWin is the one AudioIn.
        CoreAudioStart((CoreAudioWin*)*(int*)((IntPtr)self + 16));
    }

    /// <summary>
    /// The encoder thread's work: takes a filled buffer, scales it by the stepped volume, encodes
    /// it into the ring, sends the ring's bytes to every enabled address and pops them, then
    /// disables the addresses past their 5 s.
    /// </summary>
    internal static unsafe void EncoderStep(CPPWrapper* self)
    {
        // The pool is built waiting, so this blocks until the capture thread pushes; a null
        // arrives only from a non-waiting pool and skips the whole step.
        SharedBuffer* buffer = SharedBuffersPop((SharedBuffers*)*(int*)((IntPtr)self + 8));
        if (buffer == null)
        {
            return;
        }
        StreamBuffer* streamBuffer = (StreamBuffer*)*(int*)((IntPtr)self + 20);
        // EncoderStep reads the StreamBuffer at +20 without a null check; StartStreaming creates
        // it before this thread starts.
        SyncedSectionEnter((SyncedSectionWin32*)((IntPtr)streamBuffer + 20));
        lame_global_struct* lame = (lame_global_struct*)*(long*)streamBuffer;
        if (lame != null)
        {
            VolumeInterpolator* volume = (VolumeInterpolator*)((IntPtr)streamBuffer + 8);
            // One interpolation step per buffer, taken before the gain is read, so a new target is
            // approached over successive buffers.
            VolumeInterpolatorStep(volume);
            float gain = *(float*)((IntPtr)volume + 4);
            uint count = ShortVectorSize((std.ShortVector*)buffer);
            short* samples = ShortVectorAt((std.ShortVector*)buffer, 0U);
            for (uint index = 0U; index < count; index++)
            {
                // The product is truncated toward zero: 1000 at gain 0.9 gives 900, and -1001 at
                // gain 0.5 gives -500.
                samples[index] = (short)(samples[index] * gain);
            }
            // Left samples are the first half and right the second, so lame_encode_buffer gets two
            // pointers and the frame count.
            int frames = (int)count / 2;
            StreamBufferAddBytes(streamBuffer, lame_encode_buffer(lame, samples, samples + frames, frames, (byte*)((IntPtr)streamBuffer + 4008), 236592));
        }
        boost.ByteRing* ring = (boost.ByteRing*)((IntPtr)streamBuffer + 240600);
        // The whole ring is drained each step, including bytes CloseEncoder flushed, so one
        // datagram carries everything encoded since the last step.
        byte[] datagram = new byte[*(int*)((IntPtr)ring + 16)];
        for (int index = 0; index < datagram.Length; index++)
        {
            datagram[index] = *ByteRingAt(ring, 0U);
            ByteRingPopFront(ring);
        }
        // The lock is released before sending, so slow sends do not hold up CloseEncoder or
        // OpenEncoder.
        SyncedSectionLeave((SyncedSectionWin32*)((IntPtr)streamBuffer + 20));
        ServiceAddresses* addresses = (ServiceAddresses*)*(int*)((IntPtr)self + 12);
        // A step that produced no bytes, as LAME buffering its first input may, sends nothing.
        if (datagram.Length > 0)
        {
            ServiceAddressesSend(addresses, datagram);
        }
        // Staleness is checked once per buffer, so an address is disabled only while buffers keep
        // flowing.
        ServiceAddressesDisableStale(addresses);
    }
}
