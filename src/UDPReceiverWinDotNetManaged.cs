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

    ~UDPReceiverWinDotNetManaged()
    {
        // Dispose clears the pointer after freeing, so the finalizer frees the buffer only if
        // Dispose has not.
        if(_vDataBuffer != null)
        {
            GlobalFunctions.DestroyBuffer(_vDataBuffer);
            GlobalFunctions.Delete((void*)_vDataBuffer);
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

        // One receive is posted; each further packet needs another BeginReceive, as
        // newSendCycleRequired does.
        _udpClient.BeginReceive(new AsyncCallback(receiveUdp), this);
    }
    public void close()
    {
        // Same lock as shutdownNeeded, so the flag is set before the socket closes.
        Monitor.Enter(this);
        _shutdown = true;

        // Closing ends any pending receive; its callback then finds _shutdown already true.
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
    bool shutdownNeeded()
    {
        Monitor.Enter(this);
        bool shutdown = _shutdown;
        Monitor.Exit(this);
        return shutdown;
    }

    protected virtual void Dispose(bool disposing)
    {
        if(disposing == true)
        {
            if (_vDataBuffer != null)
            {
                GlobalFunctions.DestroyBuffer(_vDataBuffer);
                GlobalFunctions.Delete((void*)_vDataBuffer);
                _vDataBuffer = null;
            }
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        // The buffer is already freed, so the finalizer need not run.
        GC.SuppressFinalize(this);
    }
}
