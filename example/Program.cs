/*
 * Reads the text file named by the first argument and hands its text to a ClsOutput, after setting
 * an images folder beside the program, the input's own folder and base name, voice 0, rate 0, a 22
 * kHz 16-bit mono format and MP3/OGG index 8, with both events printing to the console.
 */
using System;
using System.IO;
using System.Windows.Forms;
using NVROutput4;

namespace DallaRix.Example
{
    // The host's part: hands a text file to the "convert to audio file" dialogs and reports what they did.
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string file = Path.GetFullPath(args[0]);
            var output = new ClsOutput();
            output.SetBackImagePath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images") + Path.DirectorySeparatorChar);
            output.SetSavePath(Path.GetDirectoryName(file) + Path.DirectorySeparatorChar);
            output.setOriFileName(Path.GetFileNameWithoutExtension(file));
            output.SetVoice(0);
            output.SetRate(0);
            output.SetFormat("SAFT22kHz16BitMono");
            output.SetMp3Ogg(8);
            output.ConvertFormClosed += (format, mp3Ogg, simplyControl, optionControl, savePath) =>
                Console.WriteLine("ConvertFormClosed: format {0}, MP3/OGG index {1}, save path {2}", format, mp3Ogg, savePath);
            output.ConvertComplete += () => Console.WriteLine("ConvertComplete");
            output.TranStr(File.ReadAllText(file));
            // Application.Run with no form never ends by itself, so this handler stops the loop at
            // the first idle moment when no form is open, which is at once if none was opened.
            Application.Idle += (sender, e) =>
            {
                if (Application.OpenForms.Count == 0)
                    Application.ExitThread();
            };
            Application.Run();
        }
    }
}
