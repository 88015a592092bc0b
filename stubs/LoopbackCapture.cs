// Stand-in for the sound device that the program captures the PC's sound from. Instead of the
// sound the PC plays, it gives the samples of the WAV file (16-bit PCM, 44.1 kHz, mono or stereo)
// named by the CaptureWav setting, over and over; silence when the setting is empty. A relative
// path is taken from the program's folder.
using System;
using System.Configuration;
using System.IO;

class LoopbackCapture
{
    short[] _samples = new short[0];
    int _channels = 1;
    int _frame;

    public LoopbackCapture()
    {
        string path = ConfigurationManager.AppSettings["CaptureWav"];
        if (String.IsNullOrEmpty(path))
        {
            return;
        }
        using (BinaryReader reader = new BinaryReader(File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path))))
        {
            reader.BaseStream.Seek(12, SeekOrigin.Begin);
            while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
            {
                string chunk = new string(reader.ReadChars(4));
                int size = reader.ReadInt32();
                long next = reader.BaseStream.Position + size + (size & 1);
                if (chunk == "fmt ")
                {
                    reader.ReadInt16();
                    _channels = reader.ReadInt16();
                }
                else if (chunk == "data")
                {
                    byte[] bytes = reader.ReadBytes(size);
                    _samples = new short[bytes.Length / 2];
                    Buffer.BlockCopy(bytes, 0, _samples, 0, _samples.Length * 2);
                }
                reader.BaseStream.Seek(next, SeekOrigin.Begin);
            }
        }
    }

    // Gives the next frames, left and right apart; a mono file gives the same to both.
    public unsafe void Read(short* left, short* right, int frames)
    {
        int total = _samples.Length / _channels;
        for (int index = 0; index < frames; index++)
        {
            if (total == 0)
            {
                left[index] = 0;
                right[index] = 0;
                continue;
            }
            left[index] = _samples[_frame * _channels];
            right[index] = _samples[_frame * _channels + _channels - 1];
            _frame = (_frame + 1) % total;
        }
    }
}
