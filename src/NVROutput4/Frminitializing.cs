/*
 * A borderless, topmost splash form that uses co_bg3.png from the ModGlobal.g_backImage folder as
 * its background once it loads. Every instance is also recorded as a weak reference in a shared
 * list. Disposing the form releases the loaded image along with any components.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
namespace NVROutput4
{
	[DesignerGenerated()]
	public class Frminitializing : Form
	{
		private System.ComponentModel.IContainer components;
		private static System.Collections.Generic.List<System.WeakReference> __ENCList = new System.Collections.Generic.List<System.WeakReference>();
		[System.Diagnostics.DebuggerNonUserCode()]
		public Frminitializing()
		{
			this.Load += new System.EventHandler(this.Frminitializing_Load);
			__ENCAddToList(this);
			this.InitializeComponent();
		}
		[System.Diagnostics.DebuggerNonUserCode()]
		private static void __ENCAddToList(object value)
		{
			// The list itself is the lock. When Count reaches Capacity, dead references are
			// compacted out and Capacity is cut to the survivors before adding: with capacity 4
			// and two dead entries, two remain, capacity becomes 2, and the Add grows it again; if
			// all four are alive, the Add doubles capacity to 8.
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
				// Image.FromFile keeps its file open until the image is disposed, so the
				// background loaded on Load is released here.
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
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(Frminitializing));
			this.SuspendLayout();
			//
			//Frminitializing
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(419, 172);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Frminitializing";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Frminitializing";
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		private void Frminitializing_Load(System.Object sender, System.EventArgs e)
		{
			// g_backImage is joined by plain concatenation, so it must be empty or end with a path
			// separator; a missing file throws out of Load.
			this.BackgroundImage = System.Drawing.Image.FromFile(ModGlobal.g_backImage + "co_bg3.png");
		}
	}

}
