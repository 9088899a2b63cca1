/*
 * Reads format fields and sizes from a WAV file at fixed header offsets into public fields, from
 * which a text dump and a duration in seconds are derived. GetWaveHeaderInfo must run first, since
 * every field is zero until then.
 */
using System.IO;
using Microsoft.VisualBasic.CompilerServices;

namespace NVROutput4
{
    public class WaveInfo
    {
        public short nChannels;
        public int nSamplesPerSec;

        public int nAvgBytesPerSec;
        public short wBitsPerSample;

        public int length;
        public int DataLength;
        public int DataLengthBAK ;

        public void GetWaveHeaderInfo(string wPath) {
        
           FileStream fs = new FileStream(wPath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            fs.Position = 22;
            nChannels = br.ReadInt16();

            fs.Position = 24;
            nSamplesPerSec = br.ReadInt32();

            fs.Position = 28;
            nAvgBytesPerSec = br.ReadInt32();

            fs.Position = 34;
            wBitsPerSample = br.ReadInt16();
            // A 1,000-byte file gives length 992 and DataLengthBAK 956, that is, the size minus 8
            // and minus a 44-byte header.
            length = (int)(fs.Length - 8);//回填波形文件大小
            DataLengthBAK = (int)(fs.Length - 44);//记录波形长度备用
            fs.Position = 42;
            DataLength = br.ReadInt32();

            br.Close();
            fs.Close();
        
        }

        public string GetTestString()
        {
            string str = "nChannels:" + Conversions.ToString(this.nChannels);
            str = str + "\rnSamplesPerSec:" + Conversions.ToString(this.nSamplesPerSec);
            str = str + "\rnAvgBytesPerSec:" + Conversions.ToString(this.nAvgBytesPerSec);
            str = str + "\rwBitsPerSample:" + Conversions.ToString(this.wBitsPerSample);
            str = str + "\rDataLength:" + Conversions.ToString(this.DataLength);
            return (str + "\rDataLengthBAK:" + Conversions.ToString(this.DataLengthBAK));
        }

        /// <summary>
        /// With DataLength 176400 and nAvgBytesPerSec 88200 this returns 2.0; a zero rate yields
        /// infinity or NaN rather than an exception.
        /// </summary>
        public double GetDuration()
        {
            return ((double)this.DataLength / (double)this.nAvgBytesPerSec);
        }

    }
}
