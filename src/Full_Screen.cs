/*
 * Shows one page image of a book at a time on a borderless form sized to the primary screen, with
 * the book's structure read from .\Configuration\Books.xml and the images from .\Books. The caller
 * sets the book name, the position and the volume count through the public properties, and Load or
 * a focus event shows that position through PictureSelection. The page, chapter and button
 * handlers move the Current* position and then call PictureSelection, which looks up volume and
 * chapter names, page counts and the image file, and records the page it shows so that
 * ShowLastPage can return there after a failure. ButtonMode switches between a row of five buttons
 * under the picture and a free mode in which mouse clicks turn pages.
 */
namespace Manga_Reader
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Xml;

	public class Full_Screen : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set to true when the form is hidden by the menu item, by a middle click with Mouse on,
		/// or by Escape. The centre button sets no flag, and nothing here resets it.
		/// </summary>
		public bool Hidden;
		
		/// <summary>
		/// True in free mode (ButtonMode false): the buttons are hidden, there is no context menu,
		/// and left and right clicks turn pages.
		/// </summary>
		private bool FreeMode;
		/// <summary>
		/// When true, a middle click hides the form; set through Mouse.
		/// </summary>
		private bool MouseMode;
		private bool EscMode;
		/// <summary>
		/// The designer image of pictureBox6, kept so that the first page change does not dispose
		/// that resource image.
		/// </summary>
		private System.Drawing.Image BlankScreen;

		/// <summary>
		/// The position being read and the counts it is checked against. PictureSelection rewrites
		/// MaxPage and MaxChapter for the chapter and volume it looks up. MaxVolume changes only
		/// through MaximumVolume, so it stays 0 until the caller sets it.
		/// </summary>
		private int CurrentPage;
		private int CurrentChapter;
		private int CurrentVolume; 
		private int MaxPage;
		private int MaxChapter;
		private int MaxVolume;

		private string CurrentBookName;

		// The page last shown, which ShowLastPage goes back to.
		private string ShownBook;
		private int ShownPage;
		private int ShownChapter;
		private int ShownVolume;

		/// <summary>
		/// Reloaded at the start of each PictureSelection; the previous-page handlers query
		/// whatever was loaded last.
		/// </summary>
		private XmlDocument BooksDoc;

        /// <summary>
        /// Scroll offsets as positive pixel values. Each newly shown page keeps scrollx, the
        /// horizontal offset last read by the wheel handler, while scrolly is reset to 0 there.
        /// </summary>
        private int scrollx;
        private int scrolly;

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ContextMenu contextMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.ComponentModel.Container components = null;

		public Full_Screen()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Button mode by default; ButtonMode and Mouse change these before the form is shown.
			this.MouseMode = this.EscMode = this.FreeMode = false;

			this.BooksDoc = new XmlDocument();
			// A missing or malformed file throws here, out of the constructor.
			this.BooksDoc.Load(@".\Configuration\Books.xml");

            this.scrollx = this.scrolly = 0;

			MaxVolume = MaxPage = MaxChapter = 0;
			CurrentChapter = CurrentVolume = CurrentPage = 0;

			CurrentBookName = "";

			this.BlankScreen = this.pictureBox6.Image;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Full_Screen));
            this.panel1 = new System.Windows.Forms.Panel();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.AutoScroll = true;
            this.panel1.ContextMenu = this.contextMenu1;
            this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.pictureBox6});
            this.panel1.Location = new System.Drawing.Point(8, 8);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(584, 376);
            this.panel1.TabIndex = 0;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox6_MouseDown);
            this.panel1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.form_MouseWheel);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                         this.menuItem1});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "Quit Fullscreen";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // pictureBox6
            // 
            this.pictureBox6.ContextMenu = this.contextMenu1;
            this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
            this.pictureBox6.Location = new System.Drawing.Point(8, 8);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(32, 32);
            this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox6.TabIndex = 0;
            this.pictureBox6.TabStop = false;
            this.pictureBox6.Click += new System.EventHandler(this.pictureBox6_Click);
            this.pictureBox6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox6_MouseDown);
            this.pictureBox6.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.form_MouseWheel);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBox1.BackColor = System.Drawing.SystemColors.ControlText;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(344, 392);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(24, 24);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            this.pictureBox1.DoubleClick += new System.EventHandler(this.pictureBox1_DoubleClick);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBox2.BackColor = System.Drawing.SystemColors.ControlText;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(296, 392);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(24, 24);
            this.pictureBox2.TabIndex = 2;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBox3.BackColor = System.Drawing.SystemColors.ControlText;
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(248, 392);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(24, 24);
            this.pictureBox3.TabIndex = 3;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Click += new System.EventHandler(this.pictureBox3_Click);
            this.pictureBox3.DoubleClick += new System.EventHandler(this.pictureBox3_DoubleClick);
            // 
            // pictureBox4
            // 
            this.pictureBox4.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBox4.BackColor = System.Drawing.SystemColors.ControlText;
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(200, 392);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(24, 24);
            this.pictureBox4.TabIndex = 4;
            this.pictureBox4.TabStop = false;
            this.pictureBox4.Click += new System.EventHandler(this.pictureBox4_Click);
            // 
            // pictureBox5
            // 
            this.pictureBox5.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBox5.BackColor = System.Drawing.SystemColors.ControlText;
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.Location = new System.Drawing.Point(392, 392);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(24, 24);
            this.pictureBox5.TabIndex = 5;
            this.pictureBox5.TabStop = false;
            this.pictureBox5.Click += new System.EventHandler(this.pictureBox5_Click);
            // 
            // Full_Screen
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.WindowFrame;
            this.ClientSize = new System.Drawing.Size(600, 424);
            this.ContextMenu = this.contextMenu1;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.pictureBox5,
                                                                          this.pictureBox4,
                                                                          this.pictureBox3,
                                                                          this.pictureBox2,
                                                                          this.pictureBox1,
                                                                          this.panel1});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "Full_Screen";
            this.Text = "Full_Screen";
            this.GotFocus += new System.EventHandler(this.Full_Screen_GotFocus);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Full_Screen_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Full_Screen_KeyPress);
            this.Load += new System.EventHandler(this.Full_Screen_Load);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.form_MouseWheel);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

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
        /// The centre button hides the form without setting Hidden, unlike the menu item, Escape
        /// and the middle click.
        /// </summary>
        private void pictureBox2_Click(object sender, System.EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Runs before the form is first shown. The form is sized to the primary screen first,
        /// because the layout below is computed from its new Width and Height. On a 1280 x 1024
        /// screen in button mode the panel is 1270 x 974, and the buttons sit at y 984, at x 540,
        /// 590, 640, 690 and 740, for previous chapter, previous page, hide, next page and next
        /// chapter.
        /// </summary>
        private void Full_Screen_Load(object sender, System.EventArgs e)
        {
            this.Bounds = Screen.PrimaryScreen.Bounds;

            if(!FreeMode)
            { 
                panel1.Height = Height - 50;
                panel1.Width = Width - 10;

                pictureBox1.Location = new Point( Width/2 + 50, (panel1.Height + 10));
                pictureBox2.Location = new Point( Width/2, (panel1.Height + 10) );
                pictureBox3.Location = new Point( Width/2 - 50, (panel1.Height + 10) );
                pictureBox4.Location = new Point( Width/2 - 100, (panel1.Height + 10) );
                pictureBox5.Location = new Point( Width/2 + 100, (panel1.Height + 10) );

                this.panel1.ContextMenu = contextMenu1;
                this.pictureBox6.ContextMenu = contextMenu1;
                this.ContextMenu = contextMenu1;
            }
            else
            {
                // Free mode leaves a 30 pixel margin here, while the free branch of ButtonMode
                // leaves 1.
                panel1.Height = Height - 30;
                panel1.Width = Width - 30;

                pictureBox1.Visible = false;
                pictureBox2.Visible = false;
                pictureBox3.Visible = false;
                pictureBox4.Visible = false;
                pictureBox5.Visible = false;

                this.panel1.ContextMenu = null;
                this.pictureBox6.ContextMenu = null;
                this.ContextMenu = null;
            }
            // An empty book name fails the lookups, which PictureSelection reports in a message
            // box.
            pictureBox6.Focus();
			PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);
        }

        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            Hidden = true;
            this.Hide();
        }

        private void pictureBox6_Click(object sender, System.EventArgs e)
        {
           
        }

        /// <summary>
        /// Each wheel event moves the panel 20 pixels, up for a positive Delta and down otherwise,
        /// however many notches it carries. AutoScrollPosition reads back negative offsets but is
        /// set with positive ones, hence the negation: a read Y of -100 becomes 100, then 80 after
        /// a turn up.
        /// </summary>
        private void form_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ( e.Delta > 0 )
            {
                scrollx = -1 * this.panel1.AutoScrollPosition.X;
                scrolly = -1 * this.panel1.AutoScrollPosition.Y;

                scrolly = scrolly - 20;
                this.panel1.AutoScrollPosition = new Point( scrollx, scrolly);
            }
            else
            {
                scrollx = -1 * this.panel1.AutoScrollPosition.X;
                scrolly = -1 * this.panel1.AutoScrollPosition.Y;

                scrolly = scrolly + 20;
                this.panel1.AutoScrollPosition = new Point( scrollx, scrolly);
            }
        }




		/// <summary>
		/// Shows page tPage of chapter tChapter in volume tVolume of CurrentBookName. The volume
		/// and chapter numbers are looked up to get their Name attributes, which also serve as the
		/// folder names under .\Books. The same lookups put TotalPages into MaxPage and
		/// TotalChapters into MaxChapter, and the Page element's text gives the image file name. Of
		/// the position fields, only CurrentPage is written here, and only on success; the caller
		/// keeps the volume and chapter.
		/// </summary>
		private void PictureSelection( int tPage, int tChapter, int tVolume )
		{
			// Refresh Document
			this.BooksDoc = new XmlDocument();
			// Loading happens before the try, so a failure here reaches the caller instead of the
			// message boxes below.
			this.BooksDoc.Load(@".\Configuration\Books.xml");

			
			string s;
			string query;
			string[] idpath;
			XmlNodeList n;
			XmlNode MyNode;

			// For a book name without '/', the split gives the book, volume, chapter and page at
			// indexes 0 to 3. Any "Page " text, which only the book name can hold, is removed
			// first.
			s = this.CurrentBookName+"/"+tVolume.ToString()+"/"+tChapter.ToString()+"/"+tPage.ToString();
			s = s.Replace("Page ","");

			idpath = s.Split(new Char[] {'/' });

			try
			{								
				// The chapter is matched by number, and idpath[2] becomes its name. A missing node
				// leaves n[0] null, and the resulting NullReferenceException lands in the general
				// catch. MaxPage is set before the image loads, so a later failure leaves it at
				// the failed chapter's count.
				query ="//Book[@Name=\""+idpath[0] +"\"]/Volume[@Number=\""+idpath[1]+"\"]/Chapter[@Number= \""+idpath[2]+"\"]";
				n = BooksDoc.SelectNodes(query);
				MyNode = n[0];
				idpath[2] = MyNode.Attributes["Name"].InnerText;
				MaxPage = Convert.ToInt32(MyNode.Attributes["TotalPages"].InnerText);

				// Likewise the volume's number is swapped for its name, and MaxChapter takes its
				// chapter count.
				query = "//Book[@Name=\""+ idpath[0] + "\"]/Volume[@Number=\"" + idpath[1] + "\"]";
				n = BooksDoc.SelectNodes(query);
				MyNode = n[0];
				idpath[1] = MyNode.Attributes["Name"].InnerText;
				MaxChapter = Convert.ToInt32(MyNode.Attributes["TotalChapters"].InnerText);

				// With names now in idpath[1] and idpath[2], the page is found by its number
				// inside them.
				query  = "//Book[@Name=\""+idpath[0] +"\"]/Volume[@Name=\""+idpath[1]+"\"]/Chapter[@Name= \""+idpath[2]+"\"]/Page[@Number=\""+idpath[3]+"\"]";
				n = BooksDoc.SelectNodes(query);
				MyNode = n[0];

				// Book "B", volume name "V1", chapter name "C3" and page text "p07.png" give
				// .\Books\B\V1\C3\p07.png, relative to the working directory.
				s = @".\Books\"+ idpath[ 0 ]+@"\"+idpath[1]+@"\"+idpath[2]+@"\"+MyNode.InnerText;

				Bitmap MyBitmap = new Bitmap(System.IO.Path.GetFullPath(s));
				
                // Each new page starts at the top, keeping the horizontal offset.
                scrolly = 0;
                panel1.AutoScrollPosition = new Point( scrollx, 0 );
                // The new bitmap is put in place before the old one is disposed, so the control is
                // never left holding a disposed image.
                System.Drawing.Image OldImage = this.pictureBox6.Image;
                this.pictureBox6.Image = MyBitmap;
                // The page shown before is let go, and with it its file.
                if ( OldImage != BlankScreen )
                    OldImage.Dispose();
                // The picture box takes the bitmap's own size, so the panel's AutoScroll can reach
                // the whole page.
                this.pictureBox6.Height = MyBitmap.Height;
                this.pictureBox6.Width = MyBitmap.Width;
                // The picture is centred horizontally in the panel. An image wider than the panel
                // starts at its left edge, where the scrollbar reaches: a panel 1270 wide and an
                // image 1400 wide give X = 0.
                pictureBox6.Location = new System.Drawing.Point( Math.Max(0, (panel1.ClientSize.Width - MyBitmap.Width) / 2), 0);

				// On success, the book and the page number read back from the Page node become
				// current, and the position is recorded for ShowLastPage. ShownChapter and
				// ShownVolume keep the numbers passed in, since idpath now holds names.
				this.CurrentBookName = idpath[0];
				this.CurrentPage = Convert.ToInt32(MyNode.Attributes["Number"].InnerText);

				ShownBook = CurrentBookName;
				ShownPage = CurrentPage;
				ShownChapter = tChapter;
				ShownVolume = tVolume;
			}
			catch( ArgumentException )
			{
				MessageBox.Show("File I/O Error On ParseLoad", "Serious Error", MessageBoxButtons.OK,MessageBoxIcon.Error);
				ShowLastPage(tPage, tChapter, tVolume);
			}
			catch( Exception ex )
			{
				MessageBox.Show(ex.Message, "Serious Error", MessageBoxButtons.OK,MessageBoxIcon.Error);
				ShowLastPage(tPage, tChapter, tVolume);
			}			
		}

		/// <summary>
		/// After a page fails to load, the position goes back to the page last shown in the same
		/// book, as the callers' restore blocks mean it to, and that page is loaded again so that
		/// MaxPage and MaxChapter follow it. Nothing is done when that page is the one that failed.
		/// </summary>
		private void ShowLastPage( int tPage, int tChapter, int tVolume )
		{
			// The equality test also ends the recursion: if reloading the shown page fails,
			// PictureSelection calls back here with the shown position, and nothing more is done.
			// With no page shown yet, ShownBook is null, which differs from any book name,
			// including an empty one.
			if ( ShownBook != CurrentBookName || ( tPage == ShownPage && tChapter == ShownChapter && tVolume == ShownVolume ) )
				return;
			CurrentPage = ShownPage;
			CurrentChapter = ShownChapter;
			CurrentVolume = ShownVolume;
			PictureSelection(ShownPage, ShownChapter, ShownVolume);
		}



        private void pictureBox1_Click(object sender, System.EventArgs e)
        {
            NextButton();
        }

        private void pictureBox5_Click(object sender, System.EventArgs e)
        {
            NextChapter();
        }
        
        /// <summary>
        /// Moves to page 1 of the next chapter, or to chapter 1 of the next volume once MaxChapter
        /// is passed. Past MaxVolume the position is restored and only a message is shown. With
        /// MaxChapter 5 in volume 2, chapter 5 becomes chapter 1 of volume 3 if MaxVolume is at
        /// least 3.
        /// </summary>
        private void NextChapter()
		{			
			// The starting position, restored when the end of the book is reached or a load
			// throws.
			int TempPage, TempChapter, TempVolume;
			
			TempPage = CurrentPage;
			TempChapter = CurrentChapter;
			TempVolume = CurrentVolume;
			
			// Only an empty name is refused here; NextButton also refuses "None".
			if ( this.CurrentBookName == "")
			{
				MessageBox.Show("You must select a book to Read", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			CurrentPage = 1;
			CurrentChapter = CurrentChapter + 1;

			// MaxChapter is the shown volume's count, kept by PictureSelection; MaxVolume comes
			// from the property below.
			if ( CurrentChapter > MaxChapter )
			{
				CurrentChapter = 1;
				CurrentPage = 1;
				CurrentVolume = CurrentVolume + 1;
				
				try
				{
					if ( CurrentVolume > MaxVolume )
					{
						CurrentPage = TempPage;
						CurrentChapter = TempChapter;
						CurrentVolume = TempVolume;
						MessageBox.Show("There are no more pages to show", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);
					}
				}
				catch(Exception)
				{
					MessageBox.Show("Error Occured in Volume Advance", "Serious Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					CurrentPage = TempPage;
					CurrentChapter = TempChapter;
					CurrentVolume = TempVolume;
					PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);
				}
			}
			else
			{
				try
				{
					CurrentPage = 1;
					PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);
				}
				catch(Exception)
				{
					MessageBox.Show("Error Occured in Chapter Advance", "Serious Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					CurrentPage = TempPage;
					CurrentChapter = TempChapter;
					CurrentVolume = TempVolume;
					PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);
				}
			}	
        }

        private void pictureBox3_Click(object sender, System.EventArgs e)
        {
			PreviousButton();        
        }

        /// <summary>
        /// Moves to page 1 of the previous chapter, or of the last chapter of the previous volume;
        /// volume 3, chapter 1 becomes volume 2, chapter N, where N is volume 2's TotalChapters.
        /// The XML lookups here sit outside any try, so a missing volume or chapter throws out of
        /// the click handler.
        /// </summary>
        private void PreviousChapter()
		{
			if ( this.CurrentBookName == "")
			{
				MessageBox.Show("You must select a book to Read", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			CurrentPage = 1;
			CurrentChapter = CurrentChapter - 1;

			if ( CurrentChapter < 1 )
			{
				CurrentChapter = 1;
				CurrentVolume = CurrentVolume - 1;
				
				// At the very start, the position is left at chapter 1 of volume 1 with page 1,
				// not at the page that was showing, and that page is shown.
				if ( CurrentVolume < 1 )
				{
					CurrentVolume = 1;
					MessageBox.Show("Beginning Reached, Cannot Show Previous", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
					PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);
					return;
				}
				else
				{
					XmlNode MyNode;
					XmlNodeList n;

					n = BooksDoc.SelectNodes("//Book[@Name=\""+CurrentBookName+"\"]/Volume[@Number=\""+CurrentVolume.ToString()+"\"]");
					MyNode = n[0];
					CurrentChapter = Convert.ToInt32(MyNode.Attributes["TotalChapters"].InnerText);
					
					n = BooksDoc.SelectNodes("//Book[@Name=\""+CurrentBookName+"\"]/Volume[@Number=\""+CurrentVolume.ToString()+"\"]/Chapter[@Number=\""+CurrentChapter.ToString()+"\"]");
					MyNode = n[0];
					// PictureSelection sets MaxPage again from the same chapter.
					MaxPage = Convert.ToInt32(MyNode.Attributes["TotalPages"].InnerText);

					PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);					
				}
			}
			else
			{
				XmlNode MyNode;
				XmlNodeList n;
				string query;

				query = "//Book[@Name=\""+CurrentBookName+"\"]/Volume[@Number=\""+CurrentVolume.ToString()+"\"]/Chapter[@Number=\""+CurrentChapter.ToString()+"\"]";			
				n = BooksDoc.SelectNodes(query);
				MyNode = n[0];
				MaxPage = Convert.ToInt32(MyNode.Attributes["TotalPages"].InnerText);

				PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);				
			}
        }

        /// <summary>
        /// Steps back one page, crossing to the last page of the previous chapter, or of the last
        /// chapter of the previous volume. From volume 3, chapter 1, page 1, with volume 2 holding
        /// 7 chapters and its chapter 7 holding 20 pages, the result is page 20 of chapter 7 in
        /// volume 2.
        /// </summary>
        private void PreviousButton()
        {
            if ( this.CurrentBookName == "")
            {
                MessageBox.Show("You must select a book to Read", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            CurrentPage = CurrentPage - 1;
            
            if ( CurrentPage < 1 )
            {
                CurrentPage = 1;
                CurrentChapter = CurrentChapter - 1;
			
                if ( CurrentChapter < 1 )
                {
                    CurrentChapter = 1;
                    CurrentVolume = CurrentVolume - 1;
				
                    // Each part is clamped to 1 and nothing is reloaded; starting from page 1,
                    // chapter 1, volume 1, that leaves the position unchanged.
                    if ( CurrentVolume < 1 )
                    {
                        CurrentVolume = 1;
                        MessageBox.Show("Beginning Reached, Cannot Show Previous", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    else
                    {
                        XmlNode MyNode;
                        XmlNodeList n;

                        n = BooksDoc.SelectNodes("//Book[@Name=\""+CurrentBookName+"\"]/Volume[@Number=\""+CurrentVolume.ToString()+"\"]");
                        MyNode = n[0];
                        CurrentChapter = Convert.ToInt32(MyNode.Attributes["TotalChapters"].InnerText);

                        n = BooksDoc.SelectNodes("//Book[@Name=\""+CurrentBookName+"\"]/Volume[@Number=\""+CurrentVolume.ToString()+"\"]/Chapter[@Number=\""+CurrentChapter.ToString()+"\"]");
                        MyNode = n[0];
                        CurrentPage = Convert.ToInt32(MyNode.Attributes["TotalPages"].InnerText);
					
                        MaxPage = CurrentPage;

                        PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);
                    }
                }
                else
                {
                    XmlNode MyNode;
                    XmlNodeList n;
                    string query;

                    query = "//Book[@Name=\""+CurrentBookName+"\"]/Volume[@Number=\""+CurrentVolume.ToString()+"\"]/Chapter[@Number=\""+CurrentChapter.ToString()+"\"]";			
                    n = BooksDoc.SelectNodes(query);
                    MyNode = n[0];
                    // The previous chapter's TotalPages is its last page number.
                    CurrentPage = Convert.ToInt32(MyNode.Attributes["TotalPages"].InnerText);
				
                    MaxPage = CurrentPage;

                    PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);
                }
            }
            else
            {
                // Within a chapter, only the page number changes.
                PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);
            }
        }
        private void pictureBox4_Click(object sender, System.EventArgs e)
        {
			PreviousChapter();        
        }

        /// <summary>
        /// Steps forward one page, crossing to page 1 of the next chapter past MaxPage, then to
        /// chapter 1 of the next volume past MaxChapter. With MaxPage 18, page 18 becomes 19, which
        /// is over 18, so the chapter goes up and the page returns to 1. Past MaxVolume the saved
        /// position is put back with a message, and nothing is reloaded.
        /// </summary>
        private void NextButton()
        {
            // The outer try catches what escapes the inner ones, including a throw from the
            // PictureSelection calls in their catch blocks.
            try
            {
                int TempPage, TempChapter, TempVolume;
			
                TempPage = CurrentPage;
                TempChapter = CurrentChapter;
                TempVolume = CurrentVolume;
			
                // Both an empty name and "None" count as no book here.
                if ( this.CurrentBookName == "None" || this.CurrentBookName == "")
                {
                    MessageBox.Show("You must select a book to Read", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                CurrentPage = CurrentPage + 1;

                // MaxPage is the shown chapter's count, kept by PictureSelection.
                if( CurrentPage > MaxPage )
                {
                    CurrentChapter = CurrentChapter + 1;
				
                    if ( CurrentChapter > MaxChapter )
                    {
                        CurrentChapter = 1;
                        CurrentPage = 1;
                        CurrentVolume = CurrentVolume + 1;
				
                        try
                        {
                            if ( CurrentVolume > MaxVolume )
                            {
                                CurrentPage = TempPage;
                                CurrentChapter = TempChapter;
                                CurrentVolume = TempVolume;
                                MessageBox.Show("There are no more pages to show", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);
                            }
                        }
                        catch(Exception){
                            MessageBox.Show("Error Occured in Volume Advance", "Serious Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            CurrentPage = TempPage;
                            CurrentChapter = TempChapter;
                            CurrentVolume = TempVolume;
                            PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);
                        }
                    }
                    else
                    {
                        try
                        {
                            CurrentPage = 1;
                            PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);
                        }
                        catch(Exception){
                            MessageBox.Show("Error Occured in Chapter Advance", "Serious Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            CurrentPage = TempPage;
                            CurrentChapter = TempChapter;
                            CurrentVolume = TempVolume;
                            PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);
                        }
                    }	
                }
                else
                {
                    try
                    {
                        PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);
                    }
                    catch(Exception){
                        MessageBox.Show("Error Occured in Page Advance", "Serious Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        CurrentPage = TempPage;
                        CurrentChapter = TempChapter;
                        CurrentVolume = TempVolume;
                        PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);
                    }
                }		
            }
            catch( Exception ex )
            {
                MessageBox.Show( ex.Message, "Next Button Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

		/// <summary>
		/// The page, chapter and volume counts that the next-page and next-chapter checks compare
		/// against. PictureSelection overwrites the page and chapter counts on each lookup.
		/// </summary>
		public int MaximumPage
		{
			get
			{			
				return MaxPage;
			}
			set
			{
				MaxPage = value;
			}
		}
		public int MaximumChapter
		{
			get
			{
				return MaxChapter;
			}
			set
			{
				MaxChapter = value;
			}
		}
		/// <summary>
		/// The only way MaxVolume is set; while it is 0, every volume advance ends with the
		/// no-more-pages message.
		/// </summary>
		public int MaximumVolume
		{
			get
			{
				return MaxVolume;
			}
			set
			{
				MaxVolume = value;
			}
		}


		/// <summary>
		/// Setting the position does not redraw; the page appears on the next Load, focus or
		/// navigation.
		/// </summary>
		public int CVolume
		{
			get
			{
				return CurrentVolume;
			}
			set
			{
				CurrentVolume = value;
			}
		}
		public int CChapter
		{
			get
			{
				return CurrentChapter;
			}
			set
			{
				CurrentChapter = value;
			}
		}
		public int CPage
		{
			get
			{
				return CurrentPage;
			}
			set
			{
				CurrentPage = value;
			}
		}


		/// <summary>
		/// Enables hiding the form with a middle click.
		/// </summary>
		public bool Mouse
		{
			get
			{
				return MouseMode;
			}
			set
			{
				MouseMode = value;
			}
		}
		public bool Esc
		{
			get
			{
				return EscMode;
			}
			set
			{
				EscMode = value;
			}
		}


		/// <summary>
		/// Changing the book leaves ShownBook on the old one, so ShowLastPage does nothing until a
		/// page of the new book has loaded.
		/// </summary>
		public string cBookName
		{
			get
			{
				return CurrentBookName;
			}
			set
			{
				CurrentBookName = value;
			}
		}


        private void pictureBox1_DoubleClick(object sender, System.EventArgs e)
        {
            NextButton();
        }

        private void pictureBox3_DoubleClick(object sender, System.EventArgs e)
        {
            PreviousButton();
        }

        /// <summary>
        /// Shared by pictureBox6 and panel1. The side buttons always turn pages, but left and right
        /// clicks do so only in free mode, where the context menu is removed and the right button
        /// is free. The middle button hides the form when Mouse is on.
        /// </summary>
        private void pictureBox6_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            switch(e.Button)
            {
                case System.Windows.Forms.MouseButtons.Left:
                    // Left Mouse Button
                    if(FreeMode)
                    {
                        NextButton();
                    }
                    break;

                case System.Windows.Forms.MouseButtons.Right:
                    // Right Mouse Button
                    if(FreeMode)
                    {
                        PreviousButton();
                    }
                    break;
                    
                case System.Windows.Forms.MouseButtons.XButton1:
                    PreviousButton();
                    break;

                case System.Windows.Forms.MouseButtons.XButton2:
                    NextButton();
                    break;
                case System.Windows.Forms.MouseButtons.Middle:
                    if(this.Mouse)
                    {
                        this.Hide();
                        Hidden = true;
                    }
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// Marks every character handled, so none reaches a child control.
        /// </summary>
        private void Full_Screen_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// With KeyPreview on, the form sees keys first; Escape hides it, and any other key is
        /// marked handled.
        /// </summary>
        private void Full_Screen_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if(e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                this.Hide();
                this.Hidden = true;
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Each time the form gets focus, the current page is looked up and loaded again, which
        /// also rereads Books.xml.
        /// </summary>
        private void Full_Screen_GotFocus(object sender, System.EventArgs e)
        {
            this.PictureSelection(CurrentPage, CurrentChapter, CurrentVolume);
        }

        private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        
        }


        /// <summary>
        /// Getting returns true in button mode. Setting repeats Load's layout from the form's
        /// current size, so when set before the form is shown, it uses the designer size until Load
        /// computes it again.
        /// </summary>
        public bool ButtonMode
        {
            get
            {
                return !FreeMode;
            }
            set
            {
                FreeMode = !value;
                
                if(!FreeMode)
                {
                    pictureBox1.Visible = true;
                    pictureBox2.Visible = true;
                    pictureBox3.Visible = true;
                    pictureBox4.Visible = true;
                    pictureBox5.Visible = true;

                    panel1.Height = Height - 50;
                    panel1.Width = Width - 10;

                    pictureBox1.Location = new Point( Width/2 + 50, (panel1.Height + 10));
                    pictureBox2.Location = new Point( Width/2, (panel1.Height + 10) );
                    pictureBox3.Location = new Point( Width/2 - 50, (panel1.Height + 10) );
                    pictureBox4.Location = new Point( Width/2 - 100, (panel1.Height + 10) );
                    pictureBox5.Location = new Point( Width/2 + 100, (panel1.Height + 10) );

                    this.panel1.ContextMenu = contextMenu1;
                    this.pictureBox6.ContextMenu = contextMenu1;
                    this.ContextMenu = contextMenu1;
                }
                else
                {
                    panel1.Height = Height - 1;
                    panel1.Width = Width - 1;

                    pictureBox1.Visible = false;
                    pictureBox2.Visible = false;
                    pictureBox3.Visible = false;
                    pictureBox4.Visible = false;
                    pictureBox5.Visible = false;

                    this.panel1.ContextMenu = null;
                    this.pictureBox6.ContextMenu = null;
                    this.ContextMenu = null;
                }
            }
        }
	}
}
