/*
 * Shows a borderless progress window that turns text into one or more audio files, one split part
 * at a time. When the window loads, TimerStart fires once and starts ConvertWorking on a worker
 * thread. ConvertWorking calls ConvertSimple, which speaks the current part to a WAV file and, for
 * mp3 or ogg targets, hands that file to ClsAudio for encoding. Each finished part (directly for
 * wav, via the Shell_End event for mp3/ogg) bumps mindex and starts the next part until
 * g_nSplitNum parts are done. Timer1 polls convertisok to close the form and show
 * ModGlobal.Output_Copy.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.IO;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace NVROutput4
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class FrmConverting : Form
    {
        /// <summary>
        /// Parameterless delegate used only so that ConvertWorking can be started on another thread
        /// through BeginInvoke(null, null).
        /// </summary>
        private delegate void CONVERTING();
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Original output path without its last four characters (the extension and dot), set once
        /// in TimerStart_Tick.
        /// </summary>
        private string m_strRevisePath;
        [AccessedThroughProperty("ProgressBar")]
        private ProgressBar _ProgressBar;
        [AccessedThroughProperty("cancelbtn")]
        private NaTexturedButton _cancelbtn;
        [AccessedThroughProperty("Panel1")]
        private Panel _Panel1;
        [AccessedThroughProperty("closebtn")]
        private NaTexturedButton _closebtn;
        /// <summary>
        /// Set by the cancel button and by a conversion error. It is only read at the checks in
        /// ConvertWorking, ConvertSimple and Shell_End, so a Speak or encode already running
        /// finishes before it takes effect.
        /// </summary>
        private bool m_bCancel;
        [AccessedThroughProperty("TimerStart")]
        private Timer _TimerStart;
        [AccessedThroughProperty("Timer1")]
        private Timer _Timer1;
        [AccessedThroughProperty("LblRate")]
        private Label _LblRate;
        /// <summary>
        /// Zero-based index of the split part being converted. It is reset to 0 in TimerStart_Tick
        /// and advanced after each finished part, and it also serves as the count of finished
        /// parts.
        /// </summary>
        private int mindex;
        /// <summary>
        /// Completion flag shared between worker threads and the UI thread. Timer1_Tick closes the
        /// form as soon as this is true, whether the run finished, was cancelled or failed.
        /// </summary>
        private bool convertisok;
        /// <summary>
        /// WAV file that the current mp3/ogg encode reads from. Shell_End deletes it after a
        /// successful encode.
        /// </summary>
        private string tempwavpath;
        [AccessedThroughProperty("audio")]
        private ClsAudio _audio;

        /// <summary>
        /// Load is hooked up before InitializeComponent, and the audio setter wires the finish and
        /// progress events as it is assigned.
        /// </summary>
        public FrmConverting()
        {
            Load += FrmConverting_Load;
            this.audio = new ClsAudio();
            InitializeComponent();
        }

        /// <summary>
        /// Besides the designer components, this also disposes the background image that
        /// FrmConverting_Load loaded with Image.FromFile.
        /// </summary>
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                    components.Dispose();
                if (disposing && this.BackgroundImage != null)
                    this.BackgroundImage.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }


        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            NaTexturedButton.ImageGroup ImageGroup1 = new NaTexturedButton.ImageGroup();
            NaTexturedButton.ImageGroup ImageGroup2 = new NaTexturedButton.ImageGroup();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConverting));
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.cancelbtn = new NaTexturedButton();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.closebtn = new NaTexturedButton();
            this.TimerStart = new System.Windows.Forms.Timer(this.components);
            this.Timer1 = new System.Windows.Forms.Timer(this.components);
            this.LblRate = new System.Windows.Forms.Label();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            //
            //ProgressBar
            //
            this.ProgressBar.Location = new System.Drawing.Point(40, 133);
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Size = new System.Drawing.Size(198, 10);
            this.ProgressBar.TabIndex = 3;
            //
            //cancelbtn
            //
            this.cancelbtn.Cursor = System.Windows.Forms.Cursors.Hand;
            ImageGroup1.DisableImagePath = null;
            ImageGroup1.DownImagePath = null;
            ImageGroup1.HoverImagePath = null;
            ImageGroup1.NormalImagePath = null;
            ImageGroup1.NotifyImagePath = null;
            ImageGroup1.SelectedImagePath = null;
            this.cancelbtn.DefaultImageGroup = ImageGroup1;
            this.cancelbtn.IsNotify = false;
            this.cancelbtn.IsSelected = false;
            this.cancelbtn.Location = new System.Drawing.Point(285, 98);
            this.cancelbtn.Name = "cancelbtn";
            this.cancelbtn.Size = new System.Drawing.Size(100, 36);
            this.cancelbtn.TabIndex = 43;
            this.cancelbtn.UseVisualStyleBackColor = true;
            //
            //Panel1
            //
            this.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.Panel1.Controls.Add(this.closebtn);
            this.Panel1.Location = new System.Drawing.Point(0, 0);
            this.Panel1.Margin = new System.Windows.Forms.Padding(0);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(419, 55);
            this.Panel1.TabIndex = 44;
            //
            //closebtn
            //
            this.closebtn.Cursor = System.Windows.Forms.Cursors.Hand;
            ImageGroup2.DisableImagePath = null;
            ImageGroup2.DownImagePath = null;
            ImageGroup2.HoverImagePath = null;
            ImageGroup2.NormalImagePath = null;
            ImageGroup2.NotifyImagePath = null;
            ImageGroup2.SelectedImagePath = null;
            this.closebtn.DefaultImageGroup = ImageGroup2;
            this.closebtn.IsNotify = false;
            this.closebtn.IsSelected = false;
            this.closebtn.Location = new System.Drawing.Point(459, 12);
            this.closebtn.Name = "closebtn";
            this.closebtn.Size = new System.Drawing.Size(30, 30);
            this.closebtn.TabIndex = 42;
            this.closebtn.UseVisualStyleBackColor = true;
            //
            //TimerStart
            //
            this.TimerStart.Interval = 300;
            //
            //LblRate
            //
            this.LblRate.AutoSize = true;
            this.LblRate.BackColor = System.Drawing.Color.Transparent;
            this.LblRate.ForeColor = System.Drawing.Color.DodgerBlue;
            this.LblRate.Location = new System.Drawing.Point(44, 117);
            this.LblRate.Name = "LblRate";
            this.LblRate.Size = new System.Drawing.Size(0, 15);
            this.LblRate.TabIndex = 45;
            //
            //FrmConverting
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(419, 172);
            this.Controls.Add(this.LblRate);
            this.Controls.Add(this.Panel1);
            this.Controls.Add(this.cancelbtn);
            this.Controls.Add(this.ProgressBar);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmConverting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmConverting";
            this.TopMost = true;
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal virtual ProgressBar ProgressBar
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._ProgressBar;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                this._ProgressBar = value;
            }
        }

        internal virtual NaTexturedButton cancelbtn
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._cancelbtn;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                // Setter pattern used by the event-bearing controls: it detaches the handler from
                // the old instance before attaching it to the new one, so replacing the control
                // moves the handler instead of duplicating it.
                EventHandler value2 = this.cancelbtn_Click;
                if ((this._cancelbtn != null))
                {
                    this._cancelbtn.Click -= value2;
                }
                this._cancelbtn = value;
                if ((this._cancelbtn != null))
                {
                    this._cancelbtn.Click += value2;
                }
            }
        }

        internal virtual Panel Panel1
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._Panel1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                MouseEventHandler value2 = this.Panel1_MouseDown;
                if ((this._Panel1 != null))
                {
                    this._Panel1.MouseDown -= value2;
                }
                this._Panel1 = value;
                if ((this._Panel1 != null))
                {
                    this._Panel1.MouseDown += value2;
                }
            }
        }

        internal virtual NaTexturedButton closebtn
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._closebtn;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                this._closebtn = value;
            }
        }

        internal virtual Timer TimerStart
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._TimerStart;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler value2 = this.TimerStart_Tick;
                if ((this._TimerStart != null))
                {
                    this._TimerStart.Tick -= value2;
                }
                this._TimerStart = value;
                if ((this._TimerStart != null))
                {
                    this._TimerStart.Tick += value2;
                }
            }
        }

        internal virtual Timer Timer1
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._Timer1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler value2 = this.Timer1_Tick;
                if ((this._Timer1 != null))
                {
                    this._Timer1.Tick -= value2;
                }
                this._Timer1 = value;
                if ((this._Timer1 != null))
                {
                    this._Timer1.Tick += value2;
                }
            }
        }

        internal virtual Label LblRate
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._LblRate;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                this._LblRate = value;
            }
        }

        private ClsAudio audio
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._audio;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                // Assigning a new ClsAudio moves both Shell_End (finish) and Shell_Progress
                // (progress) onto it, so encode callbacks always come from the current instance.
                ClsAudio.Mp3ConvertFinishEventHandler value2 = this.Shell_End;
                ClsAudio.Mp3ConvertProgressEventHandler value3 = this.Shell_Progress;
                if ((this._audio != null))
                {
                    this._audio.Mp3ConvertFinish -= value2;
                    this._audio.Mp3ConvertProgress -= value3;
                }
                this._audio = value;
                if ((this._audio != null))
                {
                    this._audio.Mp3ConvertFinish += value2;
                    this._audio.Mp3ConvertProgress += value3;
                }
            }
        }

        /// <summary>
        /// Loads the skin images and makes sure the output folder exists. If either step throws, it
        /// shows a message and closes the form through BeginInvoke, so Close runs after Load
        /// returns. Otherwise it arms both timers.
        /// </summary>
        private void FrmConverting_Load(object sender, EventArgs e)
        {
            // Lets the worker threads touch controls directly without raising the cross-thread
            // exception.
            Control.CheckForIllegalCrossThreadCalls = false;
            try
            {
                this.BackgroundImage = Image.FromFile(ModGlobal.g_backImage + "co_bg2.png");
                this.cancelbtn.SetImage(ModGlobal.g_backImage + "co_cancel_on.png", ModGlobal.g_backImage + "co_cancel_up.png", ModGlobal.g_backImage + "co_cancel_down.png");
                // The folder of g_strOriginalPath is created when missing, so that Speak and the
                // encoders can write into it.
                if (System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(ModGlobal.g_strOriginalPath)))
                {
                }
                else
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(ModGlobal.g_strOriginalPath));
                }
            }
            catch (Exception ex)
            {
                Interaction.MsgBox("The file path is not valid.", MsgBoxStyle.OkOnly, "DallaRix");
                this.BeginInvoke(new MethodInvoker(this.Close));
                return;
            }
            // The flag is cleared before Timer1 starts, so that the first poll does not close the
            // form.
            this.convertisok = false;
            TimerStart.Enabled = true;
            Timer1.Enabled = true;
        }

        /// <summary>
        /// Converts one part and returns a status: 1 when the path is empty, 2 when the text is
        /// empty, 3 when the text exceeds 4,000,000 characters, 6 when cancelled after speaking, 5
        /// when the part was written or handed off for encoding, and 7 when the encode threw. Any
        /// extension other than wav, mp3 or ogg matches no case and returns 0. ConvertWorking
        /// ignores the result.
        /// </summary>
        public int ConvertSimple(int index, string strText, int nReader, int nSpeed, string strQuality = "SAFT48kHz16BitMono", int nMP3ogg = 128, string strFilePath = "")
        {
            int ConvertSimpleRet = default;
            if (Operators.CompareString(strFilePath, "", false) == 0)
                return 1;
            if (Operators.CompareString(strText, "", false) == 0)
                return 2;
            if (Strings.Len(strText) > 4000000)
                return 3;
            // Strips the last four characters, for example "book.mp3" becomes "book". The WAV is
            // then written as "book.wav", or as "book[2].wav" for part 2 of a split run.
            string strAudioPath = Strings.Mid(strFilePath, 1, Strings.Len(strFilePath) - 4);
            G.Voice.IsSupportXml = ModGlobal.g_IsSupportXml;
            // A single-part run writes the WAV without an index suffix. Split runs tag each file
            // with its part index so the parts do not overwrite each other.
            if (ModGlobal.g_nSplitNum == 1)
                G.Voice.Speak(strText, G.GetVoiceKeyByIndex(nReader), nSpeed, strAudioPath + ".wav", strQuality);
            else
            {
                G.Voice.Speak(strText, G.GetVoiceKeyByIndex(nReader), nSpeed, strAudioPath + "[" + Conversions.ToString(index) + "].wav", strQuality);
            }
            if (this.m_bCancel)
            {
                this.convertisok = true;
                return 6;
            }

            // Lower-cased last three characters of the path, so "BOOK.MP3" selects the "mp3" case.
            string strExt = Strings.LCase(Strings.Right(strFilePath, 3));


            if (this.m_bCancel)
            {
                this.convertisok = true;
                return 6;
            }

            if (this.m_bCancel)
            {
                this.convertisok = true;
                return 6;
            }
            switch (strExt ?? "")
            {
                case "wav":
                    {
                        // WAV output needs no encoding, so the part is complete here and the chain
                        // continues from this method, not from Shell_End.
                        this.mindex = checked(this.mindex + 1);
                        this.Invoke(new MethodInvoker(() =>
                        {
                            // The bar shows finished parts as a share of Maximum, which
                            // ConvertWorking set to 100. For example, with 4 parts and mindex now
                            // 2, the value is round(100*2/4) = 50.
                            this.ProgressBar.Value = checked((int)Math.Round((double)(this.ProgressBar.Maximum * this.mindex) / (double)ModGlobal.g_nSplitNum));
                            this.Refresh();
                        }));
                        if (mindex >= ModGlobal.g_nSplitNum)
                            this.convertisok = true;
                        else
                        {
                            // Starts the next part on a new asynchronous call, so that this call
                            // returns instead of recursing once per part.
                            CONVERTING convertDel = new CONVERTING(ConvertWorking);
                            convertDel.BeginInvoke(null, null);
                        }

                        ConvertSimpleRet = 5;
                        break;
                    }

                // The WAV just spoken is encoded to MP3 at g_nMp3Ogg with tag values copied from
                // ModGlobal.AudioInfoFile. The chain continues when ClsAudio raises
                // Mp3ConvertFinish into Shell_End.
                case "mp3":
                    {
                        try
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                this.ProgressBar.Value = 1;
                                this.Refresh();
                            }));
                            ClsAudio.Id3Info mp3Info;
                            mp3Info.InfoAlbum = ModGlobal.AudioInfoFile.InfoAlbum;
                            mp3Info.InfoArtist = ModGlobal.AudioInfoFile.InfoArtist;
                            mp3Info.InfoComments = ModGlobal.AudioInfoFile.InfoComments;
                            mp3Info.InfoGenre = ModGlobal.AudioInfoFile.InfoGenreS;
                            mp3Info.InfoTitle = ModGlobal.AudioInfoFile.InfoTitle;
                            mp3Info.InfoYear = ModGlobal.AudioInfoFile.InfoYear;
                            if (ModGlobal.g_nSplitNum == 1)
                            {
                                // Recorded before encoding so that Shell_End knows which
                                // intermediate WAV to delete after a successful encode.
                                tempwavpath = strAudioPath + ".wav";
                                audio.ConvertWavToMp3(strAudioPath + ".wav", strAudioPath + ".mp3", ModGlobal.g_nMp3Ogg, mp3Info);
                            }
                            else
                            {
                                tempwavpath = strAudioPath + "[" + Conversions.ToString(index) + "].wav";
                                audio.ConvertWavToMp3(strAudioPath + "[" + Conversions.ToString(index) + "].wav", strAudioPath + "[" + Conversions.ToString(index) + "].mp3", ModGlobal.g_nMp3Ogg, mp3Info);
                            }
                        }
                        catch (Exception exce)
                        {
                            // An exception from starting the encode is routed through Shell_End as
                            // an error, which shows a message, sets the cancel flag and marks the
                            // run done.
                            Shell_End(true);
                            ConvertSimpleRet = 7;
                            return ConvertSimpleRet;
                        }

                        ConvertSimpleRet = 5;
                        break;
                    }

                // Same flow as the mp3 case, except the output is Ogg and the quality value comes
                // from getoggbitrate for the selected index.
                case "ogg":
                    {
                        try
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                this.ProgressBar.Value = 1;
                                this.Refresh();
                            }));
                            ClsAudio.Id3Info mp3Info;
                            mp3Info.InfoAlbum = ModGlobal.AudioInfoFile.InfoAlbum;
                            mp3Info.InfoArtist = ModGlobal.AudioInfoFile.InfoArtist;
                            mp3Info.InfoComments = ModGlobal.AudioInfoFile.InfoComments;
                            mp3Info.InfoGenre = ModGlobal.AudioInfoFile.InfoGenreS;
                            mp3Info.InfoTitle = ModGlobal.AudioInfoFile.InfoTitle;
                            mp3Info.InfoYear = ModGlobal.AudioInfoFile.InfoYear;
                            if (ModGlobal.g_nSplitNum == 1)
                            {
                                tempwavpath = strAudioPath + ".wav";
                                audio.ConvertWavToOgg(strAudioPath + ".wav", strAudioPath + ".ogg", (float)getoggbitrate(ModGlobal.g_nMp3Oggindex), mp3Info);
                            }
                            else
                            {
                                tempwavpath = strAudioPath + "[" + Conversions.ToString(index) + "].wav";
                                audio.ConvertWavToOgg(strAudioPath + "[" + Conversions.ToString(index) + "].wav", strAudioPath + "[" + Conversions.ToString(index) + "].ogg", (float)getoggbitrate(ModGlobal.g_nMp3Oggindex), mp3Info);
                            }
                        }
                        catch (Exception exce)
                        {
                            Shell_End(true);
                            ConvertSimpleRet = 7;
                            return ConvertSimpleRet;
                        }

                        ConvertSimpleRet = 5;
                        break;
                    }
            }
            return ConvertSimpleRet;
        }


        /// <summary>
        /// Maps a quality index from 0 to 13 to the numeric value passed to ConvertWavToOgg. For
        /// example, index 0 gives 0.1 and index 11 gives 9.25. An index outside 0–13 leaves res at
        /// its default of 0.
        /// </summary>
        private double getoggbitrate(int Index)
        {
            double res = default;
            switch (Index)
            {
                case 0:
                    {
                        res = 0.1;
                        break;
                    }
                case 1:
                    {
                        res = 0.5;
                        break;
                    }
                case 2:
                    {
                        res = 1;
                        break;
                    }
                case 3:
                    {
                        res = 2;
                        break;
                    }
                case 4:
                    {
                        res = 3;
                        break;
                    }
                case 5:
                    {
                        res = 4;
                        break;
                    }
                case 6:
                    {
                        res = 5;
                        break;
                    }
                case 7:
                    {
                        res = 6;
                        break;
                    }
                case 8:
                    {
                        res = 7;
                        break;
                    }
                case 9:
                    {
                        res = 8;
                        break;
                    }
                case 10:
                    {
                        res = 9;
                        break;
                    }
                case 11:
                    {
                        res = 9.25;
                        break;
                    }
                case 12:
                    {
                        res = 9.75;
                        break;
                    }
                case 13:
                    {
                        res = 10;
                        break;
                    }
            }
            return res;
        }

        /// <summary>
        /// Progress callback from ClsAudio that may arrive on a non-UI thread. In that case it
        /// re-invokes itself on the UI thread and returns.
        /// </summary>
        private void Shell_Progress(int current, int total)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ClsAudio.Mp3ConvertProgressEventHandler(Shell_Progress), current, total);
                return;
            }
            // Maximum is assigned before Value so that a current value above the old maximum does
            // not throw. For example, 300 of 400 would fail against a maximum of 100.
            this.ProgressBar.Maximum = total;
            this.ProgressBar.Value = current;
        }

        /// <summary>
        /// Finish handler for an encode, also called directly when starting an encode throws. On
        /// success it deletes the intermediate WAV. It then stops the chain if cancelled, or counts
        /// the part and either marks the run done or starts the next part.
        /// </summary>
        private void Shell_End(bool HasError)
        {
            if (HasError)
            {
                // The message box is shown on the UI thread through Invoke. The cancel flag is set
                // so that the check below ends the run without advancing mindex.
                this.Invoke(new MethodInvoker(() => Interaction.MsgBox("The audio file could not be converted.", MsgBoxStyle.OkOnly, "DallaRix")));
                m_bCancel = true;
            }
            else
                deltempwav(tempwavpath);
            if (m_bCancel)
            {
                this.convertisok = true;
                return;
            }
            // For example, with g_nSplitNum 3, finishing part index 2 makes mindex 3, so
            // convertisok is set and Timer1 closes the form.
            this.mindex = checked(this.mindex + 1);
            if (this.mindex >= ModGlobal.g_nSplitNum)
                this.convertisok = true;
            else
            {
                CONVERTING convertDel = new CONVERTING(ConvertWorking);
                convertDel.BeginInvoke(null, null);
            }
        }

        /// <summary>
        /// Runs off the UI thread for part mindex: it updates the label and bar through Invoke,
        /// then converts that part's text. A cancel seen here marks the run done before any work
        /// starts.
        /// </summary>
        private void ConvertWorking()
        {
            if (m_bCancel)
            {
                convertisok = true;
                return;
            }
            this.Invoke(new MethodInvoker(() =>
            {
                // The label shows a one-based position, so mindex 2 of 5 displays "[ 3 / 5 ]".
                LblRate.Text = "[ " + Conversions.ToString(checked(mindex + 1)) + " / " + Conversions.ToString(ModGlobal.g_nSplitNum) + " ]";
                this.Refresh();
                // Resets the scale to 100 in case Shell_Progress changed Maximum for the previous
                // part. 13 is the starting mark shown for the new part.
                ProgressBar.Maximum = 100;
                ProgressBar.Value = 13;
            }));
            // The part's text is passed through ModDisplay.InitReading before speaking. mindex is
            // read again here on this thread to choose the part and its file index.
            ConvertSimple(mindex, ModDisplay.InitReading(ModGlobal.g_strSplitText[mindex]), ModGlobal.g_nReader, ModGlobal.g_nSpeed, ModGlobal.g_strFormat, ModGlobal.g_nMp3Ogg, ModGlobal.g_strOriginalPath);
        }
        /// <summary>
        /// An empty path, which is the case before any mp3/ogg encode has set tempwavpath, skips
        /// the delete.
        /// </summary>
        private void deltempwav(string path)
        {
            if (Operators.CompareString(path, "", false) != 0)
                File.Delete(path);
        }


        /// <summary>
        /// Only sets the flag, so cancellation takes effect at the next check in the conversion
        /// chain rather than immediately.
        /// </summary>
        private void cancelbtn_Click(object sender, EventArgs e)
        {
            m_bCancel = true;
        }

        /// <summary>
        /// The window has no border, so a left-button press on the top panel is handed to
        /// ModGlobal.DragForm.
        /// </summary>
        private void Panel1_MouseDown(object sender, MouseEventArgs e)
        {
            if (Control.MouseButtons == MouseButtons.Left)
                ModGlobal.DragForm(this);
        }

        /// <summary>
        /// Runs once, 300 ms after load, because it disables its own timer first. It sets up the
        /// per-run globals and starts part 0 on a worker thread.
        /// </summary>
        private void TimerStart_Tick(object sender, EventArgs e)
        {
            TimerStart.Enabled = false;
            // Stores the original path's last four characters, for example ".mp3" from "book.mp3".
            ModGlobal.g_strAudioFileFormat = Strings.Right(ModGlobal.g_strOriginalPath, 4);
            m_strRevisePath = Strings.Mid(ModGlobal.g_strOriginalPath, 1, Strings.Len(ModGlobal.g_strOriginalPath) - 4);
            GC.Collect();
            // The rate label is shown only when there are several parts to count.
            if (ModGlobal.g_nSplitNum > 1)
                LblRate.Visible = true;
            else
            {
                // A single-part run wraps the whole original text in a one-element array, so
                // ConvertWorking can always read g_strSplitText[mindex].
                ModGlobal.g_strSplitText = new string[1];
                ModGlobal.g_strSplitText[0] = ModGlobal.g_strOriginalText;
                LblRate.Visible = false;
            }
            mindex = 0;
            CONVERTING convertDel = new CONVERTING(ConvertWorking);
            convertDel.BeginInvoke(null, null);
        }

        /// <summary>
        /// Polls at the timer's default interval, since none is set in InitializeComponent. Once a
        /// worker sets convertisok, it stops itself, closes this form and shows
        /// ModGlobal.Output_Copy.
        /// </summary>
        private void Timer1_Tick(object sender, EventArgs e)
        {
            if (this.convertisok)
            {
                Timer1.Enabled = false;
                GC.Collect();
                Close();
                ModGlobal.Output_Copy.Show();
            }
        }
    }
}
