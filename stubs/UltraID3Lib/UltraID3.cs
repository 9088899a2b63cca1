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

        public string Title
        {
            get { return file.Tag.Title; }
            set { file.Tag.Title = value; }
        }

        public short? Year
        {
            get { return file.Tag.Year == 0 ? (short?)null : (short)file.Tag.Year; }
            set { file.Tag.Year = value.HasValue ? (uint)value.Value : 0; }
        }

        public string Artist
        {
            get { return file.Tag.FirstPerformer; }
            set { file.Tag.Performers = new string[] { value }; }
        }

        public string Genre
        {
            get { return file.Tag.FirstGenre; }
            set { file.Tag.Genres = new string[] { value }; }
        }

        public string Album
        {
            get { return file.Tag.Album; }
            set { file.Tag.Album = value; }
        }

        public string Comments
        {
            get { return file.Tag.Comment; }
            set { file.Tag.Comment = value; }
        }

        public void Write()
        {
            file.Save();
            file.Dispose();
        }
    }
}
