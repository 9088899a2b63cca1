/*
 * Finds the application, settings and temporary folders, each through a chain of fallback sources,
 * and can join a relative file name onto the result. Every result passes through FilterPath, so
 * both kinds of slash become the platform separator. The settings folder comes from the default
 * value of a fixed key under HKLM, which SetpathbyReg writes and GetPathbyReg reads.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace NVROutput4
{
    public partial class ClsPath
    {
        /// <summary>
        /// Trims and normalizes both parts, then leaves exactly one separator between them as long
        /// as name has at most one leading separator. Example on Windows: ("C:/app", "/data/x.txt")
        /// gives "C:\app\" + "data\x.txt".
        /// </summary>
        private string JoinPath(string path, string name)
        {
            path = FilterPath(path.Trim());
            name = FilterPath(name.Trim());

            if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
                path += Path.DirectorySeparatorChar.ToString();
            if (name.StartsWith(Path.DirectorySeparatorChar.ToString()))
                name = name.Remove(0, 1);

            return (path + name);
        }

        public string FilterPath(string path)
        {
            // Both replacements run, so "/" and "\" end up as the same separator on any platform.
            path = path.Replace("/", Path.DirectorySeparatorChar.ToString());
            path = path.Replace(@"\", Path.DirectorySeparatorChar.ToString());
            return path;
        }

        public string AppPath(string RelativeFileName = null)
        {
            string value;

            string NR12_Path = "";

            // The folder is looked up in this order: the NR12_HOME environment variable, then the
            // reg_nr12home value read from the HKLM root, then the program's startup folder.
            value = Environment.GetEnvironmentVariable("NR12_HOME");
            if (value == null)
            {
                value = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(My.MyProject.Computer.Registry.LocalMachine.GetValue("reg_nr12home"));
                if (value == null)
                    NR12_Path = System.Windows.Forms.Application.StartupPath;
                else
                {
                    NR12_Path = value;
                }
            }
            else
            {
                NR12_Path = value;
            }

            if (RelativeFileName == null)
                return FilterPath(NR12_Path);
            else
                return JoinPath(NR12_Path, RelativeFileName);
        }

        public string ConfigPath(string RelativeFileName = null)
        {
            string value;

            string ConfigPath = "";

            value = this.GetPathbyReg();
            // With no registry value, the settings folder falls back to a fixed subfolder of the
            // user's Documents folder; FilterPath below normalizes the backslashes in it.
            if (value == null)
                ConfigPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Naturalsoft\Settings";
            else
            {
                ConfigPath = value;
            }

            if (RelativeFileName == null)
                return FilterPath(ConfigPath);
            else
                return JoinPath(ConfigPath, RelativeFileName);
        }

        public string TempPath(string RelativeFileName = null)
        {
            string value;
            string TempPath = "";

            // The common application data folder and then the TEMP variable are used only when the
            // source before them returns null.
            value = System.IO.Path.GetTempPath();
            if (value == null)
            {
                value = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                if (value == null)
                    TempPath = Environment.GetEnvironmentVariable("TEMP");
                else
                {
                    TempPath = value;
                }
            }
            else
            {
                TempPath = value;
            }

            if (RelativeFileName == null)
                return FilterPath(TempPath);
            else
                return JoinPath(TempPath, RelativeFileName);
        }

        public void SetpathbyReg(string path)
        {
            Microsoft.Win32.RegistryKey rootKey;

            // Opens the key for writing and creates it when it is missing; writing under HKLM
            // needs administrative rights.
            rootKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Dallarix11\settingpath", true);
            if (rootKey == null)
            {
                rootKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Dallarix11\settingpath");
            }
            // The using block disposes the key, whether it was opened or created.
            using (rootKey)
                SetDefaultValue(rootKey, path);
        }

        public string GetPathbyReg()
        {
            Microsoft.Win32.RegistryKey rootKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Dallarix11\settingpath", false);
            if (rootKey == null)
                return null;
            // Reads the key's unnamed default value; the result is null when the key or the value
            // is absent.
            using (rootKey)
                return (string)rootKey.GetValue("");
        }

        private void SetDefaultValue(Microsoft.Win32.RegistryKey key, string value)
        {
            try
            {
                // Writes only when no value exists or the stored text differs, so repeated calls
                // with the same path leave the registry unchanged.
                if (key.GetValue("") == null)
                {
                    key.SetValue("", value);
                }
                else if (!(key.GetValue("").ToString() == value))
                {
                    key.SetValue("", value);
                }
            }
            catch (Exception ex)
            {
                // Any failure reaches callers as a plain Exception carrying only the original
                // message, so they cannot catch registry-specific exception types here.
                throw new Exception(ex.Message);
            }
        }
    }
}
