/*
 * Lists the books in Configuration\Books.xml in linked drop-downs, lets the user choose down to
 * the depth a subclass asks for, and writes the choice with its page images to an .XIB file. The
 * constructor trims the form to Depth rows. Load fills the book list, and each change of book or
 * volume refills the lists below it through Chosen, which walks the selected indexes down from the
 * document root. Export checks each required choice and the path, wraps a lone volume or chapter
 * in shallow copies of its parents, and passes the result to WriteXIB.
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
	/// Writes the chosen book to an .XIB file in the layout Form1.XIB_Import reads: a 128-byte
	/// header, an Int32 length and the index XML, then an Int32 length and the bytes of every page
	/// in document order. Export_Volume and Export_Chapter are this form with one or two more
	/// choices.
	/// </summary>
	public class Export_Book : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox BookCombo;
		private System.Windows.Forms.ComboBox VolumeCombo;
		private System.Windows.Forms.ComboBox ChapterCombo;
		private System.Windows.Forms.TextBox FileLocation;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button BrowseButton;
		private System.Windows.Forms.Button ExportButton;
		private System.Windows.Forms.SaveFileDialog Explorer;
		private System.ComponentModel.Container components = null;
		private XmlDocument BooksDoc;
		/// <summary>
		/// Indexed by level: 0 book, 1 volume, 2 chapter, matching Levels; all three stay here even
		/// after their rows leave the form.
		/// </summary>
		private ComboBox[] Combos;
		// Element names and the totals that count them, from the book down to the chapter.
		private static readonly string[] Levels = {"Book","Volume","Chapter"};
		private static readonly string[] Totals = {"TotalVolumes","TotalChapters"};
		/// <summary>
		/// Number of rows to choose, 1 to 3; Levels[Depth-1] is the element that gets exported.
		/// </summary>
		private int Depth;

		public Export_Book() : this(1)
		{
		}

		/// <summary>
		/// Depth 1 exports a book, 2 a volume and 3 a chapter; the rows below it are taken away.
		/// </summary>
		protected Export_Book(int Depth)
		{
			InitializeComponent();
			this.Depth = Depth;
			// Built after InitializeComponent, because the combo fields are null until it runs.
			Combos = new ComboBox[] {BookCombo,VolumeCombo,ChapterCombo};
			Label[] Labels = {label1,label2,label3};
			for(int Level = Depth;Level<3;Level++)
			{
				// Removing a row only takes it off the form; the combo still exists and keeps its
				// slot in Combos.
				Controls.Remove(Combos[Level]);
				Controls.Remove(Labels[Level]);
			}
			// Rows sit 40 pixels apart (24, 64, 104), so Depth 1 lifts the lower controls by 80,
			// Depth 2 by 40 and Depth 3 by nothing.
			int Rise = 40*(3-Depth);
			label4.Top -= Rise;
			FileLocation.Top -= Rise;
			BrowseButton.Top -= Rise;
			ExportButton.Top -= Rise;
			ClientSize = new Size(ClientSize.Width,ClientSize.Height-Rise);
			// For example, Depth 2 gives "Please Choose a Volume to Export".
			Text = "Please Choose a "+Levels[Depth-1]+" to Export";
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
			this.BookCombo = new System.Windows.Forms.ComboBox();
			this.VolumeCombo = new System.Windows.Forms.ComboBox();
			this.ChapterCombo = new System.Windows.Forms.ComboBox();
			this.FileLocation = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.BrowseButton = new System.Windows.Forms.Button();
			this.ExportButton = new System.Windows.Forms.Button();
			this.Explorer = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// BookCombo
			// 
			this.BookCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.BookCombo.Location = new System.Drawing.Point(136, 24);
			this.BookCombo.Name = "BookCombo";
			this.BookCombo.Size = new System.Drawing.Size(216, 21);
			this.BookCombo.TabIndex = 0;
			this.BookCombo.SelectedIndexChanged += new System.EventHandler(this.Combo_SelectedIndexChanged);
			// 
			// VolumeCombo
			// 
			this.VolumeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.VolumeCombo.Location = new System.Drawing.Point(136, 64);
			this.VolumeCombo.Name = "VolumeCombo";
			this.VolumeCombo.Size = new System.Drawing.Size(216, 21);
			this.VolumeCombo.TabIndex = 1;
			this.VolumeCombo.SelectedIndexChanged += new System.EventHandler(this.Combo_SelectedIndexChanged);
			// 
			// ChapterCombo
			// 
			this.ChapterCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ChapterCombo.Location = new System.Drawing.Point(136, 104);
			this.ChapterCombo.Name = "ChapterCombo";
			this.ChapterCombo.Size = new System.Drawing.Size(216, 21);
			this.ChapterCombo.TabIndex = 2;
			// 
			// FileLocation
			// 
			this.FileLocation.Location = new System.Drawing.Point(136, 144);
			this.FileLocation.Name = "FileLocation";
			this.FileLocation.Size = new System.Drawing.Size(216, 20);
			this.FileLocation.TabIndex = 3;
			this.FileLocation.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(28, 24);
			this.label1.Name = "label1";
			this.label1.TabIndex = 4;
			this.label1.Text = "Book";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(28, 64);
			this.label2.Name = "label2";
			this.label2.TabIndex = 5;
			this.label2.Text = "Volume";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(28, 104);
			this.label3.Name = "label3";
			this.label3.TabIndex = 6;
			this.label3.Text = "Chapter";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 144);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(120, 23);
			this.label4.TabIndex = 7;
			this.label4.Text = "Export File";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// BrowseButton
			// 
			this.BrowseButton.Location = new System.Drawing.Point(360, 144);
			this.BrowseButton.Name = "BrowseButton";
			this.BrowseButton.TabIndex = 8;
			this.BrowseButton.Text = "Browse";
			this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
			// 
			// ExportButton
			// 
			this.ExportButton.Location = new System.Drawing.Point(360, 176);
			this.ExportButton.Name = "ExportButton";
			this.ExportButton.TabIndex = 9;
			this.ExportButton.Text = "Export";
			this.ExportButton.Click += new System.EventHandler(this.ExportButton_Click);
			// 
			// Explorer
			// 
			this.Explorer.DefaultExt = "XIB";
			this.Explorer.Filter = "R.o.D. Export Files|*.XIB";
			// 
			// Export_Book
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(442, 208);
			this.Controls.Add(this.ExportButton);
			this.Controls.Add(this.BrowseButton);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.FileLocation);
			this.Controls.Add(this.ChapterCombo);
			this.Controls.Add(this.VolumeCombo);
			this.Controls.Add(this.BookCombo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "Export_Book";
			this.Load += new System.EventHandler(this.Export_Book_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void Export_Book_Load(object sender, System.EventArgs e)
		{
			try
			{
				BooksDoc = new XmlDocument();
				// The path is relative to the current directory, so the form depends on where the
				// process was started.
				BooksDoc.Load(Directory.GetCurrentDirectory()+"\\Configuration\\Books.xml");
			}
			catch(Exception)
			{
				MessageBox.Show("Error Parsing the Lib Source","Critical Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				this.Close();
				// Returning skips filling the book list from a document that failed to load.
				return;
			}
			// Chosen resolves list index i as the i-th Book child of the root, so these positions
			// agree only while every Book is a direct child of the root.
			foreach(XmlNode Book in BooksDoc.SelectNodes("//Book"))
				BookCombo.Items.Add(Book.Attributes["Name"].InnerText);
		}

		/// <summary>
		/// The node chosen in Combos[Level], found by position under the one chosen above it;
		/// null when nothing is chosen there.
		/// </summary>
		private XmlNode Chosen(int Level)
		{
			XmlNode Node = BooksDoc.DocumentElement;
			// Trace for Level 1, with book index 2 and volume index 0: root, then its third Book,
			// then that book's first Volume.
			for(int Step = 0;Step<=Level;Step++)
			{
				// An unchosen level anywhere above or at Level ends the walk with null.
				if(Combos[Step].SelectedIndex < 0)
					return null;
				Node = Node.SelectNodes("./"+Levels[Step])[Combos[Step].SelectedIndex];
			}
			return Node;
		}

		/// <summary>
		/// Choosing a book lists its volumes, and choosing a volume lists its chapters; the lists
		/// below are emptied first.
		/// </summary>
		private void Combo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Only BookCombo and VolumeCombo raise this event, so Level is 0 or 1 and Level+1
			// stays inside Levels and Combos.
			int Level = Array.IndexOf(Combos,sender);
			// Clearing the items also resets those lists' selections, so Chosen returns null for
			// them until the user picks again.
			for(int Below = Level+1;Below<3;Below++)
				Combos[Below].Items.Clear();
			XmlNode Node = Chosen(Level);
			if(Node != null)
				foreach(XmlNode Child in Node.SelectNodes("./"+Levels[Level+1]))
					Combos[Level+1].Items.Add(Child.Attributes["Name"].InnerText);
		}

		private void BrowseButton_Click(object sender, System.EventArgs e)
		{
			if(Explorer.ShowDialog() == DialogResult.OK)
				this.FileLocation.Text = Explorer.FileName;
		}

		private void ExportButton_Click(object sender, System.EventArgs e)
		{
			// Checked from the top down, so the message names the highest level that is still
			// missing.
			for(int Level = 0;Level<Depth;Level++)
			{
				if(Chosen(Level) == null)
				{
					MessageBox.Show("You need to select a "+Levels[Level],"Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;
				}
			}
			// Only emptiness is checked here; a bad path fails in WriteXIB and is reported by the
			// catch below.
			if(FileLocation.Text == "")
			{
				MessageBox.Show("You need to choose an Export File","Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}
			// A volume or chapter exported alone is wrapped in copies of its book (and volume)
			// that hold only it, numbered 1, so that it imports as a book of its own.
			XmlNode Index = Chosen(Depth-1).CloneNode(true);
			// Trace for Depth 3: the chapter is deep-copied; at Level 1 it becomes chapter 1 of a
			// childless volume copy with TotalChapters 1; at Level 0 that volume becomes volume 1
			// of a book copy with TotalVolumes 1. At Depth 1 the loop does not run.
			for(int Level = Depth-2;Level>=0;Level--)
			{
				// A shallow clone keeps the attributes but drops the children, which leaves out
				// the sibling volumes or chapters.
				XmlNode Outer = Chosen(Level).CloneNode(false);
				// Only Number and the totals change, and only on the copies. Names stay the same,
				// so WriteXIB still finds the pages in their real folders.
				Index.Attributes["Number"].Value = "1";
				Outer.Attributes[Totals[Level]].Value = "1";
				Outer.AppendChild(Index);
				Index = Outer;
			}
			try
			{
				WriteXIB(Index,FileLocation.Text);
			}
			catch(Exception Error)
			{
				MessageBox.Show(Error.Message,"XIB Export Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			// The form closes only on success; after an error it stays open so another path can be
			// tried.
			this.Close();
		}

		private static void WriteXIB(XmlNode Book,string FileName)
		{
			// The array is Form1.UHeader bytes long; the first six bytes hold Form1's values and
			// the rest stay zero.
			byte[] header = new byte[Form1.UHeader];
			header[0] = Form1.UVersion;
			header[1] = Form1.LVersion;
			header[2] = Form1.UHeader;
			header[3] = Form1.LHeader;
			header[4] = Form1.DRM;
			header[5] = Form1.Encryption;
			// The length written next is the UTF-8 byte count, which can exceed the character
			// count for non-ASCII names.
			byte[] Index = System.Text.Encoding.UTF8.GetBytes(Book.OuterXml);
			// FileMode.Create replaces any existing file at that path.
			using(BinaryWriter Writer = new BinaryWriter(new FileStream(FileName,FileMode.Create)))
			{
				Writer.Write(header);
				// BinaryWriter writes an Int32 as four little-endian bytes.
				Writer.Write(Index.Length);
				Writer.Write(Index);
				// The query runs in document order, the same order as the Page elements in the
				// index, so the n-th data block belongs to the n-th Page.
				foreach(XmlNode Page in Book.SelectNodes("./Volume/Chapter/Page"))
				{
					// Builds .\Books\book\volume\chapter\file from the names in the index. A page
					// that can't be read throws here, and ExportButton_Click shows the error.
					byte[] Data = File.ReadAllBytes(@".\Books\"+Book.Attributes["Name"].InnerText+
						@"\"+Page.ParentNode.ParentNode.Attributes["Name"].InnerText+
						@"\"+Page.ParentNode.Attributes["Name"].InnerText+@"\"+Page.InnerText);
					Writer.Write(Data.Length);
					Writer.Write(Data);
				}
			}
		}
	}
}
