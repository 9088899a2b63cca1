/*
 * Holds the program's shared state as static fields: output settings, the text being converted and
 * its split pieces, configuration and path helpers, and one instance of each secondary form.
 * NewForms creates those forms and must run before any code shows them, such as FrmSplit's OK
 * handler. The two drag helpers let a form without a title bar be moved with the mouse.
 */
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace NVROutput4
{
	[global::Microsoft.VisualBasic.CompilerServices.StandardModule]
	internal sealed class ModGlobal
	{
		public struct InfoFile
		{
			public string InfoTitle;
			public string InfoArtist;
			public string InfoYear;
			public string InfoGenreS;
			public string InfoAlbum;
			public string InfoComments;
			public string InfoURL;
			public string InfoTrack;
			public string InfoComposer;
			public string InfoEncodedBy;
		}
		public static int g_nReader;
		public static int g_nSpeed;
		public static string g_strFormat;
		public static string g_OriginalFileName;
		public static int g_nMp3Ogg;
		public static int g_nMp3Oggindex;
		public static int g_nOptionControl;
		public static int g_nSimplyControl = 2;
		public static int g_nSplitNum = 0;
		public static bool g_nXMLTag;
		public static string g_strOriginalText;
		public static string g_strReviseText;
		public static string g_strOriginalPath;
		public static double g_nTestCostTime;
		/// <summary>
		/// Set by FrmSplit: the 0-based start offset of each piece in g_strReviseText,
		/// index-aligned with g_strSplitText, while g_nSplitNum holds their count.
		/// </summary>
		public static int[] g_nStartPos;
		public static string[] g_strSplitText;
		public static int g_nTestStrLen;
		public const int TESTSTRLEN = 1000;
		public const string TITLETAG = "=";
		public static string g_strAudioFileFormat;
		public static bool g_bFrmFormat;
		public static bool g_bFrmSplitAudio;
		public static bool g_bFrmTag;
		public static string g_backImage = "";
		public static string g_strFolderPath;
		public static string g_savepath;
		public static string g_pepath;
		public static FrmSplit output_FrmSplit;
		public static FrmSavePath output_FrmSavePath;
		public static FrmConverting Output_Converting;
		public static FrmCopy Output_Copy;
		public static Frminitializing Output_Initializing;
		public static bool g_IsSupportXml = false;
		public static ModGlobal.InfoFile AudioInfoFile;
		public static ClsConfig Config = new ClsConfig();
		public static ClsPath g_path = new ClsPath();
		public const long MaxLen = 8000000L;
		public const int WM_NCLBUTTONDOWN = 161;
		public const int HTCAPTION = 2;
		public static void NewForms()
		{
			ModGlobal.Output_Converting = new FrmConverting();
			ModGlobal.Output_Initializing = new Frminitializing();
			ModGlobal.Output_Copy = new FrmCopy();
			ModGlobal.output_FrmSplit = new FrmSplit();
			ModGlobal.output_FrmSavePath = new FrmSavePath();
		}

		[DllImport("user32", EntryPoint = "ReleaseCapture", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		public static extern long ReleaseCapture();

		[DllImport("user32", EntryPoint = "SendMessageA", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		public static extern long SendMessage(int hwnd, int wMsg, int wParam, int lParam);

		public static void convertDragForm(Form lpForm)
		{
			// Releasing mouse capture and then sending WM_NCLBUTTONDOWN with HTCAPTION makes
			// Windows start a title-bar drag, so the window follows the mouse while the left
			// button is held, as when called from a MouseDown handler.
			ModGlobal.ReleaseCapture();
			ModGlobal.SendMessage((int)lpForm.Handle, WM_NCLBUTTONDOWN, HTCAPTION, 0);
		}

		public static void DragForm(Form lpForm)
		{
			// Same steps as convertDragForm.
			ModGlobal.ReleaseCapture();
			ModGlobal.SendMessage((int)lpForm.Handle, WM_NCLBUTTONDOWN, HTCAPTION, 0);
		}

		public static string GetForder(string path)
		{
			// Null, empty or whitespace paths give an empty string; otherwise the result is the
			// directory part, so "C:\a\b.txt" gives "C:\a".
			return string.IsNullOrWhiteSpace(path) ? "" : System.IO.Path.GetDirectoryName(path);
		}
	}
}
