using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace Manga_Reader
{
	public class Quick_Import : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.ComponentModel.Container components = null;
		private bool Finished;

		public Quick_Import()
		{
			InitializeComponent();
			// The handle belongs to the thread that shows the dialog, so a worker's Hide can be
			// passed back to it.
			CreateHandle();
		}

		/// <summary>
		/// The import workers hide this dialog when they are done, at times before ShowDialog has
		/// shown it, and Mono drops the Hide of a form that is not visible. A worker's Hide is
		/// passed to the dialog's own thread and, if the dialog is not shown yet, kept until it is.
		/// </summary>
		public new void Hide()
		{
			if(InvokeRequired)
				BeginInvoke(new MethodInvoker(delegate { Finished = true; base.Hide(); }));
			else
				base.Hide();
		}

		/// <summary>
		/// A worker's message, shown on the dialog's thread: under Mono a message box of the
		/// worker's own is disabled by the dialog's ShowDialog if it comes first, and can't be
		/// closed, so the dialog would stay up for good.
		/// </summary>
		public void ShowMessage(string Text,string Caption,MessageBoxIcon Icon)
		{
			Invoke(new MethodInvoker(delegate
			{
				MessageBox.Show(Text,Caption,MessageBoxButtons.OK,Icon);
			}));
		}

		/// <summary>
		/// An import worker whose failure is shown and ends the dialog, where an exception left on
		/// the worker's thread would end the program.
		/// </summary>
		public ThreadStart Guard(ThreadStart Import,string Caption)
		{
			return delegate
			{
				try
				{
					Import();
				}
				catch(Exception Error)
				{
					ShowMessage(Error.Message,Caption,MessageBoxIcon.Error);
					Hide();
				}
			};
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if(Finished)
				base.Hide();
		}

		/// <summary>
		/// A modal dialog hidden without a result leaves the other windows disabled under Mono, so
		/// hiding it also gives it one.
		/// </summary>
		protected override void SetVisibleCore(bool value)
		{
			if(!value && Modal)
				DialogResult = DialogResult.Cancel;
			base.SetVisibleCore(value);
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Quick_Import));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(16, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Items Imported So Far";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Location = new System.Drawing.Point(160, 32);
			this.label2.Name = "label2";
			this.label2.TabIndex = 1;
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Quick_Import
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 94);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Quick_Import";
			this.Text = "Quick Importing your Manga";
			this.Load += new System.EventHandler(this.Quick_Import_Load);
			this.ResumeLayout(false);

		}

		private void Quick_Import_Load(object sender, System.EventArgs e)
		{
		
		}

		public int Items_Added
		{
			get 
			{
				// Only valid after Items_Added has been set, because the label starts without text
				// and this parses it back into an int.
				return Convert.ToInt32(label2.Text);
			}
			set 
			{
				// The label text is the only storage for the count. A worker's count is passed to
				// the dialog's own thread.
				if(InvokeRequired)
					BeginInvoke(new MethodInvoker(delegate { Items_Added = value; }));
				else
					label2.Text=value.ToString();
			}
		}
	}
}
