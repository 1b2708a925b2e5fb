using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Manga_Reader
{
	/// <summary>
	/// Quick_Import with a progress bar: shown modally while a worker thread copies the files of a
	/// book, volume or chapter into the library.
	/// </summary>
	public class Import_Progress : Quick_Import
	{
		private System.Windows.Forms.ProgressBar progressBar1;
		private bool Done;

		public Import_Progress()
		{
			InitializeComponent();
			Done = false;
		}

		private void InitializeComponent()
		{
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(16, 64);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(288, 16);
			this.progressBar1.TabIndex = 2;
			// 
			// Import_Progress
			// 
			this.Controls.Add(this.progressBar1);
			this.Name = "Import_Progress";
			this.Text = "Importing your Manga";
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The number of files expected, the progress bar's maximum.
		/// </summary>
		public int MaxFiles
		{
			set {progressBar1.Maximum = value;}
		}

		/// <summary>
		/// The count of files copied so far, set from the worker.
		/// </summary>
		public new int Items_Added
		{
			get {return base.Items_Added;}
			set
			{
				if(InvokeRequired)
					BeginInvoke(new MethodInvoker(delegate { Items_Added = value; }));
				else
				{
					base.Items_Added = value;
					progressBar1.Value = Math.Min(value,progressBar1.Maximum);
				}
			}
		}

		public int IncrementFiles
		{
			set {Items_Added = value;}
		}

		/// <summary>
		/// Set by the worker once the catalogue is saved.
		/// </summary>
		public bool Exit
		{
			get {return Done;}
			set {Done = value;}
		}
	}
}
