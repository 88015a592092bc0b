/*
 * Receives UDP datagrams on a port, optionally after joining a multicast group, and hands each one
 * to native code. run opens the socket and starts an asynchronous receive. Each completion copies
 * the bytes into a native buffer allocated in the constructor and passes that buffer and the
 * sender's address to the native callback. It then starts the next receive, unless close has set
 * the shutdown flag. Locking this object guards the flag and the socket, and Dispose or the
 * finalizer releases the native buffer.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

unsafe partial class UDPReceiverWinDotNetManaged : IDisposable
{
    UdpClient _udpClient;

    IPEndPoint _endpoint;
    UDPReceiverCallback* _udpReceiverCallback;
    bool _shutdown = false;

    std.NativeBuffer* _vDataBuffer = null;

    bool _isMulticast = false;
    IPAddress _ipAddress = null;

    public UDPReceiverWinDotNetManaged(UDPReceiverCallback* udpReceiverCallback, int port, String multicastGroup)
    {
        _udpReceiverCallback = udpReceiverCallback;
        _endpoint = new IPEndPoint(IPAddress.Any, port);
        if (multicastGroup != null)
        {
            _isMulticast = true;
            _ipAddress = IPAddress.Parse(multicastGroup);
        }
        // Allocates 24 bytes, the size of NativeBuffer, then zeroes the words at offsets 12, 16
        // and 20 and leaves the first 12 bytes as returned.
        _vDataBuffer = (std.NativeBuffer*)Module1.@new(24U);
        *(int*)((IntPtr)_vDataBuffer + 12) = 0;
        *(int*)((IntPtr)_vDataBuffer + 16) = 0;
        *(int*)((IntPtr)_vDataBuffer + 20) = 0;
    }

    ~UDPReceiverWinDotNetManaged()
    {
        if(_vDataBuffer != null)
        {
            GlobalFunctions.DestroyBuffer(_vDataBuffer);
            GlobalFunctions.Delete(_vDataBuffer);
        }
    }

    public void run()
    {
        _shutdown = false;
        _udpClient = new UdpClient(_endpoint);

        if (_isMulticast == true)
        {
            _udpClient.JoinMulticastGroup(_ipAddress);
        }

        _udpClient.BeginReceive(new AsyncCallback(receiveUdp), this);
    }
    public void close()
    {
        Monitor.Enter(this);
        _shutdown = true;

        _udpClient.Close();

        Monitor.Exit(this);
    }
    void openSocket()
    {
        _udpClient = new UdpClient(_endpoint);

        if (_isMulticast == true)
        {
            _udpClient.JoinMulticastGroup(_ipAddress);
        }
    }
    void newSendCycleRequired()
    {
        _udpClient.BeginReceive(new AsyncCallback(receiveUdp), this);
    }
    void receiveUdp(IAsyncResult result)
    {
        // Holds the lock while the socket is read, so close cannot end it in between.
        Monitor.Enter(this);
        // After close, the pending receive still completes, and it returns here without calling
        // EndReceive or starting another receive.
        if (shutdownNeeded())
        {
            Monitor.Exit(this);
            return;
        }
        IPEndPoint sender = null;
        byte[] data = _udpClient.EndReceive(result, ref sender);
        fixed (byte* bytes = data)
        {
            // Copies the datagram into the one buffer this receiver owns, overwriting the previous
            // datagram.
            Module1.ByteVectorAssign((std.ByteVector*)_vDataBuffer, bytes, (uint)data.Length);
        }
        Monitor.Exit(this);

        // ServiceAddresses is the one UDPReceiverCallback.
        Module1.ServiceAddressesReceived((ServiceAddresses*)_udpReceiverCallback, _vDataBuffer, sender.Address.ToString());

        Monitor.Enter(this);
        // Checked again because close may run while the callback is outside the lock.
        if (!shutdownNeeded())
        {
            newSendCycleRequired();
        }
        Monitor.Exit(this);
    }
    bool shutdownNeeded()
    {
        // Monitor is reentrant, so this also works from receiveUdp, which already holds the lock.
        Monitor.Enter(this);
        bool shutdown = _shutdown;
        Monitor.Exit(this);
        return shutdown;
    }

    protected virtual void Dispose(bool disposing)
    {
        // With disposing false nothing is freed here, because the finalizer frees the buffer
        // itself.
        if(disposing == true)
        {
            if (_vDataBuffer != null)
            {
                GlobalFunctions.DestroyBuffer(_vDataBuffer);
                GlobalFunctions.Delete(_vDataBuffer);
                _vDataBuffer = null;
            }
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}
