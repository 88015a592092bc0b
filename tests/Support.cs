using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests share: the window's controls handed to Module1, a started wrapper, the tone that
/// the CaptureWav setting names, and control messages.
/// </summary>
unsafe class Support
{
    public const int ControlPort = 50515;
    public readonly ListBox list = new ListBox();
    public readonly Label label = new Label();
    public readonly PictureBox streaming = new PictureBox();
    public readonly PictureBox idle = new PictureBox();
    public readonly Panel panel = new Panel();
    public CPPWrapper* wrapper;

    // Hands the controls over as the window does, and builds the wrapper.
    public Support()
    {
        BindingSource source = new BindingSource();
        source.DataSource = new AddressDataSource();
        list.BindingContext = new BindingContext();
        list.DataSource = source;
        panel.Hide();
        Module1.gridView = list;
        Module1.labelNoDevice = label;
        Module1.pictureBoxStreaming = streaming;
        Module1.pictureBoxNotStreaming = idle;
        Module1.downloadPanel = panel;
        wrapper = Module1.CPPWrapperCtor((CPPWrapper*)Module1.@new(28U));
    }

    // A 440 Hz sine, stereo, 16-bit, 44.1 kHz, for the CaptureWav setting.
    public static void WriteTone()
    {
        string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tone.wav");
        using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
        {
            int frames = 44100;
            writer.Write("RIFF".ToCharArray());
            writer.Write(36 + frames * 4);
            writer.Write("WAVEfmt ".ToCharArray());
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)2);
            writer.Write(44100);
            writer.Write(44100 * 4);
            writer.Write((short)4);
            writer.Write((short)16);
            writer.Write("data".ToCharArray());
            writer.Write(frames * 4);
            for (int frame = 0; frame < frames; frame++)
            {
                short sample = (short)(12000 * Math.Sin(2 * Math.PI * 440 * frame / 44100));
                writer.Write(sample);
                writer.Write(sample);
            }
        }
    }

    public void Start()
    {
        WriteTone();
        Module1.StartService(wrapper);
    }

    // Stops the service and the encoder and capture threads that StartService started.
    public void Stop()
    {
        Module1.StopService(wrapper);
        Module1.SimpleThreadStop((SimpleThreadWinDotNet*)*(int*)((IntPtr)wrapper + 24));
        Module1.SimpleThreadStop((SimpleThreadWinDotNet*)*(int*)(*(int*)((IntPtr)wrapper + 16) + 12));
    }

    public static void SendControl(int audioPort, float volume, int length = 108, string from = "127.0.0.1")
    {
        byte[] message = new byte[length];
        BitConverter.GetBytes(audioPort).CopyTo(message, 0);
        if (length >= 108)
        {
            BitConverter.GetBytes(volume).CopyTo(message, 104);
        }
        using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Parse(from), 0)))
        {
            client.Send(message, message.Length, "127.0.0.1", ControlPort);
        }
    }

    // Answers the VersionUrl setting's first request with text, then sets served.
    public static HttpListener ServeVersion(string text, ManualResetEvent served)
    {
        HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:50581/");
        server.Start();
        server.BeginGetContext(result =>
        {
            HttpListenerContext context = server.EndGetContext(result);
            byte[] body = Encoding.ASCII.GetBytes(text);
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
            served.Set();
        }, null);
        return server;
    }

    public static bool WaitUntil(Func<bool> condition, int milliseconds)
    {
        DateTime end = DateTime.UtcNow.AddMilliseconds(milliseconds);
        while (!condition())
        {
            if (DateTime.UtcNow > end)
            {
                return false;
            }
            // Lets the window's controls run what the service's threads invoke on them.
            Application.DoEvents();
            Thread.Sleep(50);
        }
        return true;
    }

    // Mono's UdpClient shares ports (SO_REUSEADDR), so the probe binds a socket that does not.
    public static bool PortInUse(int port)
    {
        try
        {
            using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);
                socket.Bind(new IPEndPoint(IPAddress.Any, port));
            }
            return false;
        }
        catch (SocketException)
        {
            return true;
        }
    }

    public string[] Listed()
    {
        string[] items = new string[list.Items.Count];
        list.Items.CopyTo(items, 0);
        return items;
    }
}
