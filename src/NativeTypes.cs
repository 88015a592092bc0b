using System.Runtime.InteropServices;

// The program's own native types, sized as the offsets of Module1 use them (32-bit MSVC layout).
// An interface type is never called through: its one implementation is cast to and called.

// +0 delegate, +4 UDP sender, +8 SharedBuffers, +12 ServiceAddresses, +16 audio input,
// +20 StreamBuffer, +24 encoder thread.
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct CPPWrapper { }
// The delegate interface that GetDelegate returns; ServiceDelegateImp implements it.
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ServiceDelegate { }
// +4 GCHandle of the download panel.
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ServiceDelegateImp { }
// Implemented by UDPSenderWinDotNet: +4 UdpClientHandle holding its UdpClient.
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct UDPSender { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct UDPSenderWinDotNet { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TCPSessionWinDotNet { }
// A vector<short> of SamplesPerBuffer samples and its id at +24.
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct SharedBuffer { }
// +4 vector<SharedBuffer*>, +28 ring of filled buffers, +48 CondVarWin32, +56 SyncedSectionWin32,
// +84 whether taking a buffer waits, +88 the next buffer to fill.
[StructLayout(LayoutKind.Sequential, Size = 96)] internal struct SharedBuffers { }
// Implements UDPReceiverCallback. +4 delegate, +8 CPPWrapper, +12 UDP sender, +16 ReceiverHandle
// holding the receiver, +20 map of IPPorts (head node +40, size +44), +48 SyncedSectionWin32.
[StructLayout(LayoutKind.Sequential, Size = 76)] internal struct ServiceAddresses { }
// Implements AudioIn. +4 SharedBuffers, +8 capture runner, +12 capture thread, +16 GCHandle of the
// capture device, +24 start time in ticks, +32 frames captured, +40 started flag.
[StructLayout(LayoutKind.Sequential, Size = 48)] internal struct CoreAudioWin { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct AudioIn { }
// +0 std::string ip, +28 port, +32 ticks when last seen, +60 enabled.
[StructLayout(LayoutKind.Sequential, Size = 64)] internal struct IPPort { }
// +0 the device's audio port, +104 volume.
[StructLayout(LayoutKind.Sequential, Size = 108)] internal struct ControlMsg { }
// +0 target, +4 current, +8 factor.
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct VolumeInterpolator { }
// +0 LAME encoder (8-byte slot), +8 VolumeInterpolator, +20 SyncedSectionWin32, +4008 staging
// bytes, +240600 byte ring, +240624 total bytes.
[StructLayout(LayoutKind.Sequential, Size = 240628)] internal struct StreamBuffer { }
// +4 event handle.
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CondVarWin32 { }
// +4 critical section.
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct SyncedSectionWin32 { }
// Implements IndepSimpleThread: +4 ThreadHandle holding its SimpleThreadWinDotNetManaged.
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SimpleThreadWinDotNet { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct IndepConcurrency { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IndepSimpleThread { }
// +0 GCHandle of the work delegate.
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IndepSimpleRunner { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct UDPReceiverCallback { }
// +4 delegate.
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CheckVersion { }
// GCHandle holders: a SimpleThreadWinDotNetManaged, a TcpClient, a UdpClient, a receiver.
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ThreadHandle { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TcpClientHandle { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct UdpClientHandle { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ReceiverHandle { }

// The value handed to lame_set_quality.
internal enum lameEncoderQuality
{
    LAME_QUAL_BEST = 0,
    LAME_QUAL_WORST = 9
}

namespace Encoder
{
    internal class Progress
    {
        internal enum State { }
    }
}

// Windows and LAME types.
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct _RTL_CRITICAL_SECTION { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct _SECURITY_ATTRIBUTES { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _GUID { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct _MMCKINFO { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HWND__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HMMIO__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IUnknown { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _EXCEPTION_POINTERS { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _s__ThrowInfo { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct lame_global_struct { }
