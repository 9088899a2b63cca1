/*
 * Collects conversion settings into the shared ModGlobal state and starts a text conversion
 * through a chain of forms. The Set methods only write ModGlobal fields. TranStr then normalizes
 * the text and opens either the split form or the save-path form, depending on the text length. It
 * also hooks form events, so the save-path form's closing raises ConvertFormClosed with the chosen
 * settings and the converting form's closing raises ConvertComplete. Because the settings are
 * static ModGlobal fields, every ClsOutput instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

namespace NVROutput4
{
	public class ClsOutput
	{
		private event StartConvertEventHandler StartConvertEvent;

		public event StartConvertEventHandler StartConvert
		{
			// The synchronized accessors lock the instance while the handler list is combined or
			// removed, so subscriptions made at the same time do not overwrite each other.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				StartConvertEvent = (StartConvertEventHandler)Delegate.Combine(StartConvertEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				StartConvertEvent = (StartConvertEventHandler)Delegate.Remove(StartConvertEvent, value);
			}
		}

		public delegate void StartConvertEventHandler();

		private event ConvertCompleteEventHandler ConvertCompleteEvent;

		public event ConvertCompleteEventHandler ConvertComplete
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ConvertCompleteEvent = (ConvertCompleteEventHandler)Delegate.Combine(ConvertCompleteEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ConvertCompleteEvent = (ConvertCompleteEventHandler)Delegate.Remove(ConvertCompleteEvent, value);
			}
		}

		public delegate void ConvertCompleteEventHandler();

		private event ConvertFormClosedEventHandler ConvertFormClosedEvent;

		public event ConvertFormClosedEventHandler ConvertFormClosed
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ConvertFormClosedEvent = (ConvertFormClosedEventHandler)Delegate.Combine(ConvertFormClosedEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ConvertFormClosedEvent = (ConvertFormClosedEventHandler)Delegate.Remove(ConvertFormClosedEvent, value);
			}
		}

		/// <summary>
		/// Handlers receive the format, the Mp3/Ogg index, the simply-control and option-control
		/// values and the save path, as they stand in ModGlobal when the save-path form closes.
		/// </summary>
		public delegate void ConvertFormClosedEventHandler(string formate, int mp3OGG, int simControl, int Optioncontrol, string savepath);

		public void setOriFileName(string nFilename)
		{
			ModGlobal.g_OriginalFileName = nFilename;
		}

		public void SetVoice(int nReader)
		{
			ModGlobal.g_nReader = nReader;
		}

		public void SetRate(int nSpeed)
		{
			ModGlobal.g_nSpeed = nSpeed;
		}

		public void SetFormat(string strFormat)
		{
			ModGlobal.g_strFormat = strFormat;
		}

		public void SetMp3Ogg(int nMp3Ogg)
		{
			ModGlobal.g_nMp3Oggindex = nMp3Ogg;
		}

		public void SetXMLTag(bool nXMLTag)
		{
			ModGlobal.g_nXMLTag = nXMLTag;
		}

		public void SetOptionControl(int OptionControl)
		{
			ModGlobal.g_nOptionControl = OptionControl;
		}

		/// <summary>
		/// A caller that omits the argument stores 2.
		/// </summary>
		public void SetSimplyControl(int SimplyControl = 2)
		{
			ModGlobal.g_nSimplyControl = SimplyControl;
		}

		public void SetBackImagePath(string path)
		{
			ModGlobal.g_backImage = path;
		}

		public void SetSavePath(string path)
		{
			ModGlobal.g_savepath = path;
		}
		public void SetIsSupportXml(bool xIsSupportXml=false)
		{
			ModGlobal.g_IsSupportXml = xIsSupportXml;
		}
		public void TranStr(string OutputStr)
		{
			// Raised first, before any form is created, so handlers run ahead of the conversion
			// UI.
			StartConvertEvent?.Invoke();
			ModGlobal.NewForms();
			ModGlobal.Output_Initializing.Show();
			// DoEvents lets the initializing form paint before the slower setup below runs on the
			// same thread.
			System.Windows.Forms.Application.DoEvents();
			G.init();
			ModGlobal.g_strOriginalText = OutputStr;
			ModGlobal.g_strFolderPath = ModGlobal.GetForder(Assembly.GetExecutingAssembly().Location);
			// The folder that ModGlobal.GetForder returns for the assembly location, with one
			// platform separator appended.
			ModGlobal.g_pepath = ModGlobal.g_strFolderPath + System.IO.Path.DirectorySeparatorChar;
			ModGlobal.output_FrmSavePath.MyformClosing += new FrmSavePath.MyformClosingEventHandler(saveFormClosed);
			// The lambda reads the event field when the form closes, so ConvertComplete handlers
			// added after this line still receive the notice.
			ModGlobal.Output_Converting.FormClosed += (sender, e) => ConvertCompleteEvent?.Invoke();
			string text = ModGlobal.g_strOriginalText;
			// Each pass collapses one double space, turns one tab into a space and deletes every
			// CR and LF, and the loop repeats until none are left. Example: "a\t\tb" becomes "a
			// \tb", then "a  b", then "a b". Line breaks are removed rather than replaced, so
			// "a\r\nb" becomes "ab".
			while (Strings.InStr(text, "  ") > 0 || Strings.InStr(text, "\t") > 0 || Strings.InStr(text, "\r") > 0 || Strings.InStr(text, "\n") > 0)
			{
				text = Strings.Replace(text, "  ", " ", 1);
				text = Strings.Replace(text, "\t", " ", 1);
				text = Strings.Replace(text, "\r", "");
				text = Strings.Replace(text, "\n", "");
			}
			ModGlobal.g_strReviseText = text;
			// The length test uses the original text, not the normalized copy. Above 100000
			// characters the split form is shown; otherwise the text is treated as a single part
			// and the save-path form opens directly.
			if (Strings.Len(ModGlobal.g_strOriginalText) > 100000)
			{
				ModGlobal.output_FrmSplit.Show();
			}
			else
			{
				ModGlobal.g_nSplitNum = 1;
				ModGlobal.output_FrmSavePath.Show();
			}
			ModGlobal.Output_Initializing.Close();
		}

		public ClsOutput()
		{
			StartConvertEvent?.Invoke();

		}

		/// <summary>
		/// Takes no parameters so that it matches FrmSavePath.MyformClosingEventHandler, to which
		/// TranStr attaches it.
		/// </summary>
		public void saveFormClosed()
		{
			ConvertFormClosedEvent?.Invoke(ModGlobal.g_strFormat, ModGlobal.g_nMp3Oggindex, ModGlobal.g_nSimplyControl, ModGlobal.g_nOptionControl, ModGlobal.g_savepath);
		}
	}
}
