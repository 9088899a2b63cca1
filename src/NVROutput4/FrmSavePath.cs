/*
 * A fixed dialog that asks where to write the converted audio and at what quality, then hands both
 * choices to shared state in ModGlobal. Load proposes g_savepath plus g_OriginalFileName with a
 * .mp3 extension. Every change to the path text, typed or from the Browse dialog, rebuilds the
 * quality list to match the extension while keeping the chosen index. OK writes the path, folder,
 * index and bitrate into ModGlobal, shows ModGlobal.Output_Converting and closes; Cancel only
 * closes. Either way, FormClosed raises MyformClosing so a listener learns the dialog is gone.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace NVROutput4
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class FrmSavePath : Form
    {
        /// <summary>
        /// A parameterless notification raised on any close, whether by OK, Cancel or otherwise; it
        /// carries no result, so listeners must read ModGlobal to see what was chosen.
        /// </summary>
        public delegate void MyformClosingEventHandler();
        public event MyformClosingEventHandler MyformClosing;

        /// <summary>
        /// Both tables are read with the same index in TxtPath_TextChanged, so they must stay the
        /// same length; index 8 is 128 kbps for MP3 and Quality 7 for OGG.
        /// </summary>
        private static readonly int[] Mp3Bitrates = new int[] { 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
        private static readonly string[] OggQualities = new string[] { "0.1", "0.5", "1", "2", "3", "4", "5", "6", "7", "8", "9", "9.25", "9.75", "10" };

        private System.ComponentModel.IContainer components;
        [AccessedThroughProperty("LblPath")]
        private Label _LblPath;
        [AccessedThroughProperty("TxtPath")]
        private TextBox _TxtPath;
        [AccessedThroughProperty("BrowseBtn")]
        private Button _BrowseBtn;
        [AccessedThroughProperty("LblQuality")]
        private Label _LblQuality;
        [AccessedThroughProperty("CboQuality")]
        private ComboBox _CboQuality;
        [AccessedThroughProperty("OkBtn")]
        private Button _OkBtn;
        [AccessedThroughProperty("CancelBtn")]
        private Button _CancelBtn;

        /// <summary>
        /// TextChanged is wired by the TxtPath setter inside InitializeComponent, so the quality
        /// list is first filled when Load sets the path text.
        /// </summary>
        public FrmSavePath()
        {
            Load += FrmSavePath_Load;
            FormClosed += FrmSavePath_FormClosed;
            InitializeComponent();
        }

        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.LblPath = new System.Windows.Forms.Label();
            this.TxtPath = new System.Windows.Forms.TextBox();
            this.BrowseBtn = new System.Windows.Forms.Button();
            this.LblQuality = new System.Windows.Forms.Label();
            this.CboQuality = new System.Windows.Forms.ComboBox();
            this.OkBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            //LblPath
            //
            this.LblPath.AutoSize = true;
            this.LblPath.Location = new System.Drawing.Point(12, 15);
            this.LblPath.Name = "LblPath";
            this.LblPath.Text = "Save to:";
            //
            //TxtPath
            //
            this.TxtPath.Location = new System.Drawing.Point(80, 12);
            this.TxtPath.Name = "TxtPath";
            this.TxtPath.Size = new System.Drawing.Size(240, 21);
            this.TxtPath.TabIndex = 0;
            //
            //BrowseBtn
            //
            this.BrowseBtn.Location = new System.Drawing.Point(326, 10);
            this.BrowseBtn.Name = "BrowseBtn";
            this.BrowseBtn.Size = new System.Drawing.Size(80, 25);
            this.BrowseBtn.TabIndex = 1;
            this.BrowseBtn.Text = "Browse...";
            //
            //LblQuality
            //
            this.LblQuality.AutoSize = true;
            this.LblQuality.Location = new System.Drawing.Point(12, 52);
            this.LblQuality.Name = "LblQuality";
            this.LblQuality.Text = "Quality:";
            //
            //CboQuality
            //
            this.CboQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CboQuality.Location = new System.Drawing.Point(80, 49);
            this.CboQuality.Name = "CboQuality";
            this.CboQuality.Size = new System.Drawing.Size(120, 21);
            this.CboQuality.TabIndex = 2;
            //
            //OkBtn
            //
            this.OkBtn.Location = new System.Drawing.Point(240, 130);
            this.OkBtn.Name = "OkBtn";
            this.OkBtn.Size = new System.Drawing.Size(80, 28);
            this.OkBtn.TabIndex = 3;
            this.OkBtn.Text = "OK";
            //
            //CancelBtn
            //
            this.CancelBtn.Location = new System.Drawing.Point(326, 130);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(80, 28);
            this.CancelBtn.TabIndex = 4;
            this.CancelBtn.Text = "Cancel";
            //
            //FrmSavePath
            //
            this.AcceptButton = this.OkBtn;
            this.CancelButton = this.CancelBtn;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(419, 172);
            this.Controls.Add(this.LblPath);
            this.Controls.Add(this.TxtPath);
            this.Controls.Add(this.BrowseBtn);
            this.Controls.Add(this.LblQuality);
            this.Controls.Add(this.CboQuality);
            this.Controls.Add(this.OkBtn);
            this.Controls.Add(this.CancelBtn);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmSavePath";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Convert to audio file";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal virtual Label LblPath
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._LblPath;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                this._LblPath = value;
            }
        }

        internal virtual TextBox TxtPath
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._TxtPath;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                // The handler is detached from the outgoing control before the new one is stored
                // and attached, so reassigning a control never leaves a handler on the old
                // instance; BrowseBtn, OkBtn and CancelBtn follow the same pattern.
                EventHandler value2 = this.TxtPath_TextChanged;
                if ((this._TxtPath != null))
                {
                    this._TxtPath.TextChanged -= value2;
                }
                this._TxtPath = value;
                if ((this._TxtPath != null))
                {
                    this._TxtPath.TextChanged += value2;
                }
            }
        }

        internal virtual Button BrowseBtn
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._BrowseBtn;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler value2 = this.BrowseBtn_Click;
                if ((this._BrowseBtn != null))
                {
                    this._BrowseBtn.Click -= value2;
                }
                this._BrowseBtn = value;
                if ((this._BrowseBtn != null))
                {
                    this._BrowseBtn.Click += value2;
                }
            }
        }

        internal virtual Label LblQuality
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._LblQuality;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                this._LblQuality = value;
            }
        }

        internal virtual ComboBox CboQuality
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._CboQuality;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                this._CboQuality = value;
            }
        }

        internal virtual Button OkBtn
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._OkBtn;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler value2 = this.OkBtn_Click;
                if ((this._OkBtn != null))
                {
                    this._OkBtn.Click -= value2;
                }
                this._OkBtn = value;
                if ((this._OkBtn != null))
                {
                    this._OkBtn.Click += value2;
                }
            }
        }

        internal virtual Button CancelBtn
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._CancelBtn;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                EventHandler value2 = this.CancelBtn_Click;
                if ((this._CancelBtn != null))
                {
                    this._CancelBtn.Click -= value2;
                }
                this._CancelBtn = value;
                if ((this._CancelBtn != null))
                {
                    this._CancelBtn.Click += value2;
                }
            }
        }

        private void FrmSavePath_Load(object sender, EventArgs e)
        {
            // Setting Text here fires TxtPath_TextChanged, which fills CboQuality; nothing is
            // selected yet, so the remembered g_nMp3Oggindex picks the entry.
            TxtPath.Text = ModGlobal.g_savepath + ModGlobal.g_OriginalFileName + ".mp3";
        }

        // MP3 bitrates in kbps, or the OGG quality levels, as the file's extension asks.
        private void TxtPath_TextChanged(object sender, EventArgs e)
        {
            // Only a .ogg ending, in any letter case, switches to OGG labels; .wav and every other
            // ending get the MP3 bitrate list.
            bool isOgg = TxtPath.Text.EndsWith(".ogg", StringComparison.OrdinalIgnoreCase);
            // The current selection is captured before Clear empties the list. On the first fill
            // SelectedIndex is -1, so the stored g_nMp3Oggindex is used instead.
            int selected = CboQuality.SelectedIndex >= 0 ? CboQuality.SelectedIndex : ModGlobal.g_nMp3Oggindex;
            CboQuality.Items.Clear();
            for (int i = 0; i < Mp3Bitrates.Length; i++)
                CboQuality.Items.Add(isOgg ? "Quality " + OggQualities[i] : Conversions.ToString(Mp3Bitrates[i]) + " kbps");
            // The index is clamped to 0..13, so a stored -1 picks the first entry and 20 picks the
            // last. Switching from .mp3 to .ogg keeps the position, so 128 kbps at index 8 becomes
            // Quality 7.
            CboQuality.SelectedIndex = Math.Min(Math.Max(selected, 0), CboQuality.Items.Count - 1);
        }

        private void BrowseBtn_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog. Cancelling leaves TxtPath unchanged, while an
            // accepted name goes through TextChanged just like typed text.
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "MP3 files (*.mp3)|*.mp3|OGG files (*.ogg)|*.ogg|WAV files (*.wav)|*.wav";
                dialog.FileName = TxtPath.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    TxtPath.Text = dialog.FileName;
            }
        }

        private void OkBtn_Click(object sender, EventArgs e)
        {
            // g_strOriginalPath now holds the chosen output file. g_savepath gets its folder plus
            // a trailing separator, so the next Load can prefix it directly to a file name.
            ModGlobal.g_strOriginalPath = TxtPath.Text;
            ModGlobal.g_savepath = ModGlobal.GetForder(TxtPath.Text) + System.IO.Path.DirectorySeparatorChar;
            ModGlobal.g_nMp3Oggindex = CboQuality.SelectedIndex;
            // g_nMp3Ogg always takes the Mp3Bitrates entry at the chosen index, whatever the
            // extension: for example, 128 at index 8. g_nMp3Oggindex keeps that index for the next
            // Load.
            ModGlobal.g_nMp3Ogg = Mp3Bitrates[CboQuality.SelectedIndex];
            // The globals are set before Output_Converting is shown, so they are already in place
            // when that form opens; this dialog then closes.
            ModGlobal.Output_Converting.Show();
            Close();
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FrmSavePath_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The null-conditional call skips raising the event when no one has subscribed.
            MyformClosing?.Invoke();
        }
    }
}
