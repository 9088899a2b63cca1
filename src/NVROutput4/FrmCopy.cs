/*
 * A borderless, always-on-top dialog that offers to open the folder holding
 * ModGlobal.g_strOriginalPath in Explorer, or to close. On Load it paints its background and
 * button skins from image files under ModGlobal.g_backImage. The property setters for Panel1,
 * closebtn and NaIconButton1 wire their event handlers as InitializeComponent assigns each
 * control. Because the form has no title bar, dragging the top panel with the left button moves
 * the window through ModGlobal.DragForm.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace NVROutput4
{
	[DesignerGenerated()]
	public class FrmCopy : Form
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Weak references to every constructed FrmCopy, shared by all instances and guarded by a
		/// Monitor lock on the list itself; being weak, they let closed forms still be collected.
		/// </summary>
		private static System.Collections.Generic.List<System.WeakReference> __ENCList = new System.Collections.Generic.List<System.WeakReference>();
		[System.Diagnostics.DebuggerNonUserCode()]
		public FrmCopy()
		{
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmCopy_FormClosed);
			this.Load += new System.EventHandler(this.FrmCopy_Load);
			__ENCAddToList(this);
			this.InitializeComponent();
		}
		/// <summary>
		/// Adds the instance to __ENCList. When the list is full (Count equals Capacity), dead
		/// references are first squeezed to the front and trimmed, so the list does not grow
		/// without bound. Example: capacity 4 holding alive, dead, alive, dead gives newIndex 2,
		/// then RemoveRange(2, 2) and Capacity 2 before the add.
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode()]
		private static void __ENCAddToList(object value)
		{
			System.Collections.Generic.List<System.WeakReference> list = __ENCList;
			bool lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(list, ref lockTaken);
				if (__ENCList.Count == __ENCList.Capacity)
				{
					int newIndex = 0;
					int loopTo = __ENCList.Count - 1;
					for (int index = 0; index <= loopTo; index = checked(index + 1))
					{
						System.WeakReference wr = __ENCList[index];
						if (wr.IsAlive)
						{
							if (index != newIndex)
								__ENCList[newIndex] = __ENCList[index];
							newIndex = checked(newIndex + 1);
						}
					}
					__ENCList.RemoveRange(newIndex, checked(__ENCList.Count - newIndex));
					// Shrinking Capacity to Count makes the next Add grow the list, so compaction
					// runs again only once the live set has filled the new capacity.
					__ENCList.Capacity = __ENCList.Count;
				}
				__ENCList.Add(new System.WeakReference(System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(value)));
			}
			finally
			{
				if (lockTaken)
					System.Threading.Monitor.Exit(list);
			}
		}

		[System.Diagnostics.DebuggerNonUserCode()]
		// Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
				// The background is loaded with Image.FromFile in FrmCopy_Load and belongs only to
				// this form, so it is disposed here; Image.FromFile keeps the file open until the
				// image is disposed.
				if (disposing && this.BackgroundImage != null)
					this.BackgroundImage.Dispose();
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			NaTexturedButton.ImageGroup __DefaultImageGroup = new NaTexturedButton.ImageGroup();
			NaTexturedButton.ImageGroup __DefaultImageGroup1 = new NaTexturedButton.ImageGroup();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCopy));
			this.Panel1 = new System.Windows.Forms.Panel();
			this.NaIconButton1 = new NaTexturedButton();
			this.closebtn = new NaTexturedButton();
			this.Panel1.SuspendLayout();
			this.SuspendLayout();
			//
			//Panel1
			//
			this.Panel1.BackColor = System.Drawing.Color.Transparent;
			this.Panel1.Controls.Add(this._closebtn);
			this.Panel1.Location = new System.Drawing.Point(0, 0);
			this.Panel1.Margin = new System.Windows.Forms.Padding(0);
			this.Panel1.Name = "Panel1";
			this.Panel1.Size = new System.Drawing.Size(419, 55);
			this.Panel1.TabIndex = 25;
			//
			//NaIconButton1
			//
			this._NaIconButton1.Cursor = System.Windows.Forms.Cursors.Hand;
			__DefaultImageGroup.DisableImagePath = null;
			__DefaultImageGroup.DownImagePath = null;
			__DefaultImageGroup.HoverImagePath = null;
			__DefaultImageGroup.NormalImagePath = null;
			__DefaultImageGroup.NotifyImagePath = null;
			__DefaultImageGroup.SelectedImagePath = null;
			this._NaIconButton1.DefaultImageGroup = __DefaultImageGroup;
			this._NaIconButton1.IsNotify = false;
			this._NaIconButton1.IsSelected = false;
			this._NaIconButton1.Location = new System.Drawing.Point(290, 96);
			this._NaIconButton1.Name = "NaIconButton1";
			this._NaIconButton1.Size = new System.Drawing.Size(100, 36);
			this._NaIconButton1.TabIndex = 43;
			this._NaIconButton1.UseVisualStyleBackColor = true;
			//
			//closebtn
			//
			this._closebtn.Cursor = System.Windows.Forms.Cursors.Hand;
			__DefaultImageGroup1.DisableImagePath = null;
			__DefaultImageGroup1.DownImagePath = null;
			__DefaultImageGroup1.HoverImagePath = null;
			__DefaultImageGroup1.NormalImagePath = null;
			__DefaultImageGroup1.NotifyImagePath = null;
			__DefaultImageGroup1.SelectedImagePath = null;
			this._closebtn.DefaultImageGroup = __DefaultImageGroup1;
			this._closebtn.IsNotify = false;
			this._closebtn.IsSelected = false;
			this._closebtn.Location = new System.Drawing.Point(377, 12);
			this._closebtn.Name = "closebtn";
			this._closebtn.Size = new System.Drawing.Size(30, 30);
			this._closebtn.TabIndex = 42;
			this._closebtn.UseVisualStyleBackColor = true;
			//
			//FrmCopy
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(419, 172);
			this.Controls.Add(this._NaIconButton1);
			this.Controls.Add(this.Panel1);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.0F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmCopy";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FrmCopy";
			this.TopMost = true;
			this.Panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Panel _Panel1;

		internal virtual System.Windows.Forms.Panel Panel1
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return _Panel1;
			}
			[System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// The handler is detached from the outgoing control before the new one is stored
				// and attached. Swapping or nulling a control therefore never leaves a handler on
				// the old instance; closebtn and NaIconButton1 follow the same pattern.
				System.Windows.Forms.MouseEventHandler value1 = new System.Windows.Forms.MouseEventHandler(this.Panel1_MouseDown);
				if (_Panel1 != null)
				{
					_Panel1.MouseDown -= value1;
				}
				_Panel1 = value;
				if (_Panel1 != null)
				{
					_Panel1.MouseDown += value1;
				}
			}
		}

		private NaTexturedButton _closebtn;

		internal virtual NaTexturedButton closebtn
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return _closebtn;
			}
			[System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value1 = new EventHandler(this.closebtn_Click);
				if (_closebtn != null)
				{
					_closebtn.Click -= value1;
				}
				_closebtn = value;
				if (_closebtn != null)
				{
					_closebtn.Click += value1;
				}
			}
		}

		private NaTexturedButton _NaIconButton1;

		internal virtual NaTexturedButton NaIconButton1
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get
			{
				return _NaIconButton1;
			}
			[System.Diagnostics.DebuggerNonUserCode(), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value1 = new EventHandler(this.NaIconButton1_Click);
				if (_NaIconButton1 != null)
				{
					_NaIconButton1.Click -= value1;
				}
				_NaIconButton1 = value;
				if (_NaIconButton1 != null)
				{
					_NaIconButton1.Click += value1;
				}
			}
		}

		string m_strCopyPath;
		string m_strRevisePath;
		private void NaIconButton1_Click(System.Object sender, System.EventArgs e)
		{
			string strForder;
			strForder = ModGlobal.GetForder(ModGlobal.g_strOriginalPath);
			// The folder is wrapped in double quotes so that a path with spaces reaches explorer
			// as one argument; the dialog closes right after launching it.
			Interaction.Shell("explorer " + '"' + strForder + '"', AppWinStyle.NormalFocus);
			Close();
		}

		private void FrmCopy_FormClosed(System.Object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
		}

		private void FrmCopy_Load(System.Object sender, System.EventArgs e)
		{
			// g_backImage is used as a plain prefix, so it must end with a path separator for
			// these file names to resolve.
			this.BackgroundImage = System.Drawing.Image.FromFile(ModGlobal.g_backImage + "co_bg1.png");
			closebtn.SetImage(ModGlobal.g_backImage + "close_on.png", ModGlobal.g_backImage + "close_up.png", ModGlobal.g_backImage + "close_down.png", null, null, null);
			NaIconButton1.SetImage(ModGlobal.g_backImage + "co_open_on.png", ModGlobal.g_backImage + "co_open_up.png", ModGlobal.g_backImage + "co_open_down.png", null, null, null);
		}
		private void closebtn_Click(System.Object sender, System.EventArgs e)
		{
			Close();
		}
		private void Panel1_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Control.MouseButtons reads the live button state rather than e.Button, so only a
			// left press starts the drag.
			if (Control.MouseButtons == MouseButtons.Left)
				ModGlobal.DragForm(this);
		}
	}

}
