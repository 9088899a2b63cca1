/*
 * Prepares text for reading aloud using word-replacement pairs from PE.xml, common abbreviations
 * from CA.xml and sentence separators from SS.xml, all held in shared static arrays. SplitSenStr
 * and GetEndPos load those arrays only while they are null, so later edits to the files are not
 * seen until the arrays are cleared. GetReplaceStr splits text with SplitSenStr and fills
 * SourceStrArray and ReplacedStrArray in parallel through InitReading. InitReading in turn relies
 * on GetPosInText for whole-word matches sorted by position.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Xml;
namespace NVROutput4
{

	[global::Microsoft.VisualBasic.CompilerServices.StandardModule]
	internal sealed partial class ModDisplay
	{
		public struct WordPair
		{
			public string FindStr;
			public string ReplaceStr;
		}

		public struct PosInfo
		{
			public long Position;
			public ModDisplay.WordPair AbbWord;
		}

		public struct PosDinfo
		{
			public int Dpos;
			public int Lg;
		}
		public static ModDisplay.PosInfo[] pos;
		public static ModDisplay.PosDinfo[] PosD;
		public static ModDisplay.WordPair[] WordReplace;
		public static int ReadNum;
		public static int g_Pianyi;
		/// <summary>
		/// XmlDoc and XmlMain are shared by the loaders, and each load overwrites them.
		/// </summary>
		private static XmlDocument XmlDoc;
		private static XmlElement XmlMain;
		private static XmlNode XmlNodeT;
		private static XmlNode XmlNodeA;
		private static XmlNode XmlNodeB;
		public static string[] WordCommonAbb;
		public static string[] SenSeperations;
		public static string[] SourceStrArray;
		public static string[] ReplacedStrArray;
		/// <summary>
		/// Sentence ends used by GetEndPos: ASCII and full-width comma, period, exclamation and
		/// question marks, plus newline, so a comma also counts as a place to break.
		/// </summary>
		public static string[] DefaultSepSymbol = new string[] {
			",",
			".",
			"!",
			"?",
			"，",
			"。",
			"！",
			"？",
			"\n"
		};
		public static void GetPosInText(string text, ref ModDisplay.WordPair[] wordList, ref ModDisplay.PosInfo[] posList)
		{
			int position;
			int count = 0;
			try
			{
				// posList is cleared first, so blank text, an empty word list or a failure before
				// the first match leaves it null.
				posList = null;
				GC.Collect();
				XmlElement xmlElement = null;
				if (Operators.CompareString(text.Trim(), "", false) == 0)
				{
					return;
				}
				// With no word list given, PE.xml is read afresh: each child element holds the
				// find-string as its first child and the replacement as its second. InitReading
				// always passes null, so the file is read on every call.
				if (wordList == null)
				{
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.XmlResolver = null;
					xmlDocument.Load(ModGlobal.g_pepath + "PE.xml");
					xmlElement = (XmlElement)xmlDocument.ChildNodes.Item(0);
					if (xmlElement.ChildNodes.Count == 0)
					{
						wordList = null;
					}
					else
					{
						int lastIndex = xmlElement.ChildNodes.Count - 1;
						for (int i = 0; i <= lastIndex; i++)
						{
							wordList = (ModDisplay.WordPair[])global::Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(wordList, new ModDisplay.WordPair[i + 1]);
							wordList[i].FindStr = xmlElement.ChildNodes.Item(i).ChildNodes[0].InnerText;
							wordList[i].ReplaceStr = xmlElement.ChildNodes.Item(i).ChildNodes[1].InnerText;
						}
					}
				}
				if (wordList == null)
				{
					posList = null;
				}
				else
				{
					checked
					{
						for (int j = 0; j < wordList.Length; j++)
						{
							ModDisplay.WordPair wordPair = wordList[j];
							position = 1;
							
							while (position != 0)
							{
								position = Strings.InStr(position, text, wordPair.FindStr, CompareMethod.Binary);
								if (position == 0)
								{
									break;
								}
								if (!ModDisplay.IsAbbWordFinish(text, wordPair.FindStr, position))
								{
									position++;
								}
								else
								{
									if (wordPair.FindStr.Length > 1)
									{
										if (Operators.CompareString(Strings.Mid(text, position + 1, wordPair.FindStr.Length - 1), Strings.Mid(wordPair.FindStr, 2, wordPair.FindStr.Length - 1), false) != 0)
										{
											continue;
										}
									}
									posList = (ModDisplay.PosInfo[])global::Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(posList, new ModDisplay.PosInfo[count + 1]);
									posList[count].Position = position;
									posList[count].AbbWord = wordPair;
									count++;
									// Searching again from the next character lets overlapping
									// matches of one word be recorded; InitReading later drops any
									// that overlap an earlier replacement.
									position++;
								}
							}
						}
						if (posList != null)
						{
							// Exchange sort by Position in ascending order, so matches from
							// different pairs end up in text order.
							int secondLast = posList.Length - 2;
							for (int k = 0; k <= secondLast; k++)
							{
								int last = posList.Length - 1;
								for (int l = k; l <= last; l++)
								{
									if (posList[k].Position > posList[l].Position)
									{
										ModDisplay.PosInfo posInfo;
										posInfo.AbbWord = default(ModDisplay.WordPair);
										posInfo.Position = posList[k].Position;
										posInfo.AbbWord.FindStr = posList[k].AbbWord.FindStr;
										posInfo.AbbWord.ReplaceStr = posList[k].AbbWord.ReplaceStr;
										posList[k].Position = posList[l].Position;
										posList[k].AbbWord.FindStr = posList[l].AbbWord.FindStr;
										posList[k].AbbWord.ReplaceStr = posList[l].AbbWord.ReplaceStr;
										posList[l].Position = posInfo.Position;
										posList[l].AbbWord.FindStr = posInfo.AbbWord.FindStr;
										posList[l].AbbWord.ReplaceStr = posInfo.AbbWord.ReplaceStr;
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure, such as a missing PE.xml or an entry with fewer than two children,
				// is shown in a message box, and posList keeps what was collected so far.
				ProjectData.SetProjectError(ex);
				Interaction.MsgBox(ex.Message, MsgBoxStyle.OkOnly, null);
				global::Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
			}
		}
		public static void LoadSenSepXml()
		{
			ModDisplay.XmlDoc = new XmlDocument();
			ModDisplay.XmlDoc.XmlResolver = null;
			// Each child element's inner text becomes one separator, and an empty root leaves
			// SenSeperations null; load failures are not caught here.
			ModDisplay.XmlDoc.Load(System.IO.Path.Combine(ModGlobal.g_strFolderPath, "SS.xml"));
			ModDisplay.XmlMain = (XmlElement)ModDisplay.XmlDoc.ChildNodes.Item(0);
			if (ModDisplay.XmlMain.ChildNodes.Count == 0)
			{
				ModDisplay.SenSeperations = null;
			}
			else
			{
				checked
				{
					int lastIndex = ModDisplay.XmlMain.ChildNodes.Count - 1;
					for (int i = 0; i <= lastIndex; i++)
					{
						ModDisplay.SenSeperations = (string[])global::Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(ModDisplay.SenSeperations, new string[i + 1]);
						ModDisplay.SenSeperations[i] = ModDisplay.XmlMain.ChildNodes.Item(i).InnerText;
					}
				}
			}
		}
		public static void LoadWordCommonXml()
		{
			ModDisplay.XmlDoc = new XmlDocument();
			ModDisplay.XmlDoc.XmlResolver = null;
			ModDisplay.XmlDoc.Load(System.IO.Path.Combine(ModGlobal.g_strFolderPath, "CA.xml"));
			ModDisplay.XmlMain = (XmlElement)ModDisplay.XmlDoc.ChildNodes.Item(0);
			if (ModDisplay.XmlMain.ChildNodes.Count == 0)
			{
				ModDisplay.WordCommonAbb = null;
			}
			else
			{
				checked
				{
					int lastIndex = ModDisplay.XmlMain.ChildNodes.Count - 1;
					for (int i = 0; i <= lastIndex; i++)
					{
						ModDisplay.WordCommonAbb = (string[])global::Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(ModDisplay.WordCommonAbb, new string[i + 1]);
						ModDisplay.WordCommonAbb[i] = ModDisplay.XmlMain.ChildNodes.Item(i).InnerText;
					}
				}
			}
		}
		public static void LoadWordXml()
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			// Unlike the other two loaders, this one joins g_pepath by concatenation, so g_pepath
			// must end with a separator.
			xmlDocument.Load(ModGlobal.g_pepath + "PE.xml");
			ModDisplay.XmlMain = (XmlElement)xmlDocument.ChildNodes.Item(0);
			if (ModDisplay.XmlMain.ChildNodes.Count == 0)
			{
				ModDisplay.WordReplace = null;
			}
			else
			{
				checked
				{
					int lastIndex = ModDisplay.XmlMain.ChildNodes.Count - 1;
					for (int i = 0; i <= lastIndex; i++)
					{
						ModDisplay.WordReplace = (ModDisplay.WordPair[])global::Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(ModDisplay.WordReplace, new ModDisplay.WordPair[i + 1]);
						ModDisplay.WordReplace[i].FindStr = ModDisplay.XmlMain.ChildNodes.Item(i).ChildNodes[0].InnerText;
						ModDisplay.WordReplace[i].ReplaceStr = ModDisplay.XmlMain.ChildNodes.Item(i).ChildNodes[1].InnerText;
					}
				}
			}
		}
		public static string[] SplitSenStr(string StrSen)
		{
			int abbCount = 0;
			long cursorPos = 0;
			int count = 0;
			string[] sentences = null;
			if (ModDisplay.WordReplace == null)
			{
				ModDisplay.LoadWordXml();
			}
			if (ModDisplay.WordCommonAbb == null)
			{
				ModDisplay.LoadWordCommonXml();
			}
			if (ModDisplay.SenSeperations == null)
			{
				ModDisplay.LoadSenSepXml();
			}
			// A newline is always treated as a sentence end: with three separators (UBound 2), the
			// array grows to four and index 3 gets the newline.
			if (!StringUtils.IsInStrArray("\n", ModDisplay.SenSeperations))
			{
                int lastSep = Information.UBound(ModDisplay.SenSeperations, 1);
                ModDisplay.SenSeperations = (string[])global::Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(ModDisplay.SenSeperations, new string[checked(lastSep + 1 + 1)]);
				checked
				{
					ModDisplay.SenSeperations[lastSep + 1] = "\n";
				}
			}
			abbCount = ModDisplay.WordCommonAbb.Length;
			// omitList is the common abbreviations followed by every PE.xml find-string. With 2
			// abbreviations and 3 pairs it has 5 entries, with the find-strings at indexes 2 to 4.
			// It is handed to StringUtils.GetCursorSentence together with the separators.
			string[] omitList = (string[])ModDisplay.WordCommonAbb.Clone();
			checked
			{
				int lastWord = ModDisplay.WordReplace.Length - 1;
				for (int i = 0; i <= lastWord; i++)
				{
					omitList = (string[])global::Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(omitList, new string[abbCount + i + 1]);
					omitList[abbCount + i] = ModDisplay.WordReplace[i].FindStr;
				}
				while (true)
				{
					// GetCursorSentence moves cursorPos through the text by reference; the loop
					// stops when cursorPos reaches the text length or -1.
					string cursorSentence = StringUtils.GetCursorSentence(ref cursorPos, StrSen, omitList, ModDisplay.SenSeperations);
					bool isBlank = true;
					// A null result has length 0 and so counts as blank, like one made only of
					// spaces, newlines and tabs; a blank piece before the end moves the cursor one
					// character on.
					int lastChar = Strings.Len(cursorSentence) - 1;
					for (int j = 0; j <= lastChar; j++)
					{
						if (!StringUtils.IsInStrArray(cursorSentence.Substring(j, 1), new string[]
						{
							" ",
							"\n",
							"\t"
						}))
						{
							isBlank = false;
							break;
						}
					}
					if (isBlank)
					{
						if (cursorPos == StrSen.Length)
						{
							break;
						}
						cursorPos++;
					}
					else if (cursorSentence != null)
					{
						sentences = (string[])global::Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(sentences, new string[count + 1]);
						sentences[count] = cursorSentence;
						count++;
						if (cursorPos == StrSen.Length)
						{
							break;
						}
						if (cursorPos == -1)
						{
							break;
						}
					}
					else
					{
						break;
					}
				}
			}
			return sentences;
		}
		public static void GetReplaceStr(string txtStr)
		{
			ModDisplay.SourceStrArray = ModDisplay.SplitSenStr(txtStr);
			if (ModDisplay.SourceStrArray == null)
			{
				ModDisplay.ReplacedStrArray = null;
				return;
			}
			int lastIndex = Information.UBound(ModDisplay.SourceStrArray, 1);
			int i = 0;
			while (i <= lastIndex)
			{
				// Growing from a fresh one-element array at i = 0 drops any longer array left from
				// an earlier call, so both arrays end with the same length and matching indexes.
				ModDisplay.ReplacedStrArray = (string[])Utils.CopyArray(ModDisplay.ReplacedStrArray, new string[checked(i + 1)]);
				ModDisplay.ReplacedStrArray[i] = ModDisplay.InitReading(ModDisplay.SourceStrArray[i]);
				i = checked(i + 1);
			}
		}
		public static long GetEndPos(string text, long pos)
		{
			long result;
			if (ModDisplay.WordCommonAbb == null)
			{
				ModDisplay.LoadWordCommonXml();
			}
			string[] separatorList = new string[]
			{
				" ",
				"\t",
				"\n",
				"\r"
			};
			// pos and the result are 0-based; a pos at or past the end returns text.Length, for
			// example 10 for a 10-character text and pos 12.
			if (pos >= text.Length)
			{
				result = text.Length;
			}
			else
			{
				result = 0L;
				int start = checked((int)pos);
				int lastIndex = checked(text.Length - 1);
				for (int i = start; i <= lastIndex; i++)
				{
					// A separator counts only when the word GetCursorWord reports at i, split on
					// spaces, tabs and line breaks, is not a common abbreviation. The result is
					// the index just past that separator; when none qualifies it stays 0.
					if (!StringUtils.IsInStrArray(StringUtils.GetCursorWord(i, text, separatorList), ModDisplay.WordCommonAbb))
					{
						if (StringUtils.IsInStrArray(text.Substring(i, 1), ModDisplay.DefaultSepSymbol))
						{
							result = checked(i + 1);
							break;
						}
					}
				}
			}
			return result;
		}

		// pos is the 1-based position of word in text: a whole word has no letter or digit right before or after it.
		public static bool IsAbbWordFinish(string text, string word, int pos)
		{
			// after is the 0-based index just past the word. For "a Dr x" with word "Dr" and pos
			// 3, text[1] and text[4] are both spaces, so the match is whole.
			int after = pos - 1 + word.Length;
			return (pos < 2 || !char.IsLetterOrDigit(text[pos - 2])) && (after >= text.Length || !char.IsLetterOrDigit(text[after]));
		}

		// The text as it is to be read: each PE.xml pair's find-string that GetPosInText finds becomes its replacement.
		public static string InitReading(string text)
		{
			ModDisplay.WordPair[] wordList = null;
			ModDisplay.PosInfo[] posList = null;
			ModDisplay.GetPosInText(text, ref wordList, ref posList);
			if (posList == null)
			{
				return text;
			}
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			int from = 0;
			foreach (ModDisplay.PosInfo posInfo in posList)
			{
				// posList is sorted, so one left-to-right pass works, and a match starting inside
				// already replaced text (at < from) is skipped. For "Dr. Li" with "Dr." to
				// "Doctor", the match is at 0, so "Doctor" is appended, from becomes 3, and " Li"
				// follows.
				int at = (int)posInfo.Position - 1;
				if (at >= from)
				{
					result.Append(text, from, at - from).Append(posInfo.AbbWord.ReplaceStr);
					from = at + posInfo.AbbWord.FindStr.Length;
				}
			}
			return result.Append(text, from, text.Length - from).ToString();
		}
	}
}
