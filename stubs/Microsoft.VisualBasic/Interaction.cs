// Stand-in for the Visual Basic runtime members that Mono lacks (Interaction.MsgBox and Shell, with their enums):
// the NuGet Microsoft.VisualBasic package keeps Interaction internal. MsgBox shows a Windows Forms MessageBox.
using System.Diagnostics;
using System.Windows.Forms;

namespace Microsoft.VisualBasic
{
    public enum MsgBoxStyle
    {
        OkOnly = 0
    }

    public enum MsgBoxResult
    {
        Ok = 1,
        Cancel = 2,
        Abort = 3,
        Retry = 4,
        Ignore = 5,
        Yes = 6,
        No = 7
    }

    public enum AppWinStyle
    {
        NormalFocus = 1
    }

    public static class Interaction
    {
        public static MsgBoxResult MsgBox(object Prompt, MsgBoxStyle Buttons = MsgBoxStyle.OkOnly, object Title = null)
        {
            string title = Title == null ? Application.ProductName : Title.ToString();
            return (MsgBoxResult)MessageBox.Show(Prompt == null ? "" : Prompt.ToString(), title, (MessageBoxButtons)Buttons);
        }

        // Starts the program named first in PathName (quoted when it holds spaces) with the rest as its arguments.
        public static int Shell(string PathName, AppWinStyle Style = AppWinStyle.NormalFocus)
        {
            string line = PathName.Trim();
            int end = line.StartsWith("\"") ? line.IndexOf('"', 1) : line.IndexOf(' ');
            if (end < 0)
                end = line.Length;
            string program = line.Substring(0, end).Trim('"');
            string arguments = end < line.Length ? line.Substring(end + 1).Trim() : "";
            ProcessStartInfo info = new ProcessStartInfo(program, arguments);
            info.UseShellExecute = false;
            return Process.Start(info).Id;
        }
    }
}
