/*
 * Gathers the process-wide state and the native entry points that the rest of Module1 relies on.
 * The static fields hold frame and thread counters, four Encoder.Progress.State values, the
 * window's controls, and four key strings copied into unmanaged memory. The extern declarations
 * reach the C runtime and its C++ library, kernel32, ole32, user32, winmm, avrt and the LAME MP3
 * encoder. The LAME calls follow that library's order: lame_init, then setters such as
 * lame_set_quality, then lame_init_params, then lame_encode_buffer for each block, then
 * lame_encode_flush_nogap, and finally lame_close. The other imports cover timers, thread
 * scheduling, RIFF chunk writing, window handling and C++ string, stream and exception helpers.
 */
using Microsoft.VisualC;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

#nullable disable
internal partial class Module1
{
  /// <summary>
  /// FixedAddressValueType gives each marked static one address that does not move for the life of
  /// the process, so a native pointer taken to it stays valid while the garbage collector compacts
  /// memory.
  /// </summary>
  [FixedAddressValueType]
  internal static int FrameCounter;
  [FixedAddressValueType]
  internal static Encoder.Progress.State InputState;
  [FixedAddressValueType]
  internal static bool IsInitialized;
  [FixedAddressValueType]
  internal static Encoder.Progress.State OutputState;
  [FixedAddressValueType]
  internal static int BufferLength;
  [FixedAddressValueType]
  internal static Encoder.Progress.State EncodeState;
  [FixedAddressValueType]
  internal static Encoder.Progress.State FlushState;
  [FixedAddressValueType]
  internal static uint __exit_list_size_app_domain;
  /// <summary>
  /// Each field here points into an array of unmanaged parameterless function pointers; the begin
  /// and end pair marks a range of that array. Native code must write them, since managed code
  /// cannot call through delegate*&lt;void&gt; without the array being valid.
  /// </summary>
  [FixedAddressValueType]
  internal static unsafe delegate*<void>* __onexitbegin_app_domain;
  [FixedAddressValueType]
  internal static unsafe delegate*<void>* __onexitend_app_domain;
  /// <summary>
  /// A raw native handle kept as void*. Nothing here releases it, so whichever code fills it owns
  /// its lifetime.
  /// </summary>
  [FixedAddressValueType]
  internal static unsafe void* InstanceHandle;
  [FixedAddressValueType]
  internal static int ThreadCount;
  /// <summary>
  /// Unlike the fields above, this pointer carries no FixedAddressValueType, so native code should
  /// copy its value rather than hold the address of the field itself.
  /// </summary>
  internal static unsafe IndepConcurrency* Concurrency;
  /// <summary>
  /// Samples in one SharedBuffer: 1152 frames, the left channel's half first, then the right's.
  /// </summary>
  internal static int SamplesPerBuffer = 2304;
  /// <summary>
  /// StringToHGlobalUni copies each literal into the unmanaged heap once, at type initialisation,
  /// as null-terminated UTF-16. The pointer stays valid until Marshal.FreeHGlobal is called on it.
  /// Because it is readonly it can be passed wherever a char* key is expected.
  /// </summary>
  internal static readonly unsafe char* GLOBAL_IP_KEY = (char*)Marshal.StringToHGlobalUni("ip");
  internal static readonly unsafe char* PANEL_STATE_KEY = (char*)Marshal.StringToHGlobalUni("panel");
  internal static readonly unsafe char* BTN_STATE_KEY = (char*)Marshal.StringToHGlobalUni("button");
  internal static readonly unsafe char* QUALITY_KEY = (char*)Marshal.StringToHGlobalUni("quality");
  /// <summary>
  /// The window's controls that CreateServiceDelegate and ShowAddresses hand on; the window sets
  /// them before CPPWrapperCtor.
  /// </summary>
  internal static Panel downloadPanel;
  internal static ListBox gridView;
  internal static Label labelNoDevice;
  internal static PictureBox pictureBoxStreaming;
  internal static PictureBox pictureBoxNotStreaming;

  /// <summary>
  /// With ThisCall, the first pointer argument is the native object the member works on, passed as
  /// the implicit this. SetLastError makes the marshaller save the thread's last error after the
  /// call, readable through Marshal.GetLastWin32Error. SuppressUnmanagedCodeSecurity skips the
  /// permission stack walk on every call.
  /// </summary>
  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxString* AssignFromCString(std.CxxString* target, sbyte* text);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxString* AssignString(std.CxxString* target, std.CxxString* source);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void DisposeString(std.CxxString* target);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe sbyte* GetCString(std.CxxString* source);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxRange* CopyRange(std.CxxRange* target, std.CxxRange* source);

  /// <summary>
  /// These C++ exception helpers work together. __CxxQueryExceptionSize reports how large a storage
  /// block must be. __CxxRegisterExceptionObject records the caught exception into that storage.
  /// __CxxDetectRethrow reports whether the handler rethrew, and that flag goes to
  /// __CxxUnregisterExceptionObject so the object is released only when it is not still in flight.
  /// </summary>
  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int __CxxQueryExceptionSize();

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int __CxxDetectRethrow(void* exceptionPointers);

  /// <summary>
  /// With waitAll nonzero it returns only when every handle is signalled, and with zero it returns
  /// when any handle is. In the second case the result minus WAIT_OBJECT_0 (0) is the index, so 2
  /// means handles[2]. WAIT_TIMEOUT is 0x102 and WAIT_FAILED is 0xFFFFFFFF. count may not exceed
  /// 64.
  /// </summary>
  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe uint WaitForMultipleObjects(uint count, void** handles, int waitAll, uint milliseconds);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);

  /// <summary>
  /// Returns nonzero on success and writes the code through exitCode. While the thread still runs,
  /// the code is STILL_ACTIVE (259), so a thread that really returns 259 cannot be told apart this
  /// way.
  /// </summary>
  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int GetExitCodeThread(void* thread, uint* exitCode);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void __CxxUnregisterExceptionObject(void* storage, int rethrow);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern uint GetLastError();

  /// <summary>
  /// The standard handle ids are negative numbers passed as uint. For example, STD_OUTPUT_HANDLE is
  /// -11, which becomes 0xFFFFFFF5 here. The result is null or INVALID_HANDLE_VALUE when no such
  /// handle exists.
  /// </summary>
  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* GetStdHandle(uint stdHandle);

  /// <summary>
  /// priority is a relative level such as 2 (highest) or 15 (time-critical), not an absolute
  /// scheduler priority. A zero return means failure, with details in the saved last error.
  /// </summary>
  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int SetThreadPriority(void* thread, int priority);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int __CxxExceptionFilter(void* exceptionPointers, void* type, int adjectives, void* buildObject);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void ReleaseBlock(void* block);

  /// <summary>
  /// reserved must be null. S_FALSE (1) means COM was already set up on this thread. It still
  /// counts as success and still needs a matching CoUninitialize on the same thread.
  /// </summary>
  [DllImport("ole32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int CoInitialize(void* reserved);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);

  /// <summary>
  /// Must run on the thread that initialised COM, once for each successful CoInitialize. COM
  /// objects created on that thread must be released first.
  /// </summary>
  [DllImport("ole32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void CoUninitialize();

  /// <summary>
  /// Works only after CoInitialize on the calling thread. On success it writes an interface pointer
  /// with one reference into *instance, and the caller must release that reference. outer is null
  /// unless the object is being aggregated.
  /// </summary>
  [DllImport("ole32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int CoCreateInstance(_GUID* classId, IUnknown* outer, uint context, _GUID* interfaceId, void** instance);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.exception* AssignException(std.exception* target, std.exception* source);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.exception* ConstructExceptionFromMessage(std.exception* target, sbyte** message);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.exception* ConstructException(std.exception* target);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void DestroyException(std.exception* target);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe uint MeasureCString(sbyte* text);

  /// <summary>
  /// UnmanagedType.U1 reads the native one-byte bool. The default four-byte BOOL marshalling would
  /// also pick up three undefined register bytes and could report true for a false result. The same
  /// holds for the other U1 returns below.
  /// </summary>
  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern unsafe bool IteratorEquals(int* left, int* right);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern unsafe bool IsStreamGood(std.ios_base* stream);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int GetStreamState(std.ios_base* stream);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int GetStreamExceptions(std.ios_base* stream);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int SetStreamExceptions(std.ios_base* stream, int mask);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void DisposeHashtable(std.CxxHashtable* table);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxString* ConstructString(std.CxxString* target);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxString* ConcatenateString(std.CxxString* target, std.CxxString* source);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe sbyte* GetStringData(std.CxxString* source, uint offset);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe uint GetStringLength(std.CxxString* source);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern unsafe bool IsStringEmpty(std.CxxString* source);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe uint FindString(std.CxxString* source, std.CxxString* pattern, uint offset);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxString* SubstringString(std.CxxString* source, std.CxxString* result, uint offset, uint count);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int CompareStrings(std.CxxString* left, std.CxxString* right);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void FillStreamBuffer(std.CxxStreamBuf* buffer, int state, [MarshalAs(UnmanagedType.U1)] bool reraise);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxOStream* GetStreamBuffer(std.CxxStreamBuf* buffer);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxIterator* AdvanceIterator(std.CxxIterator* iterator, int offset);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxIterator* AdvanceIteratorUnsigned(std.CxxIterator* iterator, uint offset);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxIterator* IncrementIterator(std.CxxIterator* iterator);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxHashtable* ResizeHashtable(std.CxxHashtable* table, int buckets, int flags);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxString* HashtableLookup(std.CxxHashtable* table, std.CxxString* key);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxVector* GetVectorBegin(std.CxxVector* vector);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void AssignVectorData(std.CxxVector* vector, sbyte* data, uint count);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe sbyte* GetVectorItem(std.CxxVector* vector, uint index);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int PutStreamChar(std.CxxOStream* stream, sbyte value);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void FlushStream(std.CxxOStream* stream);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe sbyte PeekStreamChar(std.CxxStreamBuf* buffer);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void ClearStream(std.CxxOStream* stream);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxIterator* GetStreamIterator(std.CxxStreamBuf* buffer);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void DisposeIterator(std.CxxIterator* iterator);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe uint ComputeHash(std.CxxVector* vector);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int WriteStreamBuffer(std.CxxOStream* stream, sbyte* data, int count);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void SwapStrings(std.CxxString* left, std.CxxString* right);

  /// <summary>
  /// Runs the registered exit handlers and ends the process with the given code, so no managed code
  /// after this call runs. Compare _cexit, which cleans up without ending, and abort, which ends
  /// without cleanup.
  /// </summary>
  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void exit(int code);

  /// <summary>
  /// Frees the encoder state that lame_init returned. The pointer must not be used afterwards,
  /// including for a final flush, so flush first.
  /// </summary>
  [DllImport("mp3lame", CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int lame_close(lame_global_struct* flags);

  /// <summary>
  /// Checks and fixes the settings made since lame_init and builds the encoder tables. It returns a
  /// negative value on failure. It must run after every setter and before the first
  /// lame_encode_buffer, which otherwise returns -3.
  /// </summary>
  [DllImport("mp3lame", CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int lame_init_params(lame_global_struct* flags);

  /// <summary>
  /// Allocates a fresh encoder with default settings, or returns null if allocation fails. Each
  /// pointer it returns needs exactly one lame_close.
  /// </summary>
  [DllImport("mp3lame", CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe lame_global_struct* lame_init();

  /// <summary>
  /// Writes out the samples LAME still holds internally, but keeps the bit reservoir and stream
  /// state, so a following stream joins without a silent gap. It returns the number of bytes
  /// written into buffer, or a negative value when size is too small.
  /// </summary>
  [DllImport("mp3lame", CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int lame_encode_flush_nogap(lame_global_struct* flags, byte* buffer, int size);

  /// <summary>
  /// quality runs from 0, the slowest and best search, to 9, the fastest and worst. It only takes
  /// effect if set before lame_init_params.
  /// </summary>
  [DllImport("mp3lame", CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int lame_set_quality(lame_global_struct* flags, int quality);

  /// <summary>
  /// Reports how many MP3 frames the encoder has produced so far, so comparing it with FrameCounter
  /// shows how much output has been emitted.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int lame_get_frameNum(lame_global_struct* flags);

  /// <summary>
  /// samples is the count per channel, so a SharedBuffer goes in as SamplesPerBuffer / 2 = 1152,
  /// with left at the buffer start and right 1152 shorts later. The return is the number of bytes
  /// written and may be 0 while LAME buffers input. -1 means size is too small; the worst case for
  /// 1152 samples is 1.25 × 1152 + 7200 = 8640 bytes.
  /// </summary>
  [DllImport("mp3lame", CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int lame_encode_buffer(
    lame_global_struct* flags,
    short* left,
    short* right,
    int samples,
    byte* buffer,
    int size);

  /// <summary>
  /// Returns native memory of the requested size that the garbage collector neither tracks nor
  /// moves.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* AllocateMemory(uint size);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern bool HasPendingException();

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxIterator* AdvanceIteratorToString(std.CxxIterator* iterator, std.CxxString* text);

  /// <summary>
  /// A nonzero manualReset keeps the timer signalled until it is set again, while zero resets it as
  /// soon as one wait succeeds. With a null name the timer is private to this process. The result
  /// is null on failure.
  /// </summary>
  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* CreateWaitableTimerW(_SECURITY_ATTRIBUTES* attributes, int manualReset, char* name);

  /// <summary>
  /// Joins the calling thread to the named multimedia task class so the scheduler favours it for
  /// steady timing. *taskIndex must be 0 on the first call. A null result means failure, and the
  /// handle must be reverted on this same thread.
  /// </summary>
  [DllImport("avrt.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* AvSetMmThreadCharacteristicsW(char* task, uint* taskIndex);

  /// <summary>
  /// Moves back out of a chunk entered or created with mmioCreateChunk. If data was written, it
  /// patches the chunk's size field with the real length and pads an odd length by one byte.
  /// Without this step the header keeps its placeholder size.
  /// </summary>
  [DllImport("winmm.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe uint mmioAscend(HMMIO__* file, _MMCKINFO* chunk, uint flags);

  /// <summary>
  /// Writes a chunk header at the current file position, leaving the size to be fixed by
  /// mmioAscend. flags picks a plain chunk or a RIFF or LIST container, in which case chunk's
  /// fccType must already be set.
  /// </summary>
  [DllImport("winmm.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe uint mmioCreateChunk(HMMIO__* file, _MMCKINFO* chunk, uint flags);

  /// <summary>
  /// Stops a pending timer without changing its signalled state, so a thread already released by an
  /// earlier expiry is not undone.
  /// </summary>
  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int CancelWaitableTimer(void* timer);

  /// <summary>
  /// Returns the number of bytes written, or -1 on error. It writes at the current position, which
  /// must lie inside the chunk most recently created or descended into.
  /// </summary>
  [DllImport("winmm.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mmioWrite(HMMIO__* file, sbyte* data, int count);

  /// <summary>
  /// Undoes AvSetMmThreadCharacteristicsW. It must be called on the thread that received the
  /// handle, and returns zero on failure.
  /// </summary>
  [DllImport("avrt.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int AvRevertMmThreadCharacteristics(void* handle);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxWString* AssignWideString(std.CxxWString* target, char* text);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void DisposeWideString(std.CxxWString* target);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxWStringIterator* ReplaceWideRange(std.CxxWString* target, std.CxxWStringIterator* result, std.CxxPosition first, std.CxxPosition last);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxWStringIterator* EraseWideAt(std.CxxWString* target, std.CxxWStringIterator* result);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.CxxWStringIterator* InsertWideAt(std.CxxWString* target, std.CxxWStringIterator* result);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe uint AppendWideData(std.CxxWString* target, char* data, uint count);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe char* GetWideCString(std.CxxWString* source);

  /// <summary>
  /// Returns seconds since the Unix epoch and also stores that value through time when the pointer
  /// is not null.
  /// </summary>
  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe long _time64(long* time);

  /// <summary>
  /// Returns end minus start in seconds as a double. For example, start 1000 and end 1003 give 3.0,
  /// and the order reversed gives -3.0.
  /// </summary>
  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern double _difftime64(long end, long start);

  /// <summary>
  /// Posts the show command to the window's own thread and returns without waiting for it, so a
  /// window owned by a hung thread cannot block the caller.
  /// </summary>
  [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int ShowWindowAsync(HWND__* window, int command);

  /// <summary>
  /// Returns zero when the system refuses to change focus, in which case the window is not brought
  /// forward.
  /// </summary>
  [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int SetForegroundWindow(HWND__* window);

  /// <summary>
  /// The argument must be EOF or a value from 0 to 255. A negative sbyte character must pass
  /// through byte first, for example (byte)-61 = 195, or the result is undefined. The same applies
  /// to isdigit.
  /// </summary>
  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int iscntrl(int character);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int isdigit(int character);

  /// <summary>
  /// maxCount counts the terminating null, so a 256-char buffer holds at most 255 characters.
  /// Longer titles are cut off. The return value excludes the null and is 0 for an empty title or
  /// on failure.
  /// </summary>
  [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int GetWindowTextW(HWND__* window, char* text, int maxCount);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  [return: MarshalAs(UnmanagedType.U1)]
  public static extern unsafe bool StringsEqual(std.CxxString* left, std.CxxString* right);

  /// <summary>
  /// Returns the id of the thread that created the window and writes the owning process id through
  /// processId when it is not null. A zero return means the handle was not a window.
  /// </summary>
  [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe uint GetWindowThreadProcessId(HWND__* window, uint* processId);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* _getFiberPtrId();

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void _amsg_exit(int code);

  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void __security_init_cookie();

  /// <summary>
  /// Gives up the rest of the time slice and blocks for at least the given milliseconds. Sleep(0)
  /// only yields to ready threads of equal priority.
  /// </summary>
  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void Sleep(uint milliseconds);

  /// <summary>
  /// With no CharSet set, these string arguments are marshalled as ANSI, so characters outside the
  /// current code page do not survive the call.
  /// </summary>
  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void LogErrorWithException(string message, Exception exception);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void LogMessage(string message);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void ThrowUnknownError();

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void RethrowNested(Exception inner, Exception outer);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void RegisterHandler(EventHandler handler);

  /// <summary>
  /// Runs the C runtime's exit-time cleanup but leaves the process running, so the caller decides
  /// afterwards how to end it.
  /// </summary>
  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void _cexit();

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void terminate();

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.locale.facet* GetLocaleFacet(std.locale.facet* facet);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void SetLocaleCategory(int category);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void ResetLocaleCategory(int category);

  /// <summary>
  /// Ends the process at once without running exit handlers or flushing C streams.
  /// </summary>
  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void abort();

  /// <summary>
  /// Hides a pointer by combining it with a per-process secret. Only _decode_pointer turns the
  /// result back into the same pointer, so an encoded value must never be called or dereferenced
  /// directly.
  /// </summary>
  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* _encode_pointer(void* pointer);

  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* _decode_pointer(void* pointer);

  /// <summary>
  /// Returns what _encode_pointer gives for null. Encoded slots are compared against this value,
  /// not zero, to tell whether they are empty.
  /// </summary>
  [DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [MethodImpl(MethodImplOptions.Unmanaged)]
  [SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* _encoded_null();
}

