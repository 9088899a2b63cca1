// Stand-in for HundredMilesSoftware's UltraID3Lib (the ID3 tag editor that ClsAudio calls), handing on to
// NuGet TagLibSharp.
namespace HundredMilesSoftware.UltraID3Lib
{
    public class UltraID3
    {
        private TagLib.File file;

        public void Read(string FileName)
        {
            file = TagLib.File.Create(FileName);
        }

        /// <summary>
        /// These properties are write-only here, whereas the library's can also be read.
        /// </summary>
        public string Title
        {
            set { file.Tag.Title = value; }
        }

        public short? Year
        {
            set { file.Tag.Year = value.HasValue ? (uint)value.Value : 0; }
        }

        public string Artist
        {
            set { file.Tag.Performers = new string[] { value }; }
        }

        public string Genre
        {
            set { file.Tag.Genres = new string[] { value }; }
        }

        public string Album
        {
            set { file.Tag.Album = value; }
        }

        public string Comments
        {
            set { file.Tag.Comment = value; }
        }

        public void Write()
        {
            file.Save();
            file.Dispose();
        }
    }
}
