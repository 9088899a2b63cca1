/*
 * Asks how many parts a long text should be converted in, then cuts ModGlobal.g_strReviseText into
 * that many pieces and passes them on. On Load the spin box is preset to one part per PartLength
 * characters, rounded up. OK runs the cut, using ModDisplay.GetEndPos to move each break to just
 * past a sentence separator. It stores the pieces, their count and their start offsets in
 * ModGlobal, then shows ModGlobal.output_FrmSavePath and closes, so ModGlobal.NewForms must have
 * run first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace NVROutput4
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class FrmSplit : Form
    {
        /// <summary>
        /// Characters per part, used only for the count suggested on Load; the cut itself divides
        /// the text by the chosen number of parts.
        /// </summary>
        public const int PartLength = 100000;

        private System.ComponentModel.IContainer components;
        [AccessedThroughProperty("LblParts")]
        private Label _LblParts;
        [AccessedThroughProperty("NumParts")]
        private NumericUpDown _NumParts;
        [AccessedThroughProperty("OkBtn")]
        private Button _OkBtn;
        [AccessedThroughProperty("CancelBtn")]
        private Button _CancelBtn;

        public FrmSplit()
        {
            // The handler is attached before InitializeComponent, and the button properties below
            // hook their Click handlers when InitializeComponent assigns the buttons.
            Load += FrmSplit_Load;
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
            this.LblParts = new System.Windows.Forms.Label();
            this.NumParts = new System.Windows.Forms.NumericUpDown();
            this.OkBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.NumParts)).BeginInit();
            this.SuspendLayout();
            //
            //LblParts
            //
            this.LblParts.AutoSize = true;
            this.LblParts.Location = new System.Drawing.Point(12, 30);
            this.LblParts.Name = "LblParts";
            this.LblParts.Text = "The text is long. Convert it in parts:";
            //
            //NumParts
            //
            this.NumParts.Location = new System.Drawing.Point(260, 27);
            this.NumParts.Minimum = 1;
            this.NumParts.Maximum = 10000;
            this.NumParts.Name = "NumParts";
            this.NumParts.Size = new System.Drawing.Size(80, 21);
            this.NumParts.TabIndex = 0;
            //
            //OkBtn
            //
            this.OkBtn.Location = new System.Drawing.Point(240, 130);
            this.OkBtn.Name = "OkBtn";
            this.OkBtn.Size = new System.Drawing.Size(80, 28);
            this.OkBtn.TabIndex = 1;
            this.OkBtn.Text = "OK";
            //
            //CancelBtn
            //
            this.CancelBtn.Location = new System.Drawing.Point(326, 130);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(80, 28);
            this.CancelBtn.TabIndex = 2;
            this.CancelBtn.Text = "Cancel";
            //
            //FrmSplit
            //
            this.AcceptButton = this.OkBtn;
            this.CancelButton = this.CancelBtn;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(419, 172);
            this.Controls.Add(this.LblParts);
            this.Controls.Add(this.NumParts);
            this.Controls.Add(this.OkBtn);
            this.Controls.Add(this.CancelBtn);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmSplit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Split the text";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.NumParts)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal virtual Label LblParts
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._LblParts;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                this._LblParts = value;
            }
        }

        internal virtual NumericUpDown NumParts
        {
            [DebuggerNonUserCode()]
            get
            {
                return this._NumParts;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                this._NumParts = value;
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
                // Taking the handler off the old button and putting it on the new one keeps
                // exactly one Click subscription, whichever button is assigned, including null.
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

        private void FrmSplit_Load(object sender, EventArgs e)
        {
            // Ceiling division: 250,000 characters gives (250000 + 99999) / 100000 = 3 parts;
            // empty text gives 0, which is raised to the spin box minimum of 1.
            NumParts.Value = Math.Max(1, (ModGlobal.g_strReviseText.Length + PartLength - 1) / PartLength);
        }

        // Cuts the text into about equal parts, each ending at a sentence end.
        private void OkBtn_Click(object sender, EventArgs e)
        {
            string text = ModGlobal.g_strReviseText;
            int parts = (int)NumParts.Value;
            List<string> splitText = new List<string>();
            List<int> startPos = new List<int>();
            long start = 0;
            while (start < text.Length)
            {
                // Once parts - 1 pieces exist, the last one takes the rest. Otherwise the target
                // is start plus an even share: 250,000 characters in 3 parts aim at start +
                // 83,333, and GetEndPos moves that to just past the next separator it accepts.
                long end = splitText.Count == parts - 1 ? text.Length : ModDisplay.GetEndPos(text, start + text.Length / parts);
                // GetEndPos returns 0 when no separator follows the target, so the remaining text
                // becomes one final piece and fewer parts than chosen can result.
                if (end <= start)
                    end = text.Length;
                // Offsets are 0-based and line up index for index with the pieces; empty text
                // leaves both lists empty.
                startPos.Add((int)start);
                splitText.Add(text.Substring((int)start, (int)(end - start)));
                start = end;
            }
            ModGlobal.g_nSplitNum = splitText.Count;
            ModGlobal.g_strSplitText = splitText.ToArray();
            ModGlobal.g_nStartPos = startPos.ToArray();
            ModGlobal.output_FrmSavePath.Show();
            Close();
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
