/*
 * Shows Configuration\Settings.xml in the form's controls when it opens and, on Save, writes each
 * control back to its node and closes. The document loaded in General_Settings_Load is kept in
 * Prefs, so Save rewrites only the seven nodes it sets and keeps everything else in the file. The
 * Cancel button writes nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace Manga_Reader
{
	/// <summary>
	/// Edits Configuration\Settings.xml. Saving sets VisibleState, and Form1 applies the new
	/// values through SetPrefs when it gets the focus back.
	/// </summary>
	public class General_Settings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox ModeCombo;
		private System.Windows.Forms.CheckBox MouseCheck;
		private System.Windows.Forms.CheckBox EscCheck;
		private System.Windows.Forms.NumericUpDown BufferSize;
		private System.Windows.Forms.ComboBox ThreadCombo;
		private System.Windows.Forms.CheckBox VolumeCheck;
		private System.Windows.Forms.CheckBox ChapterCheck;
		private System.Windows.Forms.Button SaveButton;
		private System.Windows.Forms.Button CloseButton;
		private System.ComponentModel.Container components = null;
		private XmlDocument Prefs;
		/// <summary>
		/// Read and reset by the caller through VisibleState.
		/// </summary>
		private bool Saved;

		public General_Settings()
		{
			InitializeComponent();
			Saved = false;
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.ModeCombo = new System.Windows.Forms.ComboBox();
			this.MouseCheck = new System.Windows.Forms.CheckBox();
			this.EscCheck = new System.Windows.Forms.CheckBox();
			this.BufferSize = new System.Windows.Forms.NumericUpDown();
			this.ThreadCombo = new System.Windows.Forms.ComboBox();
			this.VolumeCheck = new System.Windows.Forms.CheckBox();
			this.ChapterCheck = new System.Windows.Forms.CheckBox();
			this.SaveButton = new System.Windows.Forms.Button();
			this.CloseButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.BufferSize)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Full Screen Mode";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ModeCombo
			// 
			this.ModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ModeCombo.Items.AddRange(new object[] {
														   "Button",
														   "Free"});
			this.ModeCombo.Location = new System.Drawing.Point(152, 16);
			this.ModeCombo.Name = "ModeCombo";
			this.ModeCombo.Size = new System.Drawing.Size(160, 21);
			this.ModeCombo.TabIndex = 1;
			// 
			// MouseCheck
			// 
			this.MouseCheck.Location = new System.Drawing.Point(152, 48);
			this.MouseCheck.Name = "MouseCheck";
			this.MouseCheck.Size = new System.Drawing.Size(240, 24);
			this.MouseCheck.TabIndex = 2;
			this.MouseCheck.Text = "Middle button closes full screen";
			// 
			// EscCheck
			// 
			this.EscCheck.Location = new System.Drawing.Point(152, 72);
			this.EscCheck.Name = "EscCheck";
			this.EscCheck.Size = new System.Drawing.Size(240, 24);
			this.EscCheck.TabIndex = 3;
			this.EscCheck.Text = "Esc closes full screen";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 112);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(136, 23);
			this.label2.TabIndex = 4;
			this.label2.Text = "Import Buffer (MB)";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// BufferSize
			// 
			this.BufferSize.Location = new System.Drawing.Point(152, 112);
			this.BufferSize.Maximum = 1024;
			this.BufferSize.Minimum = 1;
			this.BufferSize.Name = "BufferSize";
			this.BufferSize.Size = new System.Drawing.Size(80, 20);
			this.BufferSize.TabIndex = 5;
			this.BufferSize.Value = 8;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 144);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(136, 23);
			this.label3.TabIndex = 6;
			this.label3.Text = "Import Thread Priority";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ThreadCombo
			// 
			this.ThreadCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ThreadCombo.Items.AddRange(new object[] {
															 "Lowest",
															 "Below Normal",
															 "Normal",
															 "Above Normal"});
			this.ThreadCombo.Location = new System.Drawing.Point(152, 144);
			this.ThreadCombo.Name = "ThreadCombo";
			this.ThreadCombo.Size = new System.Drawing.Size(160, 21);
			this.ThreadCombo.TabIndex = 7;
			// 
			// VolumeCheck
			// 
			this.VolumeCheck.Location = new System.Drawing.Point(152, 176);
			this.VolumeCheck.Name = "VolumeCheck";
			this.VolumeCheck.Size = new System.Drawing.Size(240, 24);
			this.VolumeCheck.TabIndex = 8;
			this.VolumeCheck.Text = "Roman numerals for volumes";
			// 
			// ChapterCheck
			// 
			this.ChapterCheck.Location = new System.Drawing.Point(152, 200);
			this.ChapterCheck.Name = "ChapterCheck";
			this.ChapterCheck.Size = new System.Drawing.Size(240, 24);
			this.ChapterCheck.TabIndex = 9;
			this.ChapterCheck.Text = "Roman numerals for chapters";
			// 
			// SaveButton
			// 
			this.SaveButton.Location = new System.Drawing.Point(232, 240);
			this.SaveButton.Name = "SaveButton";
			this.SaveButton.TabIndex = 10;
			this.SaveButton.Text = "Save";
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			// 
			// CloseButton
			// 
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(320, 240);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.TabIndex = 11;
			this.CloseButton.Text = "Cancel";
			// 
			// General_Settings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(408, 272);
			this.Controls.Add(this.CloseButton);
			this.Controls.Add(this.SaveButton);
			this.Controls.Add(this.ChapterCheck);
			this.Controls.Add(this.VolumeCheck);
			this.Controls.Add(this.ThreadCombo);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.BufferSize);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.EscCheck);
			this.Controls.Add(this.MouseCheck);
			this.Controls.Add(this.ModeCombo);
			this.Controls.Add(this.label1);
			this.CancelButton = this.CloseButton;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "General_Settings";
			this.Text = "General Settings";
			this.Load += new System.EventHandler(this.General_Settings_Load);
			((System.ComponentModel.ISupportInitialize)(this.BufferSize)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the values in Settings.xml, with the same readings as Form1.SetPrefs.
		/// </summary>
		private void General_Settings_Load(object sender, System.EventArgs e)
		{
			try
			{
				Prefs = new XmlDocument();
				Prefs.Load(Directory.GetCurrentDirectory()+"\\Configuration\\Settings.xml");
				// Any text other than "Button" selects Free. A missing node throws
				// NullReferenceException, which the catch below reports.
				if(Prefs.SelectSingleNode("//Full/Mode").InnerText == "Button")
					ModeCombo.SelectedIndex = 0;
				else
					ModeCombo.SelectedIndex = 1;
				// Mouse is checked unless the text is exactly "False", while Esc and the numeral
				// boxes need exactly "True", so unexpected text has opposite effects on them.
				MouseCheck.Checked = Prefs.SelectSingleNode("//Full/Mouse").InnerText != "False";
				EscCheck.Checked = Prefs.SelectSingleNode("//Full/Esc").InnerText == "True";
				// Text that isn't a number throws FormatException, and a value outside 1 to 1024
				// is rejected by the NumericUpDown; both end in the catch.
				BufferSize.Value = Convert.ToInt32(Prefs.SelectSingleNode("//General/Buffer").InnerText);
				// Unknown text gives IndexOf -1, which Math.Max turns into 0, so it shows as
				// Lowest.
				ThreadCombo.SelectedIndex = Math.Max(0,ThreadCombo.Items.IndexOf(Prefs.SelectSingleNode("//General/Thread").InnerText));
				VolumeCheck.Checked = Prefs.SelectSingleNode("//General/Volume").InnerText == "True";
				ChapterCheck.Checked = Prefs.SelectSingleNode("//General/Chapter").InnerText == "True";
			}
			catch(Exception Error)
			{
				MessageBox.Show(Error.Message,"Preference Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				this.Close();
			}
		}

		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			// Saves the item text ("Button" or "Free", or for Thread e.g. "Below Normal"), the
			// same strings Load compares and looks up.
			Prefs.SelectSingleNode("//Full/Mode").InnerText = ModeCombo.Text;
			// bool.ToString gives "True" or "False", the exact forms Load tests for.
			Prefs.SelectSingleNode("//Full/Mouse").InnerText = MouseCheck.Checked.ToString();
			Prefs.SelectSingleNode("//Full/Esc").InnerText = EscCheck.Checked.ToString();
			// The decimal prints as a whole number such as "8", which Convert.ToInt32 reads back
			// on the next Load.
			Prefs.SelectSingleNode("//General/Buffer").InnerText = BufferSize.Value.ToString();
			Prefs.SelectSingleNode("//General/Thread").InnerText = ThreadCombo.Text;
			Prefs.SelectSingleNode("//General/Volume").InnerText = VolumeCheck.Checked.ToString();
			Prefs.SelectSingleNode("//General/Chapter").InnerText = ChapterCheck.Checked.ToString();
			Prefs.Save(Directory.GetCurrentDirectory()+"\\Configuration\\Settings.xml");
			// Set only after the file is written, so a failed Save leaves VisibleState false.
			Saved = true;
			this.Close();
		}

		/// <summary>
		/// True once the settings are saved; Form1 reapplies them and sets it back to false.
		/// </summary>
		public bool VisibleState
		{
			get {return Saved;}
			set {Saved = value;}
		}
	}
}
