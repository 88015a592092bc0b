/*
 * Runs the service end to end through a Support helper that holds a wrapper and the form's status
 * controls, and talks to it over loopback UDP. One test checks that a control message lists a
 * device until the service stops or the device goes silent. Others check that the captured sound
 * arrives at the device's port as an MP3 stream and that a volume of 0 becomes the target the gain
 * ramps to. The last checks that the saved quality setting reaches the LAME encoder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Xunit;

// The service as the window runs it: CPPWrapperCtor, SetEncoderQuality, StartService and StopService,
// with devices on loopback.
public unsafe class ServiceTests
{
    /// <summary>
    /// Reads the quality the LAME encoder actually holds, from the pointer in StreamBuffer's first
    /// slot.
    /// </summary>
    [DllImport("mp3lame", CallingConvention = CallingConvention.Cdecl)]
    static extern int lame_get_quality(lame_global_struct* flags);

    [Fact]
    public void ADeviceIsListedFromItsControlMessageUntilTheServiceStops()
    {
        Support support = new Support();
        // The control port is free before Start, bound while running and free again after Stop.
        Assert.False(Support.PortInUse(Support.ControlPort));
        support.Start();
        Assert.True(Support.PortInUse(Support.ControlPort));

        // A control message built with the extra 107 argument must not list the device within 500
        // ms; the plain one must list it within 2 s.
        Support.SendControl(50616, 1f, 107);
        Assert.False(Support.WaitUntil(() => support.Listed().Length > 0, 500));
        Support.SendControl(50616, 1f);
        Assert.True(Support.WaitUntil(() => support.Listed().Length > 0, 2000));
        Assert.Equal(new[] { "127.0.0.1" }, support.Listed());
        Assert.True(support.streaming.Visible);
        Assert.False(support.idle.Visible);
        Assert.False(support.label.Visible);

        support.Stop();
        Assert.False(Support.PortInUse(Support.ControlPort));
        Assert.Empty(support.Listed());
        Assert.True(support.label.Visible);
    }

    [Fact]
    public void ADeviceSilentForFiveSecondsLeavesTheList()
    {
        Support support = new Support();
        support.Start();
        Support.SendControl(50617, 1f);
        Assert.True(Support.WaitUntil(() => support.Listed().Length > 0, 2000));
        Stopwatch silent = Stopwatch.StartNew();
        // The entry must leave between 4 and 8 s after it was listed, and the status controls must
        // return to idle.
        Assert.True(Support.WaitUntil(() => support.Listed().Length == 0, 8000));
        Assert.InRange(silent.ElapsedMilliseconds, 4000, 8000);
        Assert.True(support.label.Visible);
        Assert.True(support.idle.Visible);
        Assert.False(support.streaming.Visible);
        support.Stop();
    }

    [Fact]
    public void TheCapturedToneReachesTheDeviceAsMp3()
    {
        Support support = new Support();
        using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 50618)))
        {
            device.Client.ReceiveTimeout = 3000;
            support.Start();
            // Another device names a port that no datagram can go to: the sender drops its datagrams.
            Support.SendControl(70000, 1f, from: "127.0.0.2");
            Support.SendControl(50618, 1f);
            MemoryStream mp3 = new MemoryStream();
            IPEndPoint from = null;
            while (mp3.Length < 48000)
            {
                byte[] datagram = device.Receive(ref from);
                mp3.Write(datagram, 0, datagram.Length);
            }
            support.Stop();
            byte[] bytes = mp3.ToArray();
            // An MPEG-1 Layer III frame header starts with 0xFF then 0xFA or 0xFB; the mask
            // ignores the protection bit.
            Assert.Equal(0xFF, bytes[0]);
            Assert.Equal(0xFA, bytes[1] & 0xFE);

            string path = Path.GetTempFileName();
            File.WriteAllBytes(path + ".mp3", bytes);
            Process lame = Process.Start(new ProcessStartInfo("lame", "--quiet --decode " + path + ".mp3 " + path + ".wav") { UseShellExecute = false });
            lame.WaitForExit();
            byte[] wav = File.ReadAllBytes(path + ".wav");
            // Rising zero crossings of the left channel over the second half second: 440 Hz.
            int crossings = 0;
            // Past the 44-byte WAV header a stereo 16-bit frame takes 4 bytes, so frames 44100 to
            // 66150 span half a second at 44.1 kHz.
            for (int offset = 44 + 44100 * 4; offset < 44 + 66150 * 4; offset += 4)
            {
                if (BitConverter.ToInt16(wav, offset - 4) < 0 && BitConverter.ToInt16(wav, offset) >= 0)
                {
                    crossings++;
                }
            }
            File.Delete(path);
            File.Delete(path + ".mp3");
            File.Delete(path + ".wav");
            // 440 Hz over half a second gives 220 rising crossings; the range 218 to 222 allows a
            // little drift.
            Assert.InRange(crossings, 218, 222);
        }
    }

    [Fact]
    public void TheDevicesVolumeIsTheTargetThatTheGainRampsTo()
    {
        Support support = new Support();
        support.Start();
        // The wrapper's StreamBuffer pointer sits at +20, and its VolumeInterpolator sits at +8
        // within it, with the target at +0 and the gain at +4.
        VolumeInterpolator* volume = (VolumeInterpolator*)(*(int*)((IntPtr)support.wrapper + 20) + 8);
        Support.SendControl(50619, 0f);
        Assert.True(Support.WaitUntil(() => *(float*)volume == 0f, 2000));
        List<float> gains = new List<float>();
        // The gain is sampled until it falls below 0.01 or 3 s pass, and the samples must never
        // rise.
        Support.WaitUntil(() =>
        {
            gains.Add(*(float*)((IntPtr)volume + 4));
            return gains[gains.Count - 1] < 0.01f;
        }, 3000);
        Assert.True(gains.Count > 3);
        for (int index = 1; index < gains.Count; index++)
        {
            Assert.True(gains[index] <= gains[index - 1]);
        }
        Assert.True(gains[gains.Count - 1] < 0.01f);
        support.Stop();
    }

    [Fact]
    public void OnlyQualityLowOpensTheWorstEncoderAlsoWhileStreaming()
    {
        Support support = new Support();
        string file = System.Windows.Forms.Application.UserAppDataPath + "/app_data.ini";
        File.WriteAllLines(file, new[] { "quality:low" });
        Module1.SetEncoderQuality(support.wrapper, new UserData().getEncodingQualityIndex());
        // The StreamBuffer's first 8-byte slot holds the LAME encoder pointer; 9 is
        // LAME_QUAL_WORST.
        lame_global_struct* lame = (lame_global_struct*)*(long*)*(int*)((IntPtr)support.wrapper + 20);
        Assert.Equal(9, lame_get_quality(lame));

        support.Start();
        // A quality change while streaming must reach the encoder too, so the pointer is read
        // again; lower yields 0, LAME_QUAL_BEST.
        File.WriteAllLines(file, new[] { "quality:lower" });
        Module1.SetEncoderQuality(support.wrapper, new UserData().getEncodingQualityIndex());
        lame = (lame_global_struct*)*(long*)*(int*)((IntPtr)support.wrapper + 20);
        Assert.Equal(0, lame_get_quality(lame));
        support.Stop();
    }
}
