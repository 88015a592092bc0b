using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal partial class Module1
{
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

    internal static unsafe std._Iterator_base_aux* IteratorBaseAuxCtor(std._Iterator_base_aux* self)
    {
        *(int*)self = 0;
        return self;
    }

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

    internal static unsafe void* @new(uint __unnamed000, void* _Where)
    {
        return _Where;
    }

    internal static unsafe void delete(void* memory, void* place)
    {
    }

    internal static unsafe sbyte* LogicErrorWhat(std.logic_error* self)
    {
        return cmc((std.az*)((IntPtr)self + 12));
    }

    internal static unsafe sbyte* RuntimeErrorWhat(std.runtime_error* self)
    {
        return cmc((std.az*)((IntPtr)self + 12));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CoreAudioIsStarted(CoreAudioWin* self)
    {
        return *(byte*)((IntPtr)self + 40) != 0;
    }

    /// <summary>
    /// Starting twice does nothing: the started flag at +40 is set only after the first start call.
    /// </summary>
    internal static unsafe void CoreAudioStart(CoreAudioWin* self)
    {
        if (*(byte*)((IntPtr)self + 40) == 0)
        {
            aql(self, 0, 0);
            *(sbyte*)((IntPtr)self + 40) = 1;
        }
    }

    internal static unsafe void ContainerAuxDtorCu(std.cu* self)
    {
        delete((void*)*(int*)self);
    }

    [SpecialName]
    internal static unsafe std.cn* AllocatorCnCopy(std.cn* self, std.cn* other)
    {
        return self;
    }

    internal static unsafe uint ShortVectorSize(std.cd* self)
    {
        return (uint)(*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12) >> 1);
    }

    internal static unsafe void ShortVectorTidy(std.cd* self)
    {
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
    /// Creates the helper that points back to this container. If the allocation returns null, the
    /// container's aux pointer is left null instead of throwing.
    /// </summary>
    internal static unsafe std.cu* ContainerAuxCtorCu(std.cu* self, std.cr* _Al)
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
            // Frees the raw block only when the code between allocation and construction threw, so
            // nothing leaks during construction.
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
    internal static unsafe std.cr* ShortAllocatorCopy(std.cr* self, std.cr* other)
    {
        return self;
    }

    [SpecialName]
    internal static unsafe std.cg* BufferPtrAllocatorCopy(std.cg* self, std.cg* other)
    {
        return self;
    }

    internal static unsafe void AuxAllocatorDeallocate(std.dp* self, std._Aux_cont* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Resets begin, end and capacity end first, so a zero capacity leaves a valid empty vector and
    /// returns false without allocating.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShortVectorBuy(std.cd* self, uint _Capacity)
    {
        *(int*)((IntPtr)self + 12) = 0;
        *(int*)((IntPtr)self + 16) = 0;
        *(int*)((IntPtr)self + 20) = 0;
        if (_Capacity == 0U)
        {
            return false;
        }
        // Guards the element count before it is doubled into a byte size. Requests over 2^31 - 1
        // go to the length-error path instead of allocating.
        if (_Capacity > 2147483647U)
        {
            arh();
        }
        short* ptr = ari((std.cr*)((IntPtr)self + 8), _Capacity);
        *(int*)((IntPtr)self + 12) = (int)ptr;
        *(int*)((IntPtr)self + 16) = (int)ptr;
        *(int*)((IntPtr)self + 20) = (int)_Capacity * 2 + (int)ptr;
        return true;
    }

    internal static unsafe void ShortVectorDestroyRange(std.cd* self, short* _First, short* _Last)
    {
    }

    internal static unsafe std.df* ContainerAuxCtorDf(std.df* self, std.cr* _Al)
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

    internal static unsafe void ShortAllocatorDeallocate(std.cr* self, short* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe uint ShortVectorMaxSize(std.cd* self)
    {
        return 2147483647U;
    }

    internal static unsafe std.aq* ShortVectorBegin(std.cd* self, std.aq* result)
    {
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

    internal static unsafe std.aq* ShortVectorEnd(std.cd* self, std.aq* result)
    {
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

    internal static unsafe uint ShortAllocatorMaxSize(std.cr* self)
    {
        return 2147483647U;
    }

    internal static unsafe std.aq* ShortVectorIteratorCtor(std.aq* self, short* _Ptr, std._Container_base_aux* _Pvector)
    {
        *(int*)self = 0;
        // Checks that the pointer lies within [begin, end] of its vector; one past the last
        // element is allowed, since that is the end iterator.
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

    internal static unsafe void ShortDestroyRange(short* _First, short* _Last, std.cr* _Al)
    {
    }

    internal static unsafe std.dp* AuxAllocatorFromShortAllocator(std.dp* self, std.cr* other)
    {
        return self;
    }

    internal static unsafe std._Scalar_ptr_iterator_tag PointerCategory(short** first, short** second)
    {
        std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
        return result;
    }

    internal static unsafe void ShortDestroyRange(short* _First, short* _Last, std.cr* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe short* ShortIteratorCheckedBase(std.aq* _It)
    {
        return (short*)*(int*)((IntPtr)_It + 4);
    }

    internal static unsafe std._Scalar_ptr_iterator_tag IteratorPointerCategory(std.aq* iterator, short** pointer)
    {
        std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
        return result;
    }

    /// <summary>
    /// Uses memmove_s, so overlapping source and destination ranges copy correctly. An empty range
    /// copies nothing but still returns _Dest as the new end.
    /// </summary>
    internal static unsafe short* ShortCopyRange(short* _First, short* _Last, short* _Dest, std.cr* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
    {
        uint count = (uint)(_Last - _First);
        int byteCount = (int)count * 2;
        short* end = (short*)(byteCount + (int)_Dest);
        if (count > 0U)
        {
            memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
        }
        return end;
    }

    internal static unsafe short* ShortIteratorCheckedBaseTagged(std.aq* _It, std._Different_checked_iterator_base_type_tag __unnamed001)
    {
        return (short*)*(int*)((IntPtr)_It + 4);
    }

    internal static unsafe short* ShortIteratorBase(std.aq* self)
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
        return *(int*)self == *(int*)_Other;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorBaseAuxHasContainer(std._Iterator_base_aux* self)
    {
        int hasContainer;
        if (*(int*)self == 0)
        {
            hasContainer = 0;
        }
        else
        {
            hasContainer = 1;
        }
        return hasContainer != 0;
    }

    internal static unsafe int IPPortGetPort(IPPort* self)
    {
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

    /// <summary>
    /// Waits with no timeout (uint.MaxValue means INFINITE), so the caller blocks until the event
    /// at +4 is signalled.
    /// </summary>
    internal static unsafe void CondVarWait(CondVarWin32* self)
    {
        WaitForSingleObject((void*)*(int*)((IntPtr)self + 4), uint.MaxValue);
    }

    internal static unsafe void CondVarSignal(CondVarWin32* self)
    {
        SetEvent((void*)*(int*)((IntPtr)self + 4));
    }

    internal static unsafe void SyncedSectionEnter(SyncedSectionWin32* self)
    {
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)((IntPtr)self + 4));
    }

    internal static unsafe void SyncedSectionLeave(SyncedSectionWin32* self)
    {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((IntPtr)self + 4));
    }

    /// <summary>
    /// The native thread holds its managed object through a GCHandle at +4, which keeps the managed
    /// object reachable while this native side still exists.
    /// </summary>
    internal static unsafe void SimpleThreadRun(SimpleThreadWinDotNet* self)
    {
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

    /// <summary>
    /// Creates the shared instance lazily on the first call and reuses it afterwards. There is no
    /// lock, so concurrent first calls could each create one.
    /// </summary>
    internal static unsafe IndepConcurrency* GetConcurrency()
    {
        if (agw == null)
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
                    delete((void*)memory);
                }
            }
            agw = indepConcurrency;
        }
        return agw;
    }

    internal static unsafe IndepSimpleThread* CreateSimpleThread(IndepConcurrency* self, IndepSimpleRunner* indepSimpleRunner)
    {
        SimpleThreadWinDotNet* memory = (SimpleThreadWinDotNet*)@new(8U);
        bool constructed = false;
        SimpleThreadWinDotNet* thread;
        try
        {
            if (memory != null)
            {
                thread = att(memory, indepSimpleRunner);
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
                delete((void*)memory);
            }
        }
        return (IndepSimpleThread*)thread;
    }

    internal static unsafe IndepConcurrency* IndepConcurrencyCtor(IndepConcurrency* self)
    {
        return self;
    }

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

    internal static unsafe void TcpSessionConnect(TCPSessionWinDotNet* self, std.az* ip, ushort port)
    {
        cmb(ip);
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
    /// Runs the destructor body, then frees the memory only when bit 0 of flags is set. This lets
    /// the same routine serve for both in-place and heap destruction.
    /// </summary>
    internal static unsafe void* GpDeletingDtor(std.gp* self, uint flags)
    {
        bbe(self);
        if ((flags & 1U) != 0U)
        {
            delete((void*)self);
        }
        return self;
    }

    internal static unsafe UDPSender* CreateUdpSender()
    {
        UDPSenderWinDotNet* memory = (UDPSenderWinDotNet*)@new(8U);
        bool constructed = false;
        UDPSenderWinDotNet* sender;
        try
        {
            if (memory != null)
            {
                sender = ave(memory);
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
                delete((void*)memory);
            }
        }
        return (UDPSender*)sender;
    }

    internal static unsafe void ControlMsgSetVolume(ControlMsg* self, float volume)
    {
        *(float*)((IntPtr)self + 104) = volume;
    }

    /// <summary>
    /// Target and current both start at full volume (1.0), so the first steps cause no ramp. The
    /// factor 0.1 sets how fast the volume follows the target.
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

    /// <summary>
    /// Moves the current volume (+4) a fixed fraction (+8) of the way toward the target (+0) on
    /// each call. Starting at 1.0 with a target of 0.0 and a factor of 0.1, the steps give 0.9,
    /// 0.81, 0.729 and so on. The value approaches the target but never quite reaches it.
    /// </summary>
    internal static unsafe void VolumeInterpolatorStep(VolumeInterpolator* self)
    {
        *(float*)((IntPtr)self + 4) = (float)(((double)*(float*)self - (double)*(float*)((IntPtr)self + 4)) * *(float*)((IntPtr)self + 8) + *(float*)((IntPtr)self + 4));
    }

    /// <summary>
    /// Pushes bytesToAdd bytes from the staging array at +4008 onto the ring at +240600 and raises
    /// the total at +240624 by the same amount. A zero or negative count pushes nothing.
    /// </summary>
    internal static unsafe void StreamBufferAddBytes(StreamBuffer* self, int bytesToAdd)
    {
        int index = 0;
        if (0 < bytesToAdd)
        {
            boost.ir* ring = (boost.ir*)((IntPtr)self + 240600);
            byte* source = (byte*)((IntPtr)self + 4008);
            do
            {
                bda(ring, source[index]);
                *(int*)((IntPtr)self + 240624) = *(int*)((IntPtr)self + 240624) + 1;
                index++;
            }
            while (index < bytesToAdd);
        }
    }

    internal static unsafe void OnAddressesChanged(CyraVikDelegateImp* self, std.hv* currentAddresses)
    {
        bcc(currentAddresses);
    }

    internal static unsafe void CyraVikDelegateImpDtor(CyraVikDelegateImp* self)
    {
    }

    internal static unsafe void OnServiceUpdated(CyraVikDelegateImp* self)
    {
    }

    internal static unsafe void OnRunningChanged(CyraVikDelegateImp* self, [MarshalAs(UnmanagedType.U1)] bool isRunning)
    {
    }

    /// <summary>
    /// The download panel appears only when the check reports the version is not the latest. The
    /// panel is reached through the GCHandle at +4.
    /// </summary>
    internal static unsafe void OnVersionChecked(CyraVikDelegateImp* self, [MarshalAs(UnmanagedType.U1)] bool isLatestVersion)
    {
        if (!isLatestVersion)
        {
            GCHandle gchandle = (GCHandle)new IntPtr(*(int*)((IntPtr)self + 4));
            Util.showDownloadPanel((Panel)gchandle.Target);
        }
    }

    internal static unsafe AudioIn* CreateAudioIn(SharedBuffers* sharedBuffers)
    {
        CoreAudioWin* memory = (CoreAudioWin*)@new(48U);
        bool constructed = false;
        CoreAudioWin* audio;
        try
        {
            if (memory != null)
            {
                audio = aqg(memory, sharedBuffers);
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
                delete((void*)memory);
            }
        }
        return (AudioIn*)audio;
    }

    internal static unsafe void CheckVersionDtor(CheckVersion* self)
    {
    }

    /// <summary>
    /// The order of these steps matters. ServiceAddresses needs the delegate at +0 and the UDP
    /// sender at +4, and the audio input needs the SharedBuffers at +8. Each of these must
    /// therefore be stored before the object that uses it is built.
    /// </summary>
    internal static unsafe CPPWrapper* CPPWrapperCtor(CPPWrapper* self)
    {
        *(int*)self = (int)aym();
        UDPSenderWinDotNet* senderMemory = (UDPSenderWinDotNet*)@new(8U);
        bool constructed = false;
        UDPSenderWinDotNet* sender;
        try
        {
            if (senderMemory != null)
            {
                sender = ave(senderMemory);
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
                delete((void*)senderMemory);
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
                // Creates 448 buffers, each sized by ahj truncated to 16 bits.
                buffers = aui(buffersMemory, unchecked((ushort)ahj), 448, true);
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
                delete((void*)buffersMemory);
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
                addresses = awx(addressesMemory, (CyraVikDelegate*)*(int*)self, self, (UDPSender*)*(int*)((IntPtr)self + 4));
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
                delete((void*)addressesMemory);
            }
        }
        *(int*)((IntPtr)self + 12) = (int)addresses;
        SharedBuffers* sharedBuffers = (SharedBuffers*)*(int*)((IntPtr)self + 8);
        CoreAudioWin* audioMemory = (CoreAudioWin*)@new(48U);
        constructed = false;
        CoreAudioWin* audio;
        try
        {
            if (audioMemory != null)
            {
                audio = aqg(audioMemory, sharedBuffers);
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
                delete((void*)audioMemory);
            }
        }
        *(int*)((IntPtr)self + 16) = (int)audio;
        *(int*)((IntPtr)self + 20) = 0;
        *(int*)((IntPtr)self + 24) = 0;
        return self;
    }

    internal static unsafe void* ServiceAddressesDeletingDtor(ServiceAddresses* self, uint flags)
    {
        awy(self);
        if ((flags & 1U) != 0U)
        {
            delete((void*)self);
        }
        return self;
    }

    internal static unsafe void* SharedBuffersDeletingDtor(SharedBuffers* self, uint flags)
    {
        auj(self);
        if ((flags & 1U) != 0U)
        {
            delete((void*)self);
        }
        return self;
    }

    internal static unsafe void SetEncoderQuality(CPPWrapper* self, lameEncoderQuality quality)
    {
        azb(self);
        azc(self, quality);
    }

    /// <summary>
    /// Only two quality levels are reachable here: zero or a negative index selects the worst
    /// quality, and any positive index selects the best.
    /// </summary>
    internal static unsafe void SetEncoderQuality(CPPWrapper* self, int qualityIndex)
    {
        azb(self);
        lameEncoderQuality lameEncoderQuality = lameEncoderQuality.LAME_QUAL_WORST;
        if (qualityIndex > 0)
        {
            lameEncoderQuality = lameEncoderQuality.LAME_QUAL_BEST;
        }
        azc(self, lameEncoderQuality);
    }

    /// <summary>
    /// The service addresses start first, and then the wrapper's own start step runs.
    /// </summary>
    internal static unsafe void StartService(CPPWrapper* self)
    {
        axb((ServiceAddresses*)*(int*)((IntPtr)self + 12));
        azj(self);
    }

    internal static unsafe void StopService(CPPWrapper* self)
    {
        axc((ServiceAddresses*)*(int*)((IntPtr)self + 12));
    }

    internal static unsafe CyraVikDelegate* GetDelegate(CPPWrapper* self)
    {
        return (CyraVikDelegate*)*(int*)self;
    }

    internal static unsafe boost.exception_detail.ca* ErrorInfoHolderCtor(boost.exception_detail.ca* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe boost.exception_detail.error_info_container* ErrorInfoHolderGet(boost.exception_detail.ca* self)
    {
        return (boost.exception_detail.error_info_container*)*(int*)self;
    }

    /// <summary>
    /// Allocates an empty GCHandle up front, so that assigning a target later never needs a new
    /// allocation. The destructor frees it and zeroes the slot, which must happen exactly once.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe cb* ThreadHandleCtor(cb* self)
    {
        *(int*)self = (int)((IntPtr)GCHandle.Alloc(null)).ToPointer();
        return self;
    }

    [DebuggerStepThrough]
    internal static unsafe void ThreadHandleDtor(cb* self)
    {
        ((GCHandle)new IntPtr(*(int*)self)).Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Swaps the target inside the existing handle instead of allocating a new one.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe cb* ThreadHandleAssign(cb* self, SimpleThreadWinDotNetManaged t)
    {
        GCHandle gchandle = (GCHandle)new IntPtr(*(int*)self);
        gchandle.Target = t;
        return self;
    }

    /// <summary>
    /// Each element is 24 bytes, so the size is the byte span divided by 24. A position at or past
    /// the size triggers the invalid-parameter handler.
    /// </summary>
    internal static unsafe std.cd* ShortVectorListAt(std.cc* self, uint _Pos)
    {
        if (_Pos >= (uint)((*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12)) / 24))
        {
            _invalid_parameter_noinfo();
        }
        return (std.cd*)((int)(_Pos * 24U) + *(int*)((IntPtr)self + 12));
    }

    internal static unsafe short* ShortVectorAt(std.cd* self, uint _Pos)
    {
        if (_Pos >= (uint)(*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12) >> 1))
        {
            _invalid_parameter_noinfo();
        }
        return (short*)((int)(_Pos * 2U) + *(int*)((IntPtr)self + 12));
    }

    internal static unsafe std.cf* BufferPtrVectorBegin(std.ce* self, std.cf* result)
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

    internal static unsafe uint BufferPtrVectorSize(std.ce* self)
    {
        return (uint)(*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12) >> 2);
    }

    internal static unsafe SharedBuffer** BufferPtrVectorAt(std.ce* self, uint _Pos)
    {
        if (_Pos >= (uint)(*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12) >> 2))
        {
            _invalid_parameter_noinfo();
        }
        return (SharedBuffer**)((int)(_Pos * 4U) + *(int*)((IntPtr)self + 12));
    }

    internal static unsafe std.cg* BufferPtrAllocatorCtor(std.cg* self)
    {
        return self;
    }

    /// <summary>
    /// Same index mapping as the byte ring, but the slots are 4-byte SharedBuffer pointers, so the
    /// distances in bytes are shifted right by 2 to count slots.
    /// </summary>
    internal static unsafe SharedBuffer** BufferRingAt(boost.cj* self, uint index)
    {
        SharedBuffer** first = (SharedBuffer**)*(int*)((IntPtr)self + 8);
        int end = *(int*)((IntPtr)self + 4);
        uint offset;
        if ((int)index < (end - (int)first >> 2))
        {
            offset = index;
        }
        else
        {
            // Subtracting the capacity in slots wraps the index back to the start of storage. For
            // example, with capacity 4, the front at slot 3 and index 2, the result is slot 1.
            offset = index - (uint)(end - *(int*)self >> 2);
        }
        return (SharedBuffer**)((int)(offset * 4U) + (int)first);
    }

    /// <summary>
    /// Storage is allocated at full capacity and holds no elements yet. The front at +8 and the
    /// back at +12 both start at the beginning of storage, and the count at +16 starts at zero.
    /// </summary>
    internal static unsafe boost.cj* BufferRingCtor(boost.cj* self, uint buffer_capacity, std.cg* alloc)
    {
        *(int*)((IntPtr)self + 16) = 0;
        SharedBuffer** buffer = bkc(self, buffer_capacity);
        *(int*)self = (int)buffer;
        *(int*)((IntPtr)self + 4) = (int)buffer_capacity * 4 + (int)buffer;
        *(int*)((IntPtr)self + 12) = (int)buffer;
        *(int*)((IntPtr)self + 8) = (int)buffer;
        return self;
    }

    internal static unsafe void BufferRingDtor(boost.cj* self)
    {
        bet(self);
    }

    /// <summary>
    /// Advances the front by one slot and wraps it back to the start of storage when it reaches the
    /// end. It does not check for an empty ring, so the caller must make sure the count at +16 is
    /// above zero, or the count goes negative.
    /// </summary>
    internal static unsafe void BufferRingPopFront(boost.cj* self)
    {
        *(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 4;
        if (*(int*)((IntPtr)self + 8) == *(int*)((IntPtr)self + 4))
        {
            *(int*)((IntPtr)self + 8) = *(int*)self;
        }
        *(int*)((IntPtr)self + 16) = *(int*)((IntPtr)self + 16) + -1;
    }

    internal static unsafe std.gk.gm* MapEnd(std.gk* self, std.gk.gm* result)
    {
        *(int*)((IntPtr)result + 4) = *(int*)((IntPtr)self + 20);
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe std.gk.gm* MapIteratorCtor(std.gk.gm* self)
    {
        *(int*)self = 0;
        *(int*)((IntPtr)self + 4) = 0;
        return self;
    }

    /// <summary>
    /// Only iterators from the same non-null container can be compared. Anything else goes to the
    /// invalid-parameter handler before the node pointers at +4 are compared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MapIteratorNotEqual(std.gk.gl* self, std.gk.gl* _Right)
    {
        uint container = (uint)*(int*)self;
        int hasContainer;
        if (container == 0U)
        {
            hasContainer = 0;
        }
        else
        {
            hasContainer = 1;
        }
        if (hasContainer == 0 || container != (uint)*(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((IntPtr)self + 4) != *(int*)((IntPtr)_Right + 4);
    }

    [DebuggerStepThrough]
    internal static unsafe hx* TcpClientHandleCtor(hx* self)
    {
        *(int*)self = (int)((IntPtr)GCHandle.Alloc(null)).ToPointer();
        return self;
    }

    [DebuggerStepThrough]
    internal static unsafe void TcpClientHandleDtor(hx* self)
    {
        ((GCHandle)new IntPtr(*(int*)self)).Free();
        *(int*)self = 0;
    }

    [DebuggerStepThrough]
    internal static unsafe hx* TcpClientHandleAssign(hx* self, TcpClient t)
    {
        GCHandle gchandle = (GCHandle)new IntPtr(*(int*)self);
        gchandle.Target = t;
        return self;
    }

    [DebuggerStepThrough]
    internal static unsafe hy* UdpClientHandleCtor(hy* self)
    {
        *(int*)self = (int)((IntPtr)GCHandle.Alloc(null)).ToPointer();
        return self;
    }

    [DebuggerStepThrough]
    internal static unsafe void UdpClientHandleDtor(hy* self)
    {
        ((GCHandle)new IntPtr(*(int*)self)).Free();
        *(int*)self = 0;
    }

    [DebuggerStepThrough]
    internal static unsafe hy* UdpClientHandleAssign(hy* self, UdpClient t)
    {
        GCHandle gchandle = (GCHandle)new IntPtr(*(int*)self);
        gchandle.Target = t;
        return self;
    }

    internal static unsafe UdpClient UdpClientHandleGet(hy* self)
    {
        return (UdpClient)((GCHandle)new IntPtr(*(int*)self)).Target;
    }

    internal static unsafe std.ii* StringVectorBegin(std.hs* self, std.ii* result)
    {
        std.az* ptr = (std.az*)*(int*)((IntPtr)self + 12);
        *(int*)result = 0;
        if ((uint)ptr > (uint)*(int*)((IntPtr)self + 16))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)self;
        *(int*)((IntPtr)result + 4) = (int)ptr;
        return result;
    }

    internal static unsafe std.ii* StringVectorEnd(std.hs* self, std.ii* result)
    {
        std.az* ptr = (std.az*)*(int*)((IntPtr)self + 16);
        *(int*)result = 0;
        if ((uint)*(int*)((IntPtr)self + 12) > (uint)ptr)
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)self;
        *(int*)((IntPtr)result + 4) = (int)ptr;
        return result;
    }

    internal static unsafe uint StringVectorSize(std.hs* self)
    {
        // Each string element takes 28 bytes in this vector, so the byte span is divided by 28.
        return (uint)((*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12)) / 28);
    }

    internal static unsafe std.hd.hf* SetEnd(std.hd* self, std.hd.hf* result)
    {
        *(int*)((IntPtr)result + 4) = *(int*)((IntPtr)self + 20);
        *(int*)result = *(int*)self;
        return result;
    }

    internal static unsafe uint SetSize(std.hd* self)
    {
        return (uint)(*(int*)((IntPtr)self + 24));
    }

    internal static unsafe std.hd.hf* SetIteratorCtor(std.hd.hf* self)
    {
        *(int*)self = 0;
        *(int*)((IntPtr)self + 4) = 0;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetIteratorNotEqual(std.hd.he* self, std.hd.he* _Right)
    {
        uint container = (uint)*(int*)self;
        int hasContainer;
        if (container == 0U)
        {
            hasContainer = 0;
        }
        else
        {
            hasContainer = 1;
        }
        if (hasContainer == 0 || container != (uint)*(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((IntPtr)self + 4) != *(int*)((IntPtr)_Right + 4);
    }

    internal static unsafe uint AddressMapSize(std.hm* self)
    {
        return (uint)(*(int*)((IntPtr)self + 24));
    }

    internal static unsafe uint ByteVectorSize(std.ij* self)
    {
        return (uint)(*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12));
    }

    /// <summary>
    /// The element size is one byte, so the byte span is both the size and the limit for the
    /// position check.
    /// </summary>
    internal static unsafe byte* ByteVectorAt(std.ij* self, uint _Pos)
    {
        if (_Pos >= (uint)(*(int*)((IntPtr)self + 16) - *(int*)((IntPtr)self + 12)))
        {
            _invalid_parameter_noinfo();
        }
        return (byte*)(*(int*)((IntPtr)self + 12) + (int)_Pos);
    }

    internal static unsafe std.ik* ByteAllocatorCtor(std.ik* self)
    {
        return self;
    }

    internal static unsafe uint QueueSize(std.hg* self)
    {
        return (uint)(*(int*)((IntPtr)self + 28));
    }

    internal static unsafe std.iq* UShortPairCtor(std.iq* self, ushort* _Val1, ushort* _Val2)
    {
        *(ushort*)self = *_Val1;
        *(ushort*)((IntPtr)self + 2) = *_Val2;
        return self;
    }

    /// <summary>
    /// Maps a logical index (0 = front) to a byte address; the offset at +8 is the front, +4 the
    /// end of storage and +0 its start. With capacity 8 and the front at offset 6, index 1 maps to
    /// offset 7 and index 3 wraps past the end to offset 1.
    /// </summary>
    internal static unsafe byte* ByteRingAt(boost.ir* self, uint index)
    {
        byte* first = (byte*)*(int*)((IntPtr)self + 8);
        int end = *(int*)((IntPtr)self + 4);
        uint offset;
        if ((int)index < end - (int)first)
        {
            offset = index;
        }
        else
        {
            // Wraps past the end of storage: adding (start - end), which is minus the capacity,
            // brings the address back to the start of the block.
            offset = (uint)(*(int*)self - end) + index;
        }
        return (byte*)((int)offset + (int)first);
    }

    /// <summary>
    /// Capacity is counted in bytes, so the end of storage is buffer + capacity with no scaling.
    /// </summary>
    internal static unsafe boost.ir* ByteRingCtor(boost.ir* self, uint buffer_capacity, std.ik* alloc)
    {
        *(int*)((IntPtr)self + 16) = 0;
        byte* buffer = bnh(self, buffer_capacity);
        *(int*)self = (int)buffer;
        *(int*)((IntPtr)self + 4) = (int)buffer + (int)buffer_capacity;
        *(int*)((IntPtr)self + 12) = (int)buffer;
        *(int*)((IntPtr)self + 8) = (int)buffer;
        return self;
    }

    /// <summary>
    /// Before freeing the storage, this moves the front to the slot just past the last element.
    /// Each byte is a trivial type, so nothing is destroyed element by element; only the block is
    /// released.
    /// </summary>
    internal static unsafe void ByteRingDtor(boost.ir* self)
    {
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
        if (buffer != null)
        {
            delete((void*)buffer);
        }
    }

    /// <summary>
    /// The byte ring's pop works like the pointer ring's, but the step is one byte. The caller must
    /// make sure the ring is not empty.
    /// </summary>
    internal static unsafe void ByteRingPopFront(boost.ir* self)
    {
        *(int*)((IntPtr)self + 8) = *(int*)((IntPtr)self + 8) + 1;
        if (*(int*)((IntPtr)self + 8) == *(int*)((IntPtr)self + 4))
        {
            *(int*)((IntPtr)self + 8) = *(int*)self;
        }
        *(int*)((IntPtr)self + 16) = *(int*)((IntPtr)self + 16) + -1;
    }

    [DebuggerStepThrough]
    internal static unsafe it* ManagedHandleCtor(it* self)
    {
        *(int*)self = (int)((IntPtr)GCHandle.Alloc(null)).ToPointer();
        return self;
    }
}
