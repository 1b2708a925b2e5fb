/*
 * Lets the user pick a book and volume listed in Configuration\Books.xml and a folder of page
 * images, then imports that folder as the volume's next chapter. The constructor loads the XML
 * once, Load fills the book list, and every change to the book text refills the volume list.
 * ImportButton_Click validates the choices, copies them into fields, starts Import on a worker
 * thread and shows the Status dialog modally. Import copies the images under Books, appends a
 * Chapter element, saves the XML and sets Status.Exit. timer1 polls that flag on the UI thread and
 * hides the dialog, which lets ImportButton_Click resume.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Threading;

namespace Manga_Reader
{
	public class Volume_Selector : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox BookCombo;
		private XmlDocument BooksDoc;
		private System.Windows.Forms.ComboBox VolumeCombo;
		private System.Windows.Forms.TextBox ChapterLocation;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button BrowseButton;
		private System.Windows.Forms.Button ImportButton;
		private System.Windows.Forms.FolderBrowserDialog Explorer;
		/// <summary>
		/// MaxFiles counts every file in the folder except a Thumbs.db, not only images.
		/// ThreadLevel picks the worker's priority, and its default of 1 gives Lowest.
		/// </summary>
		private int MaxFiles,ItemsAdded,ThreadLevel=1;
		private bool RomanChapter,RomanVolume,Success=false;
		// The choices as ImportButton_Click read them, for the worker, which may not read the controls.
		private string BookName,VolumeName,ChapterFolder;
		private Import_Progress Status;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer1;
		
		public Volume_Selector()
		{

			
			InitializeComponent();
			BooksDoc = new XmlDocument();
			// The path is relative, so it resolves against the working directory at construction
			// time. Import saves back to the same file through Directory.GetCurrentDirectory.
			BooksDoc.Load(".\\Configuration\\Books.xml");
		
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Volume_Selector));
			this.BookCombo = new System.Windows.Forms.ComboBox();
			this.VolumeCombo = new System.Windows.Forms.ComboBox();
			this.ChapterLocation = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.BrowseButton = new System.Windows.Forms.Button();
			this.ImportButton = new System.Windows.Forms.Button();
			this.Explorer = new System.Windows.Forms.FolderBrowserDialog();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// BookCombo
			// 
			this.BookCombo.Location = new System.Drawing.Point(136, 24);
			this.BookCombo.Name = "BookCombo";
			this.BookCombo.Size = new System.Drawing.Size(216, 21);
			this.BookCombo.TabIndex = 0;
			this.BookCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.BookCombo_KeyPress);
			this.BookCombo.TextChanged += new System.EventHandler(this.BookCombo_TextChanged);
			// 
			// VolumeCombo
			// 
			this.VolumeCombo.Location = new System.Drawing.Point(136, 64);
			this.VolumeCombo.Name = "VolumeCombo";
			this.VolumeCombo.Size = new System.Drawing.Size(216, 21);
			this.VolumeCombo.TabIndex = 1;
			this.VolumeCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.VolumeCombo_KeyPress);
			// 
			// ChapterLocation
			// 
			this.ChapterLocation.Location = new System.Drawing.Point(136, 104);
			this.ChapterLocation.Name = "ChapterLocation";
			this.ChapterLocation.Size = new System.Drawing.Size(216, 20);
			this.ChapterLocation.TabIndex = 2;
			this.ChapterLocation.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(28, 24);
			this.label1.Name = "label1";
			this.label1.TabIndex = 3;
			this.label1.Text = "Book";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(28, 64);
			this.label2.Name = "label2";
			this.label2.TabIndex = 4;
			this.label2.Text = "Volume";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 104);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(120, 23);
			this.label3.TabIndex = 5;
			this.label3.Text = "Chapter Root Location";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// BrowseButton
			// 
			this.BrowseButton.Location = new System.Drawing.Point(360, 104);
			this.BrowseButton.Name = "BrowseButton";
			this.BrowseButton.TabIndex = 6;
			this.BrowseButton.Text = "Browse";
			this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
			// 
			// ImportButton
			// 
			this.ImportButton.Location = new System.Drawing.Point(360, 136);
			this.ImportButton.Name = "ImportButton";
			this.ImportButton.TabIndex = 7;
			this.ImportButton.Text = "Import";
			this.ImportButton.Click += new System.EventHandler(this.ImportButton_Click);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// Volume_Selector
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(442, 168);
			this.Controls.Add(this.ImportButton);
			this.Controls.Add(this.BrowseButton);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ChapterLocation);
			this.Controls.Add(this.VolumeCombo);
			this.Controls.Add(this.BookCombo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Volume_Selector";
			this.Text = "Please Choose a Book and Volume to Add to";
			this.Load += new System.EventHandler(this.Volume_Selector_Load);
			this.ResumeLayout(false);

		}

		private void ImportButton_Click(object sender, System.EventArgs e)
		{
			
			//Check For Errors 
			if(BookCombo.Text=="")
			{
				MessageBox.Show("You need to select a Book","Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}
			if(VolumeCombo.Text=="")
			{
				MessageBox.Show("You need to select a Volume","Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}
			// Import reads this folder again on its worker thread, so it must exist at this point.
			if(ChapterLocation.Text=="" ||  !(Directory.Exists(ChapterLocation.Text)))
			{
				MessageBox.Show("You need to a Valid Directory","Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}
			//Prepare for Import
			string[] PageFiles=Directory.GetFiles(ChapterLocation.Text);
			// Example: a folder of 12 files, one of them Thumbs.db, gives MaxFiles 11, and
			// non-image files are still counted.
			MaxFiles=PageFiles.Length;
			if(MaxFiles==0)
			{
				MessageBox.Show("The Directory is Empty","Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}
			if(File.Exists(this.ChapterLocation.Text + "\\Thumbs.db"))
			{
				MaxFiles--;
			}
			Status.MaxFiles=MaxFiles;
			// The worker thread reads the choices and the shared BooksDoc, so it must start only
			// after every check above has passed.
			Thread ImportThread = new Thread(Status.Guard(new ThreadStart(Import),"Chapter Importing Error"));
			// These are set before Start below, so the worker never reads them unset.
			BookName = BookCombo.Text;
			VolumeName = VolumeCombo.Text;
			ChapterFolder = ChapterLocation.Text;
			// Levels 1 to 4 map to Lowest, BelowNormal, AboveNormal and Highest. Any other value
			// leaves the thread at its default Normal priority.
			switch (ThreadLevel)
			{
					
				case 1 : 
					ImportThread.Priority = ThreadPriority.Lowest;
					break; 
				case 2 : 
					ImportThread.Priority = ThreadPriority.BelowNormal;
					break; 
				case 3 : 
					ImportThread.Priority = ThreadPriority.AboveNormal;
					break; 
				case 4 : 
					ImportThread.Priority = ThreadPriority.Highest;
					break; 
				
				default : 
					
					break; 
			} 
			ImportThread.Start();
			this.Hide();
			// Success is set as soon as the worker starts, before the import has finished.
			Success=true;
			this.timer1.Enabled=true;
			
			this.Focus();
			// ShowDialog blocks here while the worker runs. It returns once timer1_Tick hides
			// Status after Import sets Exit.
			Status.ShowDialog();
			this.timer1.Enabled=false;
			Status.Hide();
		}
		private void Import()
		{
			
			//------------------------
			XmlNode SelectedVolume,NewChapter,NewPage;
			XmlAttribute NewAttribute;
			bool Unsupported=false;
			int ItemsAdded=0,ChapterNumber/*For the Numeric Values*/,CurrentPage=1;
			string[] PageFiles;
			string PageFilename,PageExtension;
			//Add a + 1 to the end of the Current Chapter Number
			SelectedVolume = BooksDoc.SelectSingleNode("//Book[@Name=\"" + BookName + "\"]/Volume[@Name=\"" + VolumeName + "\"]");
			 
			NewChapter = BooksDoc.CreateNode(XmlNodeType.Element,"Chapter","");
			NewAttribute = BooksDoc.CreateAttribute("Number");

			// The new chapter number is TotalChapters plus one, and TotalChapters is rewritten to
			// match. For example, TotalChapters 7 gives chapter 8 and becomes 8.
			ChapterNumber=Convert.ToInt32(SelectedVolume.Attributes["TotalChapters"].InnerText);

			ChapterNumber += 1;
			
			//Write New Node Number
			NewAttribute.Value = ChapterNumber.ToString();
			NewChapter.Attributes.Append(NewAttribute);
			//Rewrite TotalChapters Number
			SelectedVolume.Attributes["TotalChapters"].InnerText = ChapterNumber.ToString();
			//Create Name Attribute
			NewAttribute = BooksDoc.CreateAttribute("Name");
			if(RomanChapter)
			{
				NewAttribute.Value = "Chapter " + this.RomanNumber(ChapterNumber);
				
			}
			else
			{
				NewAttribute.Value = "Chapter " + ChapterNumber;
				
			}
			NewChapter.Attributes.Append(NewAttribute);
			
			//Create Picture Attribute
			NewAttribute = BooksDoc.CreateAttribute("Picture");
			NewAttribute.Value="";
			
			PageFiles= Directory.GetFiles(ChapterFolder);//Get List of Pages in Chapter
			// Paths are sorted as strings, so page10.jpg comes before page2.jpg, and page numbers
			// below follow this order.
			Array.Sort(PageFiles);

			// The chapter folder takes the Name attribute, so a Roman chapter gets a folder such
			// as Chapter XIV.
			Directory.CreateDirectory(Directory.GetCurrentDirectory() + "\\Books\\" + BookName + "\\" + VolumeName + "\\" + NewChapter.Attributes["Name"].Value);
			if(PageFiles.Length!=0)//Can't Find the Thumbnail if there are no Pages
			{
				// The first jpg, bmp, png or gif file becomes the Picture attribute and is copied
				// under its original file name. The match here ignores case.
				foreach(string PageName in PageFiles)
				{
					if(PageName.ToLower()!="thumbs.db")
					{
						//Checks to see if the current FIle is a picture
						if(PageName.Substring(PageName.LastIndexOf(".")+1,(PageName.Length-1)-PageName.LastIndexOf(".")).ToLower() =="jpg" || PageName.Substring(PageName.LastIndexOf(".")+1,(PageName.Length-1)-PageName.LastIndexOf(".")).ToLower() =="bmp" || PageName.Substring(PageName.LastIndexOf(".")+1,(PageName.Length-1)-PageName.LastIndexOf(".")).ToLower() =="png" || PageName.Substring(PageName.LastIndexOf(".")+1,(PageName.Length-1)-PageName.LastIndexOf(".")).ToLower() =="gif")
						{
							NewAttribute.Value = PageName.Substring(PageName.LastIndexOf(Path.DirectorySeparatorChar)+1,(PageName.Length-1) - PageName.LastIndexOf(Path.DirectorySeparatorChar));
							//Copy the First Picture in the List to the Volume folder as the Thumbnail, where Form1 looks for it
							File.Copy(PageName,System.IO.Directory.GetCurrentDirectory() + "\\Books\\" + BookName + "\\" + VolumeName + "\\" + NewAttribute.Value ,true);	
							break;
						}
					}
				}
			}
			//Append Node		
			NewChapter.Attributes.Append(NewAttribute);
			//Create Subber Attribute
			NewAttribute = BooksDoc.CreateAttribute("Subber");
			NewAttribute.Value="";
			NewChapter.Attributes.Append(NewAttribute);
			//Create Total Pages Attribute
			NewAttribute = BooksDoc.CreateAttribute("TotalPages");
			// TotalPages starts at the file count and drops by one for each skipped file. For
			// example, 10 files of which 8 are images end with TotalPages 8.
			NewAttribute.Value=PageFiles.Length.ToString();
			NewChapter.Attributes.Append(NewAttribute);

			foreach(string PageLocation in PageFiles)
			{
				//Sorts thorugh the List to get the File Paths Only
				PageFilename = PageLocation.Substring(PageLocation.LastIndexOf(Path.DirectorySeparatorChar)+1,(PageLocation.Length-1) - PageLocation.LastIndexOf(Path.DirectorySeparatorChar));
				PageExtension= PageFilename.Substring(PageFilename.LastIndexOf(".")+1,PageFilename.Length-1-PageFilename.LastIndexOf("."));
				if(PageFilename.ToLower()!="thumbs.db")
				{
					if(PageExtension.ToLower()=="jpg" || PageExtension.ToLower()=="bmp" || PageExtension.ToLower()=="png" || PageExtension.ToLower()=="gif")
					{
						NewPage= BooksDoc.CreateNode(XmlNodeType.Element,"Page","");
						NewAttribute = BooksDoc.CreateAttribute("Number");
						NewAttribute.Value=CurrentPage.ToString();
						NewPage.Attributes.Append(NewAttribute);
						// Each page is renamed to its page number with its original extension,
						// case kept, and an existing file of that name is overwritten. For
						// example, the third image, scan.PNG, becomes 3.PNG.
						File.Copy(PageLocation,System.IO.Directory.GetCurrentDirectory() + @"\Books\" + BookName + "\\" + VolumeName + "\\" + NewChapter.Attributes["Name"].Value + "\\" + CurrentPage.ToString() + "." + PageExtension,true);
					
						NewPage.InnerText=CurrentPage.ToString() + "." + PageExtension;
						NewChapter.AppendChild(NewPage);
						CurrentPage++;
						ItemsAdded++;
						// Sends the running count to the progress dialog after each copy.
						Status.Items_Added=ItemsAdded;
					}
					else
					{
						Unsupported=true;
					}
				}
				else
				{
					Unsupported=true;
				}
				// For Excluded Nodes 
				if(Unsupported)
				{
					Unsupported=false;
					NewChapter.Attributes["TotalPages"].Value=Convert.ToString(Convert.ToInt32(NewChapter.Attributes["TotalPages"].Value)-1);
				}
			}
			
			SelectedVolume.AppendChild(NewChapter);
			BooksDoc.Save(Directory.GetCurrentDirectory() + "\\Configuration\\"+ "Books.xml");
			// Set only after the XML is saved, so the dialog closes once the chapter is on disk.
			Status.Exit=true;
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
		private void BrowseButton_Click(object sender, System.EventArgs e)
		{
			Explorer.ShowDialog();
			this.ChapterLocation.Text=Explorer.SelectedPath;
		}
		public bool RomanChapters
		{
			get
			{
				return RomanChapter;
			}
			set
			{
				RomanChapter=value;
			}
		}
		public bool RomanVolumes
		{
			get
			{
				return RomanVolume;
			}
			set
			{
				RomanVolume=value;
			}
		}
		/// <summary>
		/// Adds the Name attribute of every Book element, in document order.
		/// </summary>
		private void BookFill()
		{
			XmlNodeList BookNodes = BooksDoc.SelectNodes("//Book");
			if(BookNodes!=null)
			{
				foreach(XmlNode BookNode in BookNodes)
				{
					BookCombo.Items.Add(BookNode.Attributes["Name"].InnerText);
				}
			}
			else
			{
				MessageBox.Show("No Books Found","Serious Error",MessageBoxButtons.OK,MessageBoxIcon.Information);
				this.Close();
			}
		}
		private void VolumeFill()
		{
			// The list is cleared first because this runs on every change to the book text.
			// Without it, the volumes of every book tried would pile up.
			VolumeCombo.Items.Clear();
			XmlNodeList VolumeNodes = BooksDoc.SelectNodes("//Book[@Name=\"" + BookCombo.Text + "\"]/Volume");
			if(VolumeNodes!=null)
			{
				foreach(XmlNode VolumeNode in VolumeNodes)
				{
					VolumeCombo.Items.Add(VolumeNode.Attributes["Name"].InnerText);
				}
			}
			else
			{
				MessageBox.Show("Volume Not Found","Serious Error",MessageBoxButtons.OK,MessageBoxIcon.Information);
				this.Close();
			}
		}
		private void BookCombo_TextChanged(object sender, System.EventArgs e)
		{
			VolumeFill();
		}

		private void Volume_Selector_Load(object sender, System.EventArgs e)
		{
			BookFill();
			Status = new Import_Progress();
		}

		/// <summary>
		/// Marking each key press handled keeps typed characters out of the box. The text then
		/// comes only from picking a listed name, and the same holds for VolumeCombo below.
		/// </summary>
		private void BookCombo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			e.Handled=true;
		}

		private void VolumeCombo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			e.Handled=true;
		}
		/// <summary>
		/// Greedy subtraction of the largest value that still fits, with the subtractive pairs
		/// among the values. For example, 14 takes X, leaving 4, then IV, giving XIV. Zero returns
		/// an empty string.
		/// </summary>
		private string RomanNumber(int tNumber)
		{
			string Value="";
			while(tNumber!=0)
			{
				if(tNumber>=1000)
				{
					tNumber-=1000;
					Value+="M";
				}
				else if(tNumber>=900)
				{
					tNumber-=900;
					Value+="CM";
				}
				else if(tNumber>=500)
				{
					tNumber-=500;
					Value+="D";
				}
				else if(tNumber>=400)
				{
					tNumber-=400;
					Value+="CD";
				}
				else if(tNumber>=100)
				{
					tNumber-=100;
					Value+="C";
				}
				else if(tNumber>=90)
				{
					tNumber-=90;
					Value+="XC";
				}
				else if(tNumber>=50)
				{
					tNumber-=50;
					Value+="L";
				}
				else if(tNumber>=40)
				{
					tNumber-=40;
					Value+="XL";
				}
				else if(tNumber>=10)
				{
					tNumber-=10;
					Value+="X";
				}
				else if(tNumber>=9)
				{
					tNumber-=9;
					Value+="IX";
				}
				else if(tNumber>=5)
				{
					tNumber-=5;
					Value+="V";
				}
				else if(tNumber>=4)
				{
					tNumber-=4;
					Value+="IV";
				}
				else
				{
					tNumber-=1;
					Value+="I";
				}
			}
			return Value;


		}
		public bool ChapterSuccess
		{
			get
			{
				return Success;
			}
			set
			{
				Success=value;
			}
		}
		/// <summary>
		/// Runs on the UI thread at the timer's default interval. It is enabled just before
		/// Status.ShowDialog and disabled after it, so it polls only while the dialog is up.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if(Status.Exit)
			{
				Status.Hide();
			}
		}
		/// <summary>
		/// ImportButton_Click reads this level in its switch to set the worker's priority.
		/// </summary>
		public int Threading
		{
			get
			{
				return this.ThreadLevel;
			}
			set
			{
				this.ThreadLevel=value;
			}
		}
	}
}
