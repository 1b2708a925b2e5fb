/*
 * Imports a folder as a new volume of a book listed in Configuration\Books.xml under the working
 * directory. On load the form reads that XML into BooksDoc and fills the book list. button1_Click
 * checks that the chosen folder holds chapter subfolders with files, counts the files for
 * progress, and starts ImportVolume on a worker thread. The UI thread then blocks in the
 * Import_Progress dialog, and timer1 polls Status.Exit to close that dialog. The worker copies
 * covers and renamed pages into Books\<book>\<volume>\<chapter>, appends Volume, Chapter and Page
 * nodes to BooksDoc, and saves it, so ChosenPath, ChosenBook, BooksDoc and Status are shared
 * across both threads.
 */
using System;
using System.IO;
using System.Xml;
using System.Threading;
using System.Windows.Forms;

namespace Manga_Reader
{
	public class Book_Selector : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox BookSelection;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button BrowseButton;
		private System.Windows.Forms.FolderBrowserDialog ExplorerBrowser;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// RomanChapter and RomanVolume make ImportVolume name new chapters and volumes with
		/// RomanNumber instead of decimal digits.
		/// </summary>
		private bool Roman,RomanChapter,RomanVolume;
		private Import_Progress Status;
		private XmlDocument BooksDoc;
		/// <summary>
		/// Success is exposed as HiddenVolume and becomes true only once an import thread has been
		/// started.
		/// </summary>
		private bool Success,clearPageThumb;
		#region Data Members
		public bool HiddenVolume
		{
			get {return Success;} 
			set {Success = value;}
		}
		public bool RomanChapters
		{
			get {return RomanChapter;} 
			set {RomanChapter = value;}
		}
		public bool RomanVolumes
		{
			get {return RomanVolume;} 
			set {RomanVolume = value;}
		}
		/// <summary>
		/// Levels 1 to 4 map to Lowest, BelowNormal, Normal and AboveNormal in button1_Click; any
		/// other value leaves the thread at its default Normal priority.
		/// </summary>
		public int ThreadPriority
		{
			get {return ThreadLevel;}
			set {ThreadLevel = value;}
		}
		#endregion

		/// <summary>
		/// MaxFiles is the number of files the import is expected to copy, handed to Status as the
		/// progress total.
		/// </summary>
		int MaxFiles,ThreadLevel;
		// The choices as button1_Click read them, for the worker, which may not read the controls.
		string ChosenPath,ChosenBook;

		public Book_Selector()
		{
			RomanChapter = RomanVolume = Roman = false;
			MaxFiles = 0;
			ThreadLevel = 0;
			Success = false;
			InitializeComponent();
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
            System.Resources.ResourceManager resources = new
                      System.Resources.ResourceManager(typeof(Book_Selector));
            this.components = new System.ComponentModel.Container();
			this.BookSelection = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.BrowseButton = new System.Windows.Forms.Button();
			this.ExplorerBrowser = new System.Windows.Forms.FolderBrowserDialog();
			this.label2 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.button1 = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// BookSelection
			// 
			this.BookSelection.Location = new System.Drawing.Point(192, 32);
			this.BookSelection.Name = "BookSelection";
			this.BookSelection.Size = new System.Drawing.Size(264, 21);
			this.BookSelection.Sorted = true;
			this.BookSelection.TabIndex = 5;
            this.BookSelection.TabStop = false;
            this.BookSelection.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.BookSelection_KeyPress);
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(8, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(176, 24);
			this.label1.TabIndex = 3;
			this.label1.Text = "What book do you want add to";
			// 
			// BrowseButton
			// 
			this.BrowseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.BrowseButton.Location = new System.Drawing.Point(400, 72);
			this.BrowseButton.Name = "BrowseButton";
			this.BrowseButton.TabIndex = 1;
			this.BrowseButton.Text = "Browse";
			this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
			// 
			// ExplorerBrowser
			// 
			this.ExplorerBrowser.ShowNewFolderButton = false;
			// 
			// label2
			// 
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Location = new System.Drawing.Point(8, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(176, 24);
			this.label2.TabIndex = 4;
			this.label2.Text = "Location of the Volume Root";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(192, 72);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(200, 20);
			this.textBox1.TabIndex = 0;
			this.textBox1.Text = "";
			// 
			// button1
			// 
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button1.Location = new System.Drawing.Point(400, 112);
			this.button1.Name = "button1";
			this.button1.TabIndex = 2;
			this.button1.Text = "Import";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// Book_Selector
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(482, 144);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.BrowseButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.BookSelection);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Book_Selector";
			this.Text = "Please Choose What Book To Add To";
			this.Load += new System.EventHandler(this.Book_Selector_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void BrowseButton_Click(object sender, System.EventArgs e)
		{
			ExplorerBrowser.ShowDialog();
			textBox1.Text = ExplorerBrowser.SelectedPath;
		}

		/// <summary>
		/// All checks run before any thread starts, and each failure shows a message and returns
		/// without touching BooksDoc or the disk.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			string VolumePath = textBox1.Text;
			string[] folders,files;
			//Check If Everything Is Legit
			if(VolumePath == "")
			{
                System.Windows.Forms.MessageBox.Show("Empty Volume Path", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			if(BookSelection.Text == "")
			{
				System.Windows.Forms.MessageBox.Show("No Book Selected", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// The root must have at least one subfolder and every subfolder at least one file,
			// otherwise the layout is rejected.
			if(Directory.Exists(VolumePath))
			{
				folders = Directory.GetDirectories(VolumePath);
				if(folders.Length == 0)
				{
					System.Windows.Forms.MessageBox.Show("Improper Volume Format, Please See Help For More Info", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				// Example: chapters of 10 and 12 files, the second including Thumbs.db, give
				// MaxFiles 10 + 12 - 1 = 21.
				MaxFiles = 0;
				foreach(string Chapter in folders)
				{
					files = Directory.GetFiles(Chapter);
					if(files.Length == 0)
					{
						System.Windows.Forms.MessageBox.Show("Improper Volume Format, Please See Help For More Info", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
					MaxFiles += files.Length;
					if(File.Exists(Chapter + "\\Thumbs.db"))
					{
						MaxFiles -= 1;
					}
				}
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("No Valid Directory", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			//Setup The Worker To Import The Book
			Thread ImportThread = new Thread(Status.Guard(new ThreadStart(ImportVolume),"Volume Importing Error"));
			ChosenPath = VolumePath;
			ChosenBook = BookSelection.Text;
			Status.MaxFiles = MaxFiles;
			switch(ThreadLevel)
			{
				case 1:
					ImportThread.Priority = System.Threading.ThreadPriority.Lowest;
					break;
				case 2:
					ImportThread.Priority = System.Threading.ThreadPriority.BelowNormal;
					break;
				case 3:
					ImportThread.Priority = System.Threading.ThreadPriority.Normal;
					break;
				case 4:
					ImportThread.Priority = System.Threading.ThreadPriority.AboveNormal;
					break;
			}
			ImportThread.Start();
			// The selector hides itself. ShowDialog then blocks this handler until timer1_Tick
			// hides Status after the worker sets Exit, so the timer has to be enabled before the
			// dialog opens.
			Hide();
			Success = true;
			timer1.Enabled = true;
			Focus();
			Status.ShowDialog();
			// The dialog has returned, so polling stops and the progress window is hidden again
			// for a later import.
			timer1.Enabled = false;
			Status.Hide();
		}

		/// <summary>
		/// Runs on the worker thread and reads only fields set by button1_Click. It appends to
		/// BooksDoc in memory and writes Books.xml once, at the very end.
		/// </summary>
		private void ImportVolume()
		{
			//Declarations
			int a,b;//For Chapter Name Omputations
			string Book,Volume,FileName,FileType;//Main Data
			string ChapterName;
			const string BooksFile = "Configuration\\Books.xml";//Where The File Is At
			bool Unsupported = false;

			string[] Chapters,Pages;
			string VolumePath = ChosenPath;
			b = 0;
			int ChapNumber,BookVols;
			ChapNumber = BookVols = 1;

			Book = ChosenBook;

			Volume = VolumePath.Substring(VolumePath.LastIndexOf(Path.DirectorySeparatorChar) + 1,VolumePath.Length-1 - VolumePath.LastIndexOf(Path.DirectorySeparatorChar));

			// Takes the first Book element whose Name attribute equals the chosen book, matching
			// case exactly.
			XmlNode Selected = null;
			foreach(XmlNode Candidate in BooksDoc.SelectNodes("//Book"))
			{
				if(Candidate.Attributes["Name"] != null && Candidate.Attributes["Name"].InnerText == Book)
				{
					Selected = Candidate;
					break;
				}
			}

			// The new volume is numbered one past TotalVolumes. For example, 3 gives Number 4 and
			// the name "Volume 4", or "Volume IV" when RomanVolume is set. The raised count
			// reaches disk only when BooksDoc is saved.
			BookVols = Convert.ToInt32(Selected.Attributes["TotalVolumes"].InnerText);

			XmlNode VolumeNode = BooksDoc.CreateNode(XmlNodeType.Element,"Volume","");


			//Creation of Volume Node And App
			XmlAttribute XmlTemp = BooksDoc.CreateAttribute("Number");
			XmlTemp.Value = Convert.ToString(BookVols + 1);
			Selected.Attributes["TotalVolumes"].Value = Convert.ToString(BookVols + 1);
			VolumeNode.Attributes.Append(XmlTemp);
			XmlTemp = BooksDoc.CreateAttribute("Name");
			if(RomanVolume)
			{
				XmlTemp.Value = "Volume " + RomanNumber(BookVols+1);
				Volume = XmlTemp.Value;
			}
			else
			{
				XmlTemp.Value = "Volume " + Convert.ToString(BookVols+1);
				Volume = XmlTemp.Value;
			}
			// The volume folder is created under Books\<book> in the working directory, named by
			// the generated volume name rather than the source folder name.
			Directory.CreateDirectory(Directory.GetCurrentDirectory() + "\\Books\\" + Book + "\\" + Volume);
			VolumeNode.Attributes.Append(XmlTemp);
			XmlTemp = BooksDoc.CreateAttribute("Picture");
			XmlTemp.Value = "";
			// The first root file ending in jpg, bmp, png or gif, in any case, becomes the cover,
			// copied under its own name; Picture stays empty if there is none.
			Pages = Directory.GetFiles(VolumePath);
			// Array.Sort uses the default string comparison, so "p10.jpg" sorts before "p2.jpg";
			// pages and chapters keep that order.
			Array.Sort(Pages);
			if(Pages.Length > 0)
			{
				foreach(string File in Pages)
				{
					if(File.ToLower() != "thumbs.db")
						if((File.Substring(File.LastIndexOf(".")+1,File.Length-1 - File.LastIndexOf(".")).ToLower() == "jpg")
							|| (File.Substring(File.LastIndexOf(".")+1,File.Length-1 - File.LastIndexOf(".")).ToLower() == "bmp")
							|| (File.Substring(File.LastIndexOf(".")+1,File.Length-1 - File.LastIndexOf(".")).ToLower() == "png")
							|| (File.Substring(File.LastIndexOf(".")+1,File.Length-1 - File.LastIndexOf(".")).ToLower() == "gif"))
						{
							XmlTemp.Value = File.Substring(File.LastIndexOf(Path.DirectorySeparatorChar) + 1,File.Length-1 - File.LastIndexOf(Path.DirectorySeparatorChar));
							// The volume cover goes into the book folder, overwriting any file of
							// the same name, while chapter covers below go into the volume folder.
							System.IO.File.Copy(File,Directory.GetCurrentDirectory() + "\\Books\\" + Book + "\\" + XmlTemp.Value,true);
							break;
						}
				}
			}
			VolumeNode.Attributes.Append(XmlTemp);
			Chapters = Directory.GetDirectories(VolumePath);
			Array.Sort(Chapters);


			// TotalChapters counts every subfolder of the root, and chapters are numbered 1, 2, 3
			// in sorted order.
			XmlTemp = BooksDoc.CreateAttribute("TotalChapters");
			XmlTemp.Value = Convert.ToString(Chapters.Length);
			VolumeNode.Attributes.Append(XmlTemp);
			ChapNumber = 1;
			foreach(string Chap in Chapters)
			{
				a = Chap.Length-1 - Chap.LastIndexOf(Path.DirectorySeparatorChar);
				ChapterName = Chap.Substring(Chap.LastIndexOf(Path.DirectorySeparatorChar) + 1, a);
				XmlNode ChapterNode = BooksDoc.CreateNode(XmlNodeType.Element,"Chapter","");
				XmlTemp = BooksDoc.CreateAttribute("Number");
				XmlTemp.Value = ChapNumber.ToString();
				ChapterNode.Attributes.Append(XmlTemp);
				XmlTemp = BooksDoc.CreateAttribute("Name");
				if(RomanChapter)
				{
					XmlTemp.Value = "Chapter " + RomanNumber(ChapNumber);
					ChapterName = XmlTemp.Value;
				}
				else
				{
					XmlTemp.Value = "Chapter " + Convert.ToString(ChapNumber);
					ChapterName = XmlTemp.Value;
				}
				ChapterNode.Attributes.Append(XmlTemp);
				Directory.CreateDirectory(Directory.GetCurrentDirectory() + "\\Books\\" + Book + "\\" + Volume + "\\" + ChapterName);
				Pages = Directory.GetFiles(Chap);
				Array.Sort(Pages);
				XmlTemp = BooksDoc.CreateAttribute("Picture");
				XmlTemp.Value = "";
				if(Pages.Length > 0)
				{
					foreach(string Pge in Pages)
					{
						if(Pge.ToLower() != "thumbs.db")
							if((Pge.Substring(Pge.LastIndexOf(".")+1,Pge.Length-1 - Pge.LastIndexOf(".")).ToLower() == "jpg")
								|| (Pge.Substring(Pge.LastIndexOf(".")+1,Pge.Length-1 - Pge.LastIndexOf(".")).ToLower() == "bmp")
								|| (Pge.Substring(Pge.LastIndexOf(".")+1,Pge.Length-1 - Pge.LastIndexOf(".")).ToLower() == "png")
								|| (Pge.Substring(Pge.LastIndexOf(".")+1,Pge.Length-1 - Pge.LastIndexOf(".")).ToLower() == "gif"))
						{
							XmlTemp.Value = Pge.Substring(Pge.LastIndexOf(Path.DirectorySeparatorChar) + 1,Pge.Length-1 - Pge.LastIndexOf(Path.DirectorySeparatorChar));
							System.IO.File.Copy(Pge,Directory.GetCurrentDirectory() + "\\Books\\" + Book + "\\" + Volume + "\\" + XmlTemp.Value,true);
							break;
						}
					}
				}
				ChapterNode.Attributes.Append(XmlTemp);
				XmlTemp = BooksDoc.CreateAttribute("Subber");
				XmlTemp.Value = "None";
				ChapterNode.Attributes.Append(XmlTemp);
				XmlTemp = BooksDoc.CreateAttribute("TotalPages");
				// TotalPages starts as the count of all files in the chapter folder and is lowered
				// by one for each file skipped below. For example, 12 files with one Thumbs.db and
				// one .txt end at 10.
				XmlTemp.Value = Convert.ToString(Pages.Length);
				ChapterNode.Attributes.Append(XmlTemp);
				a = 0;
				foreach(string File in Pages)
				{
					FileType = File.Substring(File.LastIndexOf(".")+1,File.Length - 1 - File.LastIndexOf("."));
					FileName = File.Substring(File.LastIndexOf(Path.DirectorySeparatorChar) + 1,File.Length - 1 - File.LastIndexOf(Path.DirectorySeparatorChar));
					// A file is copied when its extension is jpg, bmp, png or gif in any case;
					// everything else marks Unsupported.
					if(((FileName.ToLower() != "thumbs.db") && (FileType.ToLower() == "jpg")) || (FileType.ToLower() == "bmp") || (FileType.ToLower() == "png") || (FileType.ToLower() == "gif"))
					{
						// The stored extension is the three characters after the last dot of the
						// file name, keeping their case. So the third accepted page "x.PNG" is
						// copied as "3.PNG".
						FileType = FileName.Substring(FileName.LastIndexOf(".") + 1,3);
						try
						{
							// a numbers the accepted pages within this chapter, while b counts
							// copies across the whole volume and drives Status.Items_Added against
							// MaxFiles.
							a++;
							XmlNode PageNode = BooksDoc.CreateNode(XmlNodeType.Element,"Page","");
							XmlTemp = BooksDoc.CreateAttribute("Number");
							XmlTemp.Value = a.ToString();
							PageNode.Attributes.Append(XmlTemp);
							System.IO.File.Copy(File,Directory.GetCurrentDirectory() + "\\Books\\" + Book + "\\" + Volume + "\\" + ChapterName + "\\" + a.ToString() + "." + FileType,true);
							PageNode.InnerText = a.ToString() + "." + FileType;
							ChapterNode.AppendChild(PageNode);
							b++;
							Status.Items_Added = b;
						}
						catch(Exception Error)
						{
							// Stops before BooksDoc is saved, so Books.xml on disk is unchanged
							// while files already copied stay in place, and lets the dialog go.
							Status.ShowMessage(Error.Message,"Volume Importing Error 01",MessageBoxIcon.Error);
							Status.Exit = true;
							return;
						}
					}
					else
					{
						Unsupported = true;
					}
					if(Unsupported == true)
					{
						Unsupported = false;
						// Keeps TotalPages equal to the number of Page nodes actually added to
						// this chapter.
						ChapterNode.Attributes["TotalPages"].Value = Convert.ToString(Convert.ToInt32(ChapterNode.Attributes["TotalPages"].Value)-1);
					}
				}
				VolumeNode.AppendChild(ChapterNode);
				ChapNumber++;
			}
			Selected.AppendChild(VolumeNode);
			// The only write of Books.xml, which happens after every chapter has been appended.
			BooksDoc.Save(Directory.GetCurrentDirectory() + "\\" + BooksFile);
			// Setting Exit is what lets timer1_Tick close the progress dialog on the UI thread.
			Status.Exit = true;
		}

		/// <summary>
		/// Status is created only here, so button1_Click relies on Load having run first.
		/// </summary>
		private void Book_Selector_Load(object sender, System.EventArgs e)
		{
			try
			{
				BooksDoc = new XmlDocument();
				string Path = Directory.GetCurrentDirectory() + "\\Configuration\\Books.xml";
				BooksDoc.Load(Path);
			}
			catch(Exception)
			{
				MessageBox.Show("Error Parsing the Lib Source","Critical Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				this.Close();
			}
			ComboFill();
			Status = new Import_Progress();
			Status.Exit = false;
		}
		private void ComboFill()
		{
			// Every Book element's Name attribute is added, and the combo box is Sorted, so the
			// list shows names in alphabetical order.
			XmlNodeList BookNodes = BooksDoc.SelectNodes("//Book");
			if(BookNodes != null)
			{
				foreach(XmlNode Books in BookNodes)
				{
					BookSelection.Items.Add(Books.Attributes["Name"].InnerText);
				}
			}
			else
			{
                MessageBox.Show("No Books Found", "Serious Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
				this.Close();
			}
		}

		/// <summary>
		/// Swallows typed characters so the book name is picked from the listed entries rather than
		/// typed.
		/// </summary>
		private void BookSelection_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// Greedy subtraction of the largest value that still fits, from 1000 down to 1. For
		/// example, 14 takes X and leaves 4, which takes IV, giving "XIV"; an input of 0 returns an
		/// empty string.
		/// </summary>
		private string RomanNumber(int tNumber)
		{
			string Final = "";
			while(tNumber != 0)
			{
				if(tNumber >= 1000)
				{
					tNumber -= 1000;
					Final += "M";
				}
				else if(tNumber >= 900)
				{
					tNumber -= 900;
					Final += "CM";
				}
				else if(tNumber >= 500)
				{
					tNumber -= 500;
					Final += "D";
				}
				else if(tNumber >= 400)
				{
					tNumber -= 400;
					Final += "CD";
				}
				else if(tNumber >= 100)
				{
					tNumber -= 100;
					Final += "C";
				}
				else if(tNumber >= 90)
				{
					tNumber -= 90;
					Final += "XC";
				}
				else if(tNumber >= 50)
				{
					tNumber -= 50;
					Final += "L";
				}
				else if(tNumber >= 40)
				{
					tNumber -= 40;
					Final += "XL";
				}
				else if(tNumber >= 10)
				{
					tNumber -= 10;
					Final += "X";
				}
				else if(tNumber >= 9)
				{
					tNumber -= 9;
					Final += "IX";
				}
				else if(tNumber >= 5)
				{
					tNumber -= 5;
					Final += "V";
				}
				else if(tNumber >= 4)
				{
					tNumber -= 4;
					Final += "IV";
				}
				else
				{
					tNumber -= 1;
					Final += "I";
				}
			}
			return Final;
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

		/// <summary>
		/// Runs on the UI thread while Status.ShowDialog blocks button1_Click. Hiding the dialog
		/// once the worker sets Exit ends that modal loop.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if(Status.Exit == true)
				Status.Hide();
		}
	}
}
