/*
 * Finds where the audio samples start in a RIFF/WAVE file and reads its basic format for the
 * encoders in ClsAudio, leaving the stream positioned at the first sample.
 */
using System.IO;
using System.Text;

namespace DataModule
{
    public class WaveFile
    {
        // Walks the RIFF chunks: channels, rate and bits from "fmt ", and where the samples of "data" start.
        public static Lame.WaveFormat ReadHeader(ref Stream stream)
        {
            // The reader is not disposed, because disposing it would close the caller's stream.
            BinaryReader br = new BinaryReader(stream, Encoding.ASCII);
            if (new string(br.ReadChars(4)) != "RIFF")
                throw new InvalidDataException("not a RIFF file");
            // The overall RIFF size is read and not used.
            br.ReadInt32();
            if (new string(br.ReadChars(4)) != "WAVE")
                throw new InvalidDataException("not a WAVE file");
            Lame.WaveFormat format = new Lame.WaveFormat();
            while (true)
            {
                string id = new string(br.ReadChars(4));
                int size = br.ReadInt32();
                if (id == "data")
                {
                    format.dataPosition = stream.Position;
                    return format;
                }
                // Chunks are padded to an even length, so a 17-byte chunk is followed by one pad
                // byte and next skips 18 bytes.
                long next = stream.Position + size + (size & 1);
                if (id == "fmt ")
                {
                    // Skips the format tag; the byte rate and block align below are skipped too.
                    br.ReadInt16();
                    format.nChannels = br.ReadInt16();
                    format.nSamplesPerSec = br.ReadInt32();
                    br.ReadInt32();
                    br.ReadInt16();
                    format.wBitsPerSample = br.ReadInt16();
                }
                stream.Position = next;
            }
        }
    }
}
