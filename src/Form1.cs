/*
 * Implements the main window of a reader for picture books organised as book, volume, chapter and
 * page, whose catalogue lives in Configuration\Books.xml and whose pictures are copied under the
 * Books folder. FillTree rebuilds the tree view from that XML. Tree selection and the
 * Next/Previous buttons move a shared position (CurrentBookName, CurrentVolume, CurrentChapter,
 * CurrentPage and their maxima), and PictureSelection resolves that position through the XML to a
 * file, shows it and mirrors it into the full-screen form. Imports run on worker threads while a
 * modal progress dialog blocks the window: BookUpdate turns a folder tree into catalogue entries
 * and renumbered page files, and XIB_Import unpacks a binary file holding an XML catalogue
 * followed by page data. SetPrefs reads Configuration\Settings.xml, and the focus handlers poll
 * flags left by other dialogs to reload settings or the tree; the relative paths used throughout
 * depend on the current directory being the executable's folder.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;


namespace Manga_Reader
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	/// 

	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem6;
		/// <summary>
		/// The full-screen form, created in Form1_Load. The window writes the position and maxima
		/// into it, and reads the position back when its Hidden flag is set after it closes.
		/// </summary>
		private Full_Screen FullScreen;
		/// <summary>
		/// When true, FillTree returns without its explicit invalidate and refresh of the tree and
		/// panel.
		/// </summary>
		private bool ImportFlag;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.TextBox Hidden;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		/// <summary>
		/// Running count of tree rows taken as visible. FillTree sets it to the number of book
		/// nodes, an expand adds the node's children and a collapse subtracts them; the tree height
		/// is derived from it at 17 pixels a row.
		/// </summary>
		private int TotalVisibleNodes;
		/// <summary>
		/// Flipped on both mouse enter and mouse leave of the picture box, so, starting from false,
		/// it is true while the pointer is over the picture.
		/// </summary>
		private bool PictureCapture;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem menuItem17;
		private System.Windows.Forms.MenuItem menuItem18;
		private System.Windows.Forms.MenuItem menuItem19;
		private System.Windows.Forms.MenuItem menuItem20;
		private System.Windows.Forms.MenuItem menuItem22;
		private Export_Volume Volume_Export;

		////////////////////////////////////////////////////
		///***** Additional File Header Information **********
		public const byte UVersion = 1;
		/// <summary>
		/// Highest XIB version the importer accepts, as major UVersion and minor LVersion, compared
		/// against the first two header bytes.
		/// </summary>
		public const byte LVersion = 0;
		/// <summary>
		/// Length in bytes of the XIB header that XIB_Import reads before the catalogue length.
		/// </summary>
		public const byte UHeader = 128;
		public const byte LHeader = 0;
		public const byte DRM = 0;
		public const byte Encryption = 0;
		//// Header is 128 Bytes 
		////// + Binary File
		////// + Total Size
		////// + Version Number Mayor
		////// + Version Number Minor
		/// 64 extra bytes
		/// 
		///// Footer is 64 Bytes
		///// 
		////////////////////////////////////////////////////

		private System.Windows.Forms.FolderBrowserDialog ImportFolder;
		private System.Windows.Forms.Timer ImportSync;
		private Quick_Import XIB_Load_Progress;
		private Book_Selector Importer;
		/// <summary>
		/// True while the XIB file named by InputXIBFile is to be imported: set by the constructor
		/// for a command-line path and by menuItem23_Click around a menu import.
		/// </summary>
		private bool OpenXIB;
		private System.Windows.Forms.ImageList imageList2;
		private System.Windows.Forms.ToolBarButton toolBarButton6;
		private System.Windows.Forms.MenuItem menuItem21;
		/// <summary>
		/// Path of the XIB file that XIB_Import opens on its own thread, so it has to be assigned
		/// before that thread starts.
		/// </summary>
		private string InputXIBFile;
		private Import_Progress Progress;
		private System.Windows.Forms.MenuItem menuItem23;
		private System.Windows.Forms.OpenFileDialog XIBImport;
		private General_Settings Settings;
		private Export_Chapter Chapter_Export;
		private Volume_Selector ChapterImporter;
		private System.Windows.Forms.MenuItem menuItem24;
		private System.Windows.Forms.MenuItem menuItem25;
		private System.Windows.Forms.MenuItem menuItem26;
		private System.Windows.Forms.MenuItem menuItem27;
		private System.Windows.Forms.MenuItem menuItem28;
		private System.Windows.Forms.MenuItem menuItem29;
		private System.Windows.Forms.MenuItem menuItem30;
		private System.Windows.Forms.MenuItem menuItem31;
		private System.Windows.Forms.MenuItem menuItem32;
		private System.Windows.Forms.MenuItem menuItem33;
		private System.Windows.Forms.MenuItem menuItem34;
		private System.Windows.Forms.MenuItem menuItem35;
		private System.Windows.Forms.MenuItem menuItem36;
		private System.Windows.Forms.MenuItem menuItem37;
		private System.Windows.Forms.MenuItem menuItem38;
		private System.Windows.Forms.MenuItem menuItem39;
		private System.Windows.Forms.MenuItem menuItem40;
		private System.Windows.Forms.MenuItem menuItem41;
		private System.Windows.Forms.Panel panel2;
		/// <summary>
		/// Numbering style for new volume names, read from //General/Volume by SetPrefs: true gives
		/// names like "Volume IV", false "Volume 4". The same style is handed to the importer
		/// dialogs.
		/// </summary>
		private bool RomanVolume;
		private bool RomanChapters;
		private bool isLoad;
		/// <summary>
		/// True until SetPrefs has read the last book name from //Window/Book once; later SetPrefs
		/// calls keep the book the user has selected since.
		/// </summary>
		private bool Init;

		/// <summary>
		/// Scroll target of panel1 as positive offsets. It is rebuilt from AutoScrollPosition on
		/// every wheel step and zeroed when a page loads.
		/// </summary>
		private int scrollx;
		private int scrolly;
		private int TreeX, TreeY;
		private int MaxFiles;
		/// <summary>
		/// Size in bytes of the read buffer for XIB_Import. SetPrefs sets it from //General/Buffer
		/// in megabytes; Form1_Load sets 4 MB before a command-line import.
		/// </summary>
		private int XBuffer; //X Box Buffer With Have 128MB Extra Ram, We Can Serve Really High Res Pictures
		/// <summary>
		/// Priority level 1 to 4 (Lowest, BelowNormal, Normal, AboveNormal) from //General/Thread.
		/// It is applied to the book import thread and handed to the importer dialogs, and it stays
		/// 0 until SetPrefs first succeeds.
		/// </summary>
		private int ThreadLevel;
		private int MouseX, MouseY;
		/// <summary>
		/// True while the pointer is over panel2 or the tree (set by TreeMouse, cleared by
		/// TreeExit); form_MouseWheel then scrolls the tree panel instead of the picture panel.
		/// </summary>
		private bool ScrollTree;
		private bool MouseScroll;
		private string CurrentBookName;
		/// <summary>
		/// Current reading position. Volume numbers count within the book and chapter numbers
		/// within the volume, as stored in the XML Number attributes, and page numbers count within
		/// the chapter. Page 0 means a book, volume or chapter node is shown rather than a page.
		/// </summary>
		private int CurrentChapter;
		private int CurrentVolume;
		private int CurrentPage;
		/// <summary>
		/// Counts that bound the position. PictureSelection refreshes MaxPage and MaxChapter for
		/// the page it shows, and NextButton uses all three to decide when to roll into the next
		/// chapter or volume.
		/// </summary>
		private int MaxPage;
		private int MaxChapter;
		private int MaxVolume;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.MenuItem menuItem42;
		private System.Windows.Forms.MenuItem menuItem43;
		private System.Windows.Forms.MenuItem menuItem44;
		/// <summary>
		/// In-memory catalogue from Configuration\Books.xml. FillTree replaces it with a fresh load
		/// from disk, so import code has to save it before the tree is refilled or its changes are
		/// lost.
		/// </summary>
		private XmlDocument BooksDoc;
		/// <summary>
		/// Settings document, reloaded from disk at the start of every SetPrefs call.
		/// </summary>
		private XmlDocument Prefs;
		/// <summary>
		/// The designer image, kept as the placeholder for book nodes and missing covers.
		/// PictureSelection never disposes it, because it is shown again and again.
		/// </summary>
		private Image BlankPic;
		/// <summary>
		/// True until the first SetPrefs call, which alone sets the maxima and the full-screen form
		/// for the last-read book.
		/// </summary>
		private bool FullscreenInit;

		/// <summary>
		/// CMD is the path of an XIB file to import once the form loads, or an empty string for
		/// none.
		/// </summary>
		public Form1(string CMD)
		{
			InputXIBFile = CMD;
			// A command-line file sets OpenXIB so that Form1_Load starts the import. The catalogue
			// is loaded after moving to the executable's folder so that its relative path
			// resolves.
			if(InputXIBFile != "")
			{
				OpenXIB = true;
				BooksDoc = new XmlDocument();
				Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
				BooksDoc.Load(@".\Configuration\Books.xml");
			}
			else
				OpenXIB = false;
			MouseScroll = false;
			ImportFlag = false;
			// Every relative path in the class, such as .\Configuration and .\Books, resolves
			// against the executable's folder from here on.
			Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
			FullscreenInit = true;
			TotalVisibleNodes = 0;
			PictureCapture = false;			
			Init = true;
			isLoad = true;
			RomanChapters = true;
			RomanVolume = true;
			MaxFiles = 0;
			//
			// Required for Windows Form Designer support
			//
			
			InitializeComponent();
			CurrentBookName = "";
			// The position starts at volume 1, chapter 1, page 1 with every maximum 1, until a
			// book is chosen or SetPrefs restores the last one.
			CurrentChapter = CurrentVolume = CurrentPage = MaxPage = MaxChapter = MaxVolume = 1;
			scrollx = scrolly = TreeX = TreeY = 0;
			ScrollTree = false;
			// FillTree loads BooksDoc and fills the tree. It returns false only when it caught an
			// exception, and the form then closes.
			if(!FillTree())
			{
				MessageBox.Show("Error Initializing Explorer",
					"Critical Error",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				this.Close();
			}
			// Captured before any page replaces the picture box image.
			BlankPic = pictureBox1.Image;
			Prefs = new XmlDocument();
			Prefs.Load(Directory.GetCurrentDirectory()+@"\Configuration\Settings.xml");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem23 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuItem18 = new System.Windows.Forms.MenuItem();
			this.menuItem19 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem22 = new System.Windows.Forms.MenuItem();
			this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem24 = new System.Windows.Forms.MenuItem();
			this.menuItem25 = new System.Windows.Forms.MenuItem();
			this.menuItem26 = new System.Windows.Forms.MenuItem();
			this.menuItem27 = new System.Windows.Forms.MenuItem();
			this.menuItem28 = new System.Windows.Forms.MenuItem();
			this.menuItem29 = new System.Windows.Forms.MenuItem();
			this.menuItem30 = new System.Windows.Forms.MenuItem();
			this.menuItem31 = new System.Windows.Forms.MenuItem();
			this.menuItem32 = new System.Windows.Forms.MenuItem();
			this.menuItem33 = new System.Windows.Forms.MenuItem();
			this.menuItem34 = new System.Windows.Forms.MenuItem();
			this.menuItem35 = new System.Windows.Forms.MenuItem();
			this.menuItem36 = new System.Windows.Forms.MenuItem();
			this.menuItem42 = new System.Windows.Forms.MenuItem();
			this.menuItem43 = new System.Windows.Forms.MenuItem();
			this.menuItem44 = new System.Windows.Forms.MenuItem();
			this.menuItem37 = new System.Windows.Forms.MenuItem();
			this.menuItem38 = new System.Windows.Forms.MenuItem();
			this.menuItem39 = new System.Windows.Forms.MenuItem();
			this.menuItem40 = new System.Windows.Forms.MenuItem();
			this.menuItem41 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.Hidden = new System.Windows.Forms.TextBox();
			this.ImportFolder = new System.Windows.Forms.FolderBrowserDialog();
			this.ImportSync = new System.Windows.Forms.Timer(this.components);
			this.XIBImport = new System.Windows.Forms.OpenFileDialog();
			this.panel2 = new System.Windows.Forms.Panel();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuItem1,
																					 this.menuItem2,
																					 this.menuItem5,
																					 this.menuItem24,
																					 this.menuItem37,
																					 this.menuItem3});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem7,
																					   this.menuItem11,
																					   this.menuItem15,
																					   this.menuItem19});
			this.menuItem1.Text = "File";
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 0;
			this.menuItem7.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem8,
																					  this.menuItem9,
																					  this.menuItem10,
																					  this.menuItem23});
			this.menuItem7.Text = "Import";
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 0;
			this.menuItem8.Text = "Book";
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 1;
			this.menuItem9.Text = "Volume";
			this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 2;
			this.menuItem10.Text = "Chapter";
			this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
			// 
			// menuItem23
			// 
			this.menuItem23.Index = 3;
			this.menuItem23.Text = "XIB File";
			this.menuItem23.Click += new System.EventHandler(this.menuItem23_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 1;
			this.menuItem11.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem12,
																					   this.menuItem13,
																					   this.menuItem14});
			this.menuItem11.Text = "Export";
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 0;
			this.menuItem12.Text = "Book";
			this.menuItem12.Click += new System.EventHandler(this.menuItem12_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 1;
			this.menuItem13.Text = "Volume";
			this.menuItem13.Click += new System.EventHandler(this.menuItem13_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 2;
			this.menuItem14.Text = "Chapter";
			this.menuItem14.Click += new System.EventHandler(this.menuItem14_Click);
			// 
			// menuItem15
			// 
			this.menuItem15.Index = 2;
			this.menuItem15.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem16,
																					   this.menuItem17,
																					   this.menuItem18});
			this.menuItem15.Text = "Delete";
			// 
			// menuItem16
			// 
			this.menuItem16.Index = 0;
			this.menuItem16.Text = "Book";
			// 
			// menuItem17
			// 
			this.menuItem17.Index = 1;
			this.menuItem17.Text = "Volume";
			// 
			// menuItem18
			// 
			this.menuItem18.Index = 2;
			this.menuItem18.Text = "Chapter";
			// 
			// menuItem19
			// 
			this.menuItem19.Index = 3;
			this.menuItem19.Text = "Exit";
			this.menuItem19.Click += new System.EventHandler(this.menuItem19_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem22,
																					   this.menuItem20});
			this.menuItem2.Text = "Settings";
			// 
			// menuItem22
			// 
			this.menuItem22.Index = 0;
			this.menuItem22.Text = "General";
			this.menuItem22.Click += new System.EventHandler(this.menuItem22_Click);
			// 
			// menuItem20
			// 
			this.menuItem20.Index = 1;
			this.menuItem20.Text = "Web";
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 2;
			this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem6});
			this.menuItem5.Text = "View";
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 0;
			this.menuItem6.Text = "Full Screen";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// menuItem24
			// 
			this.menuItem24.Index = 3;
			this.menuItem24.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem25,
																					   this.menuItem29,
																					   this.menuItem32,
																					   this.menuItem42});
			this.menuItem24.Text = "Advance";
			this.menuItem24.Click += new System.EventHandler(this.menuItem24_Click);
			// 
			// menuItem25
			// 
			this.menuItem25.Index = 0;
			this.menuItem25.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem26,
																					   this.menuItem27,
																					   this.menuItem28});
			this.menuItem25.Text = "Custom Add";
			// 
			// menuItem26
			// 
			this.menuItem26.Index = 0;
			this.menuItem26.Text = "Book";
			// 
			// menuItem27
			// 
			this.menuItem27.Index = 1;
			this.menuItem27.Text = "Volume";
			// 
			// menuItem28
			// 
			this.menuItem28.Index = 2;
			this.menuItem28.Text = "Chapter";
			// 
			// menuItem29
			// 
			this.menuItem29.Index = 1;
			this.menuItem29.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem30,
																					   this.menuItem31});
			this.menuItem29.Text = "Merge";
			// 
			// menuItem30
			// 
			this.menuItem30.Index = 0;
			this.menuItem30.Text = "Books";
			// 
			// menuItem31
			// 
			this.menuItem31.Index = 1;
			this.menuItem31.Text = "Volumes";
			// 
			// menuItem32
			// 
			this.menuItem32.Index = 2;
			this.menuItem32.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem33,
																					   this.menuItem34,
																					   this.menuItem35,
																					   this.menuItem36});
			this.menuItem32.Text = "Modify";
			// 
			// menuItem33
			// 
			this.menuItem33.Index = 0;
			this.menuItem33.Text = "Book";
			// 
			// menuItem34
			// 
			this.menuItem34.Index = 1;
			this.menuItem34.Text = "Volume";
			// 
			// menuItem35
			// 
			this.menuItem35.Index = 2;
			this.menuItem35.Text = "Chapter";
			// 
			// menuItem36
			// 
			this.menuItem36.Index = 3;
			this.menuItem36.Text = "Page";
			// 
			// menuItem42
			// 
			this.menuItem42.Index = 3;
			this.menuItem42.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem43,
																					   this.menuItem44});
			this.menuItem42.Text = "Reorder";
			// 
			// menuItem43
			// 
			this.menuItem43.Index = 0;
			this.menuItem43.Text = "Volumes";
			// 
			// menuItem44
			// 
			this.menuItem44.Index = 1;
			this.menuItem44.Text = "Chapters";
			// 
			// menuItem37
			// 
			this.menuItem37.Index = 4;
			this.menuItem37.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem38,
																					   this.menuItem39});
			this.menuItem37.Text = "Web";
			// 
			// menuItem38
			// 
			this.menuItem38.Index = 0;
			this.menuItem38.Text = "Sync";
			// 
			// menuItem39
			// 
			this.menuItem39.Index = 1;
			this.menuItem39.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem40,
																					   this.menuItem41});
			this.menuItem39.Text = "Server List";
			// 
			// menuItem40
			// 
			this.menuItem40.Index = 0;
			this.menuItem40.Text = "Add Server";
			// 
			// menuItem41
			// 
			this.menuItem41.Index = 1;
			this.menuItem41.Text = "Remove Server";
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 5;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem4,
																					  this.menuItem21});
			this.menuItem3.Text = "Help";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 0;
			this.menuItem4.Text = "About";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem21
			// 
			this.menuItem21.Index = 1;
			this.menuItem21.Text = "Help";
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						 this.toolBarButton1,
																						 this.toolBarButton2,
																						 this.toolBarButton6,
																						 this.toolBarButton4,
																						 this.toolBarButton3});
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList2;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(600, 42);
			this.toolBar1.TabIndex = 3;
			this.toolBar1.GotFocus += new System.EventHandler(this.treeView1_GotFocus);
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			this.toolBar1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.form_MouseWheel);
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.ImageIndex = 0;
			this.toolBarButton1.Text = "Sync";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.ImageIndex = 4;
			this.toolBarButton2.Text = "Screen";
			// 
			// toolBarButton6
			// 
			this.toolBarButton6.ImageIndex = 1;
			this.toolBarButton6.Text = "Live CD";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.ImageIndex = 3;
			this.toolBarButton4.Text = "Previous";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.ImageIndex = 2;
			this.toolBarButton3.Text = "Next";
			// 
			// imageList2
			// 
			this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList2.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.AutoScroll = true;
			this.panel1.BackColor = System.Drawing.SystemColors.ControlText;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Location = new System.Drawing.Point(200, 48);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(400, 395);
			this.panel1.TabIndex = 2;
			this.panel1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.form_MouseWheel);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.SystemColors.ControlText;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, -8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(16, 16);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.MouseEnter += new System.EventHandler(this.pictureBox1_MouseEnter);
			this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
			this.pictureBox1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.form_MouseWheel);
			this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseEnter);
			this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureBox1_MouseDown);
			// 
			// Hidden
			// 
			this.Hidden.Location = new System.Drawing.Point(160, 184);
			this.Hidden.Name = "Hidden";
			this.Hidden.TabIndex = 0;
			this.Hidden.Text = "";
			this.Hidden.Visible = false;
			this.Hidden.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.form_MouseWheel);
			// 
			// ImportFolder
			// 
			this.ImportFolder.Description = "Select the Root Directory";
			this.ImportFolder.ShowNewFolderButton = false;
			// 
			// ImportSync
			// 
			this.ImportSync.Tick += new System.EventHandler(this.ImportSync_Tick);
			// 
			// XIBImport
			// 
			this.XIBImport.DefaultExt = "XIB";
			this.XIBImport.Filter = "R.o.D. Export Files|*.XIB";
			// 
			// panel2
			// 
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.panel2.AutoScroll = true;
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel2.Controls.Add(this.treeView1);
			this.panel2.Location = new System.Drawing.Point(0, 48);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(200, 392);
			this.panel2.TabIndex = 4;
			this.panel2.MouseEnter += new System.EventHandler(this.TreeMouse);
			this.panel2.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.form_MouseWheel);
			this.panel2.MouseLeave += new System.EventHandler(this.TreeExit);
			// 
			// treeView1
			// 
			this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.Scrollable = false;
			this.treeView1.Size = new System.Drawing.Size(195, 387);
			this.treeView1.TabIndex = 0;
			this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
			this.treeView1.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCollapse);
			this.treeView1.GotFocus += new System.EventHandler(this.treeView1_GotFocus);
			this.treeView1.MouseEnter += new System.EventHandler(this.TreeMouse);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeView1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.form_MouseWheel);
			this.treeView1.MouseLeave += new System.EventHandler(this.TreeExit);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 441);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.Hidden);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu;
			this.Name = "Form1";
			this.Text = "R.o.D. - The Viewer (Public Alpha 1)";
			this.Resize += new System.EventHandler(this.FormResize);
			this.GotFocus += new System.EventHandler(this.Form1_GotFocus);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.form_MouseWheel);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args) 
		{
			// The first command-line argument, if any, is the XIB file to import. With no argument
			// the empty string tells the constructor there is none.
			string Input = "";
			if(args.Length > 0)
				Input = args[0];
			Application.EnableVisualStyles();
			Application.DoEvents();
			Application.Run(new Form1(Input));
		}


		

		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
		}

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons are told apart by their index in toolBar1.Buttons: 0 (Sync) refills the
			// tree, 1 (Screen) opens full screen, 3 goes to the previous page and 4 to the next;
			// index 2 has no action here.
			switch(toolBar1.Buttons.IndexOf(e.Button))
			{
				case 0: //Refresh Tree
					treeView1.Nodes.Clear();
					FillTree();
					break;
				case 1: //FullScreen View
					// cBookName stays empty until a book has been selected in the tree or restored
					// by SetPrefs.
					if(FullScreen.cBookName == "")
					{
						MessageBox.Show("You must select a book before trying to switch to fullscreen", 
							"Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
					}
					else
					{
						// Page 0 means a book, volume or chapter node is shown; in that case full
						// screen starts at page 1 instead.
						if(CurrentPage == 0)
							CurrentPage = 1;
						// SetPrefs pushes the current full-screen options into the form before it
						// is shown.
						SetPrefs();
						FullScreen.ShowDialog();
						// Under Mono the focus does not come back before ShowDialog returns, so
						// the flags the dialog set are picked up here.
						treeView1_GotFocus(this,EventArgs.Empty);
						FullScreen.Hidden = false;
					}
					break;
				case 4: //Next Page 
					NextButton();
					break;
				case 3: //Previous Page
					PreviousButton();
					break;
					
			}
		}

		/// <summary>
		/// Works the same as the Screen toolbar button. It refuses when no book is selected, turns
		/// page 0 into 1, applies the preferences, shows the full-screen form modally and then
		/// takes back its position through treeView1_GotFocus.
		/// </summary>
		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			if(FullScreen.cBookName == "")
			{
				MessageBox.Show("You must select a book before trying to switch to fullscreen", 
					"Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			else
			{
				if(CurrentPage == 0)
					CurrentPage = 1;
				SetPrefs();
				FullScreen.ShowDialog();
				treeView1_GotFocus(this,e);
				FullScreen.Hidden = false;
			}
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// The helper forms are created here, before SetPrefs writes into FullScreen, Importer
			// and ChapterImporter, and before any focus handler reads their flags.
			FullScreen = new Full_Screen();
			Settings = new General_Settings();
			Importer = new Book_Selector();
			ChapterImporter = new Volume_Selector();
			// I Have No Fucking Clue Why It's Needed, But This Fixes The Awful Problem
			Hidden.Focus();	
			if(OpenXIB)
			{
				// The extension is the text after the last dot, compared without regard to case:
				// "Vol1.XIB" passes, while "Vol1.zip" and a name with no dot are refused.
				string[] sp = InputXIBFile.Split('.');
				if(sp[sp.Length-1].ToLower() != "xib")
				{
					MessageBox.Show("Bad File, Can't Import Unknown Types","Import Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
				else
				{
					// Set here because SetPrefs, which normally sets XBuffer from the settings,
					// runs only at the end of this method.
					XBuffer = 1024*1024*4; //4MB Buffer (we want the page added bandwidth to be low)
					XIB_Load_Progress = new Quick_Import();
					// XIB_Import runs on its own thread and hides XIB_Load_Progress when it ends,
					// and that is what returns the modal ShowDialog below.
					Thread ImportThread = new Thread(new ThreadStart(this.XIB_Import));
					ImportThread.Start();
					Thread.Sleep(0);
					XIB_Load_Progress.ShowDialog();
					// The import saved Books.xml, and FillTree reloads the catalogue from it.
					treeView1.Nodes.Clear();
					FillTree();
					if(treeView1.Nodes.Count > 0)
					{
						// Expanding and collapsing the first node runs AfterExpand and
						// AfterCollapse once. TotalVisibleNodes ends where it started, but the
						// tree height passes through the collapse sizing rules.
						treeView1.TopNode.Expand();
						treeView1.TopNode.Collapse();
					}
				}
			}
			// Runs last, so it finds every helper form created and the refreshed catalogue.
			SetPrefs();
		}

		/// <summary>
		/// Reloads Configuration\Settings.xml and copies it into fields and helper forms. A missing
		/// node gives a null reference, which the catch turns into a "Preference Error" message,
		/// leaving the later settings unread.
		/// </summary>
		private void SetPrefs()
		{
			try
			{
				Prefs = new XmlDocument();
				Prefs.Load(Directory.GetCurrentDirectory()+"\\Configuration\\Settings.xml");
				// //Window/Book names the last book, but it is taken only on the first call, while
				// Init is set.
				XmlNode PrefSetter = Prefs.SelectSingleNode("//Window/Book");
				if(Init)
				{
					CurrentBookName = PrefSetter.InnerText;
					Init = false;
				}
				PrefSetter = Prefs.SelectSingleNode("//Full/Mode");
				// Values are compared exactly: only "Button" turns button mode on, only "False"
				// turns the mouse off and only "True" turns Esc on.
				if(PrefSetter.InnerText == "Button")
					FullScreen.ButtonMode = true;
				else
					FullScreen.ButtonMode = false;

				PrefSetter = Prefs.SelectSingleNode("//Full/Mouse");
				if(PrefSetter.InnerText == "False")
					FullScreen.Mouse = false;
				else
					FullScreen.Mouse = true;


				PrefSetter = Prefs.SelectSingleNode("//Full/Esc");
				if(PrefSetter.InnerText == "True")
					FullScreen.Esc = true;
				else
					FullScreen.Esc = false;


				PrefSetter = Prefs.SelectSingleNode("//General/Buffer");
				// The setting is in megabytes, so "8" gives 8*1024*1024 = 8388608 bytes.
				XBuffer = Convert.ToInt32(PrefSetter.InnerText)*1024*1024;

				PrefSetter = Prefs.SelectSingleNode("//General/Thread");
				// Unrecognised text falls back to level 1, the same as "Lowest".
				switch(PrefSetter.InnerText)
				{
					case "Lowest":
						ThreadLevel = 1;
						Importer.ThreadPriority = 1;
						ChapterImporter.Threading = 1;
						break;
					case "Below Normal":
						ThreadLevel = 2;
						Importer.ThreadPriority = 2;
						ChapterImporter.Threading = 2;
						break;
					case "Normal":
						ThreadLevel = 3;
						Importer.ThreadPriority = 3;
						ChapterImporter.Threading = 3;
						break;
					case "Above Normal":
						ThreadLevel = 4;
						Importer.ThreadPriority = 4;
						ChapterImporter.Threading = 4;
						break;
					default:
						ThreadLevel = 1;
						Importer.ThreadPriority = 1;
						ChapterImporter.Threading = 1;
						break;
				}

				PrefSetter = Prefs.SelectSingleNode("//General/Volume");
				if(PrefSetter.InnerText == "True")
				{
					RomanVolume = true;
					Importer.RomanVolumes = true;
					ChapterImporter.RomanVolumes = true;
				}
				else
				{
					Importer.RomanVolumes = false;
					ChapterImporter.RomanVolumes = false;
					RomanVolume = false;
				}

				PrefSetter = Prefs.SelectSingleNode("//General/Chapter");
				if(PrefSetter.InnerText == "True")
				{
					RomanChapters = true;
					Importer.RomanChapters = true;
					ChapterImporter.RomanChapters = true;
				}
				else
				{
					RomanChapters = false;
					Importer.RomanChapters = false;
					ChapterImporter.RomanChapters = false;
				}

				//Load up our selected book last or continue current one

				if((CurrentBookName != "None")&& (CurrentBookName != "") && (FullscreenInit))
				{
					FullscreenInit = false;
					// The restored book opens at volume 1, chapter 1, page 1. Its maxima come from
					// the Book node, its volume 1 and that volume's chapter 1.
					CurrentVolume = 1;
					CurrentChapter = 1;
					CurrentPage = 1;
					XmlNode Selector = BooksDoc.SelectSingleNode("//Book[@Name=\""+CurrentBookName+"\"]");
					// A book name not found in the catalogue returns here, and nothing is shown.
					// FullscreenInit has already been cleared, so the lookup is not tried again.
					if(Selector == null)
					{
						return;
					}
					else
					{
						MaxVolume = Convert.ToInt32(Selector.Attributes["TotalVolumes"].InnerText);
					}
					FullScreen.MaximumVolume = MaxVolume;
					Selector = BooksDoc.SelectSingleNode("//Book[@Name=\""+CurrentBookName+"\"]/Volume[@Number=\"1\"]");
					MaxChapter = Convert.ToInt32(Selector.Attributes["TotalChapters"].InnerText);
					FullScreen.MaximumChapter = MaxChapter;
					Selector = BooksDoc.SelectSingleNode("//Book[@Name=\""+CurrentBookName+"\"]/Volume[@Number=\"1\"]/Chapter[@Number=\"1\"]");
					MaxPage = Convert.ToInt32(Selector.Attributes["TotalPages"].InnerText);
					FullScreen.MaximumPage = MaxPage;
					FullScreen.cBookName = CurrentBookName;
				}
				// Only the first call, at startup, loads the last-read book.
				FullscreenInit = false;
				//Shows The Current Page of our Current Book
				if((CurrentBookName != "None")&& (CurrentBookName != ""))
				{
					// Shows the current position whenever a book is set, so reapplying the
					// settings redisplays the page the reader is on.
					PictureSelection(CurrentPage,CurrentChapter,CurrentVolume);
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,
					"Preference Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

		}

		/// <summary>
		/// Scrolls 20 pixels per wheel event in one of two panels: the tree panel while ScrollTree
		/// is set, otherwise the picture panel. A positive Delta scrolls up.
		/// </summary>
		private void form_MouseWheel(object sender, MouseEventArgs e)
		{
			if(ScrollTree)
			{
				if(e.Delta > 0)
				{
					// AutoScrollPosition reads back negative offsets but is set with positive
					// ones, hence the sign change. With the wheel turned up, a read of (0,-100)
					// sets (0,80).
					panel2.AutoScrollPosition = new Point((-1)*panel2.AutoScrollPosition.X,(-1)*panel2.AutoScrollPosition.Y-20);
				}
				else
				{
					panel2.AutoScrollPosition = new Point((-1)*panel2.AutoScrollPosition.X,(-1)*panel2.AutoScrollPosition.Y+20);
				}
			}
			else
			{
				if(e.Delta > 0)
				{
					//Scroll Up
					scrollx = -1*panel1.AutoScrollPosition.X;
					// The same conversion for panel1, with the result kept in scrollx and scrolly.
					scrolly = -1*panel1.AutoScrollPosition.Y;
					scrolly += -20;
					panel1.AutoScrollPosition = new Point(scrollx,scrolly);
					//Small 
				}
				else
				{//Scroll down
					scrollx = -1*panel1.AutoScrollPosition.X;
					scrolly = -1*panel1.AutoScrollPosition.Y;
					scrolly += 20;
					panel1.AutoScrollPosition = new Point(scrollx,scrolly);
				}
			}
		}

		/// <summary>
		/// Turns a user's tree selection into the current position and shows the matching picture.
		/// The node's depth picks the case: 1 is a book, 2 a volume, 3 a chapter and 4 a page. Each
		/// case also reads the counts from BooksDoc and copies the position and maxima into the
		/// full-screen form.
		/// </summary>
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			try
			{
				int vis = treeView1.VisibleCount;
				Console.WriteLine(vis);
				// Only mouse and keyboard selections are handled. NextButton and PreviousButton
				// set SelectedNode from code, which raises this event with another action, so the
				// position they set is not overwritten here.
				if((e.Action == TreeViewAction.ByMouse)||(e.Action == TreeViewAction.ByKeyboard))
				{
					treeView1.PathSeparator = "/";
					// With "/" as the separator, FullPath is, for example, "Animal Farm/Volume
					// I/Chapter II/Page 3". Removing "Page " and splitting gives four parts, the
					// last of which is the page number "3".
					string temp = e.Node.FullPath;
					temp = temp.Replace("Page ","");
					string[] Tree  = temp.Split('/');
					int level = Tree.Length;

					switch (level) 
					{
						case 1:
							//Book OverView
							CurrentBookName = Tree[0];
							// A book shows the blank picture at volume 1, chapter 1, page 0, so
							// the next Next shows page 1 of the first chapter.
							XmlNodeList Results;
							string xpath = "//Book[@Name=\""+Tree[0]+"\"]";
							Results = BooksDoc.SelectNodes(xpath);
							XmlNode Node = Results[0];
							CurrentBookName = Tree[0];
							//Set To Blank Picture
							pictureBox1.Height = BlankPic.Height;
							pictureBox1.Width = BlankPic.Width;
							pictureBox1.Image = BlankPic;
							FullScreen.cBookName = CurrentBookName;
							FullScreen.CPage = 1;
							FullScreen.CChapter = 1;
							FullScreen.CVolume = 1;
							CurrentVolume = 1;
							CurrentChapter = 1;
							// Page 0 marks that no page is shown. NextButton raises it to 1, and
							// PreviousButton treats it as the start of the chapter and steps back
							// to the previous one.
							CurrentPage = 0;
							xpath = "//Book[@Name=\""+Tree[0]+"\"]/"+
								"Volume[@Number=\"1\"]/"+
								"Chapter[@Number= \"1\"]";
							Results = BooksDoc.SelectNodes(xpath);
							Node = Results[0];
							// The maxima of the first chapter and the first volume are needed so
							// that NextButton knows when to cross into the next chapter or volume.
							MaxPage = Convert.ToInt32(Node.Attributes["TotalPages"].InnerText);
							FullScreen.MaximumPage = MaxPage;
							
							xpath = "//Book[@Name=\""+Tree[0]+"\"]/Volume[@Number=\"1\"]";
							Results = BooksDoc.SelectNodes(xpath);
							Node = Results[0];
							MaxChapter = Convert.ToInt32(Node.Attributes["TotalChapters"].InnerText);
							FullScreen.MaximumChapter = MaxChapter;
							
							xpath = "//Book[@Name=\""+Tree[0]+"\"]";
							Results = BooksDoc.SelectNodes(xpath);
							Node = Results[0];
							MaxVolume = Convert.ToInt32(Node.Attributes["TotalVolumes"].InnerText);
							FullScreen.MaximumVolume = MaxVolume;
							break;
						case 2:
							//Animal Farm, Prologue
							//Pre Load the Volume or Chapter Picture
						
							xpath = "//Book[@Name=\""+Tree[0]+"\"]"+
								"/Volume[@Name=\""+Tree[1]+"\"]";
							Results = BooksDoc.SelectNodes(xpath);
							Node = Results[0];
							// Volume covers sit directly in the book's folder, where BookUpdate
							// copies them, under the name given in the volume's Picture attribute.
							temp = @".\Books\"+Tree[0]+@"\"+
								Node.Attributes["Picture"].InnerText;
							CurrentPage = 0;
							CurrentChapter = 1;
							CurrentBookName = Tree[0];
							// A cover name that is empty, or that names a file missing on disk,
							// shows the blank picture instead.
							if(File.Exists(temp))
							{
								Bitmap
									bmp = new Bitmap(Path.GetFullPath(temp));
								pictureBox1.Image = bmp;
								pictureBox1.Height = bmp.Height;
								pictureBox1.Width = bmp.Width;
								// The picture is centred horizontally: a 300-pixel image in a
								// 400-pixel panel goes to x = 50, and a 600-pixel one to 0.
								pictureBox1.Location = 
									new Point(Math.Max(0,(panel1.ClientSize.Width-bmp.Width)/2),pictureBox1.Location.Y);
							}
							else
							{
								pictureBox1.Height = BlankPic.Height;
								pictureBox1.Width = BlankPic.Width;
								pictureBox1.Image = BlankPic;
							}
							FullScreen.cBookName = CurrentBookName;
							FullScreen.CPage = 1;
							FullScreen.CChapter = 1;
							xpath = "//Book[@Name=\""+Tree[0]+"\"]/Volume[@Name=\""+Tree[1]+"\"]/"+
								"Chapter[@Number= \"1\"]";
							Results = BooksDoc.SelectNodes(xpath);
							Node = Results[0];
							MaxPage = Convert.ToInt32(Node.Attributes["TotalPages"].InnerText);
							FullScreen.MaximumPage = MaxPage;
							
							xpath = "//Book[@Name=\""+Tree[0]+"\"]/Volume[@Name=\""+Tree[1]+"\"]";
							Results = BooksDoc.SelectNodes(xpath);
							Node = Results[0];
							// The volume is found by its name, but the position stores its Number
							// attribute.
							CurrentVolume = Convert.ToInt32(Node.Attributes["Number"].InnerText);
							FullScreen.CVolume = CurrentVolume;
							MaxChapter = Convert.ToInt32(Node.Attributes["TotalChapters"].InnerText);
							FullScreen.MaximumChapter = MaxChapter;
							
							//I KNOW THIS IS REDUNDANT. BUT NOT TIME.
							xpath = "//Book[@Name=\""+Tree[0]+"\"]";
							Results = BooksDoc.SelectNodes(xpath);
							Node = Results[0];
							MaxVolume = Convert.ToInt32(Node.Attributes["TotalVolumes"].InnerText);
							FullScreen.MaximumVolume = MaxVolume;
							
							break;
						case 3:
							//Animal Farm, Prologue, A.png
							//STORE STORE STORE

							xpath = "//Book[@Name=\""+Tree[0]+"\"]"+
								"/Volume[@Name=\""+Tree[1]+"\"]/Chapter[@Name= \""+Tree[2]+"\"]";
							Results = BooksDoc.SelectNodes(xpath);
							Node = Results[0];
							// Chapter covers sit in the volume folder, where BookUpdate copies
							// them.
							temp = @".\Books\"+Tree[0]+@"\"+Tree[1]+@"\"+Node.Attributes["Picture"].InnerText;
							CurrentPage = 0;
							if(File.Exists(temp))
							{
								Bitmap
									bmp = new Bitmap(Path.GetFullPath(temp));
								pictureBox1.Image = bmp;
								pictureBox1.Height = bmp.Height;
								pictureBox1.Width = bmp.Width;
								pictureBox1.Location = 
									new Point(Math.Max(0,(panel1.ClientSize.Width-bmp.Width)/2),pictureBox1.Location.Y);
							}
							else
							{
								pictureBox1.Height = BlankPic.Height;
								pictureBox1.Width = BlankPic.Width;
								pictureBox1.Image = BlankPic;
							}
							CurrentBookName = Tree[0];
							FullScreen.cBookName = CurrentBookName;
							FullScreen.CPage = 1;
							xpath = "//Book[@Name=\""+Tree[0]+"\"]/Volume[@Name=\""+Tree[1]+"\"]/"+
								"Chapter[@Name= \""+Tree[2]+"\"]";
							Results = BooksDoc.SelectNodes(xpath);
							Node = Results[0];
							// The chapter is found by its name, and its Number, which counts from
							// 1 within the volume, becomes the position.
							CurrentChapter = Convert.ToInt32(Node.Attributes["Number"].InnerText);
							FullScreen.CChapter = CurrentChapter;
							MaxPage = Convert.ToInt32(Node.Attributes["TotalPages"].InnerText);
							FullScreen.MaximumPage = MaxPage;
							
							xpath = "//Book[@Name=\""+Tree[0]+"\"]/Volume[@Name=\""+Tree[1]+"\"]";
							Results = BooksDoc.SelectNodes(xpath);
							Node = Results[0];
							CurrentVolume = Convert.ToInt32(Node.Attributes["Number"].InnerText);
							FullScreen.CVolume = CurrentVolume;
							MaxChapter = Convert.ToInt32(Node.Attributes["TotalChapters"].InnerText);
							FullScreen.MaximumChapter = MaxChapter;
							
							//THIS IS REDUNDANT, THERE'S A BETTER WAY. But not time.
							xpath = "//Book[@Name=\""+Tree[0]+"\"]";
							Results = BooksDoc.SelectNodes(xpath);
							Node = Results[0];
							MaxVolume = Convert.ToInt32(Node.Attributes["TotalVolumes"].InnerText);
							FullScreen.MaximumVolume = MaxVolume;
							break;
						case 4:
							// Animal Farm/Prologue/A.png
							//GO GO GO
						try
						{
							// The page is matched by its Number attribute. Its text is the stored
							// file name, such as "3.jpg".
							xpath = "//Book[@Name=\""+Tree[0]+
								"\"]/Volume[@Name=\""+Tree[1]+
								"\"]/Chapter[@Name= \""+Tree[2]+
								"\"]/Page[@Number=\""+Tree[3]+
								"\"]";
							Results = BooksDoc.SelectNodes(xpath);
							Node = Results[0];
							temp = @".\Books\"+Tree[0]+@"\"+Tree[1]+@"\"+Tree[2]+@"\"+Node.InnerText;
							// new Bitmap throws ArgumentException for a missing or unreadable
							// file, and that is caught below as the I/O error.
							Bitmap
								bmp = new Bitmap(Path.GetFullPath(temp));
							pictureBox1.Image = bmp;
							pictureBox1.Height = bmp.Height;
							pictureBox1.Width = bmp.Width;
							pictureBox1.Location = new Point(Math.Max(0,(panel1.ClientSize.Width-bmp.Width)/2),pictureBox1.Location.Y);
							CurrentBookName = Tree[0];
							FullScreen.cBookName = CurrentBookName;
							// CurrentPage comes from the matched node, so this case leaves the
							// position on a real page number.
							CurrentPage = Convert.ToInt32(Node.Attributes["Number"].InnerText);
							FullScreen.CPage = CurrentPage;

							xpath = "//Book[@Name=\""+Tree[0]+"\"]/Volume[@Name=\""+Tree[1]+"\"]/"+
								"Chapter[@Name= \""+Tree[2]+"\"]";
							Results = BooksDoc.SelectNodes(xpath);
							Node = Results[0];
							CurrentChapter = Convert.ToInt32(Node.Attributes["Number"].InnerText);
							FullScreen.CChapter = CurrentChapter;
							MaxPage = Convert.ToInt32(Node.Attributes["TotalPages"].InnerText);
							FullScreen.MaximumPage = MaxPage;
							
							xpath = "//Book[@Name=\""+Tree[0]+"\"]/Volume[@Name=\""+Tree[1]+"\"]";
							Results = BooksDoc.SelectNodes(xpath);
							Node = Results[0];
							CurrentVolume = Convert.ToInt32(Node.Attributes["Number"].InnerText);
							FullScreen.CVolume = CurrentVolume;
							MaxChapter = Convert.ToInt32(Node.Attributes["TotalChapters"].InnerText);
							FullScreen.MaximumChapter = MaxChapter;
							
							//THIS IS REDUNDANT, THERE'S A BETTER WAY. But not time.
							xpath = "//Book[@Name=\""+Tree[0]+"\"]";
							Results = BooksDoc.SelectNodes(xpath);
							Node = Results[0];
							MaxVolume = Convert.ToInt32(Node.Attributes["TotalVolumes"].InnerText);
							FullScreen.MaximumVolume = MaxVolume;
						}
						catch(ArgumentException)
						{
							pictureBox1.Image = BlankPic;
							MessageBox.Show("File I/O Error On ParseLoad","Serious Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						}
						catch(Exception)
						{
							pictureBox1.Image = BlankPic;
							MessageBox.Show("Xml Parsing Error-After Select","Serious Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						}
							break;
						default:
							break;
					}
				}
			}
			catch(Exception err)
			{
				// Errors from cases 1 to 3, such as a name missing from BooksDoc giving a null
				// node, end here with the exception's message.
				MessageBox.Show(err.Message,"Error in Tree Selection",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Reloads Books.xml from disk into BooksDoc and appends one tree node per book, volume,
		/// chapter and page, with image indexes 0 to 3 by depth. A chapter is added only if it has
		/// pages, a volume only if it has chapters and a book only if it has volumes. Nodes are
		/// appended without clearing the tree, so callers clear treeView1.Nodes first. Returns
		/// false only when loading or reading threw.
		/// </summary>
		private bool FillTree()
		{
			bool Flag = true;
			int Counter = 0;
			try
			{
				BooksDoc = new XmlDocument();
				// Replaces any unsaved changes in BooksDoc with the file's content.
				BooksDoc.Load(@".\Configuration\Books.xml");
				XmlElement BooksRoot = BooksDoc.DocumentElement;
				// GRABBING THE NEW COLLECTION SYSTEM NODE
				XmlNodeList ChildList;
				XmlNodeList Vol,Chap,Pages;
				TreeNode TN,TN1,TN2,TN3;
				// Books are taken from the Book children of every Collection element.
				ChildList = BooksRoot.SelectNodes("//Collection/Book");
				if(ChildList == null)
					return true;
				//Home Screen - First Start
				foreach(XmlNode Books in ChildList)
				{
					Counter+=1;
					TN = new TreeNode(Books.Attributes["Name"].InnerText,0,0);
					Vol = Books.SelectNodes("./Volume");
					if(!(Vol.Count == 0))
					{
						foreach(XmlNode Volumes in Vol)
						{
							//Volume 1
							Counter+=1;
							TN1 = new TreeNode(Volumes.Attributes["Name"].InnerText,1,1);
							Chap = Volumes.SelectNodes("./Chapter");
							if(!(Chap.Count == 0))
							{
								Counter+=1;
								foreach(XmlNode Chapters in Chap)
								{
									//chapter 1
									Counter+=1;
									TN2 = new TreeNode(Chapters.Attributes["Name"].InnerText,2,2);
									Pages = Chapters.SelectNodes("./Page");
									if(!(Pages.Count == 0))
									{
										foreach(XmlNode Page in Pages)
										{
											Counter+=1;
											// Page nodes are labelled "Page " plus the Number, and
											// AfterSelect strips that prefix again to find the
											// page.
											TN3 = new TreeNode("Page "+Page.Attributes["Number"].InnerText,3,3);
											TN2.Nodes.Add(TN3);
										}
										TN1.Nodes.Add(TN2);
									}
									
								}
								TN.Nodes.Add(TN1);
								
							}
						}
						treeView1.Nodes.Add(TN);					
					}
				}
				// The tree does not scroll by itself (Scrollable is false). Instead it is made at
				// least 17 pixels tall per book node and panel2 scrolls it, so 30 books give 510
				// pixels.
				if(treeView1.Height < 17*treeView1.Nodes.Count)
				{
					//18% of the drawing will be out of site, but how many of them are drawn?
					treeView1.Height = 17*treeView1.Nodes.Count;
				}			
				
				// Every node starts collapsed, so only the book rows are visible.
				TotalVisibleNodes = treeView1.Nodes.Count;
				if(ImportFlag)
					return Flag;
				else
				{
					treeView1.Invalidate();
					treeView1.Refresh();
					panel2.Refresh();
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,"Unknown Error",MessageBoxButtons.OK,MessageBoxIcon.Stop);
				Flag = false;
			}
			return Flag;
		}

		/// <summary>
		/// Once the pointer leaves the tree or its panel, wheel events go back to the picture
		/// panel.
		/// </summary>
		private void TreeExit(Object sender, EventArgs e)
		{
			ScrollTree = false;

		}

		private void TreeMouse(object sender, EventArgs e)
		{
			ScrollTree = true;
		}
		/// <summary>
		/// Re-centres the picture in the resized panel. When the rows fit in panel2, the tree is
		/// stretched to panel2's height less 5 pixels.
		/// </summary>
		private void FormResize(object sender, EventArgs e)
		{
			pictureBox1.Location = new Point(Math.Max(0,(panel1.ClientSize.Width - pictureBox1.Image.Width)/2),pictureBox1.Location.Y);
			if((TotalVisibleNodes*17) < panel2.Height)
			{
				treeView1.Height = panel2.Height-5;
			}
		}

		/// <summary>
		/// Advances one page, rolling over to page 1 of the next chapter, or of the first chapter
		/// of the next volume. The position and maxima decide what to show and PictureSelection
		/// loads it; the tree selection is moved alongside so the highlighted node keeps in step.
		/// If a step throws, the saved position is restored and shown again.
		/// </summary>
		private void NextButton()
		{
			// Saved so that the position can be put back when the end of the book is reached or an
			// advance fails.
			int Previous = CurrentPage;
			int preChap = CurrentChapter;
			int preVol = CurrentVolume;
			try
			{
				if((CurrentBookName == "None")||(CurrentBookName == ""))
				{
					MessageBox.Show("You must select a book to Read",
						"Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
				else
				{
					//My Naming Conventions are so Confusing
					//Chapter Tracking System For Reading A Giant Pool of Sections
					//Two Major Parts - Advancing The Page
					//Under Part 1 - If Our Page Is Greater Than the Max
					CurrentPage += 1;
					// Example: with MaxPage 20 and MaxChapter 5, page 20 of chapter 3 becomes page
					// 1 of chapter 4, and page 20 of chapter 5 becomes page 1 of chapter 1 in the
					// next volume.
					if(CurrentPage>MaxPage)
					{
						//Part III - Advancing to Next Chapter
						CurrentChapter+=1;
						if(CurrentChapter>MaxChapter)
						{
							//Part II - Advancing to Next Volume
							CurrentChapter = 1;
							CurrentPage = 1;
							CurrentVolume += 1;
							try
							{
								// Past the last volume, the old position is restored and nothing
								// new is shown.
								if(CurrentVolume>MaxVolume)
								{
									//Last Chapter, Last Volume,Last Page.
									CurrentPage = Previous;
									CurrentChapter = preChap;
									CurrentVolume = preVol;
									MessageBox.Show("There are no more pages to show",
										"Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
								}
								else
								{
									//Loading Next Volume Cover Page
									if(!(treeView1.SelectedNode.NextNode == null))	
									{
										// From the last page node of a volume, Parent.Parent is
										// the volume, its next sibling is the next volume, and
										// FirstNode.FirstNode is the first page of that volume's
										// first chapter.
										treeView1.SelectedNode=treeView1.SelectedNode.NextNode;
										treeView1.SelectedNode.Expand();
									}
									else if(!(treeView1.SelectedNode.Parent == null))
									{
										treeView1.SelectedNode = treeView1.SelectedNode.Parent.Parent;
										treeView1.SelectedNode = treeView1.SelectedNode.NextNode;
										if(!(treeView1.SelectedNode.FirstNode == null))
											treeView1.SelectedNode = treeView1.SelectedNode.FirstNode.FirstNode;
										treeView1.SelectedNode.Expand();
									}
									PictureSelection(CurrentPage,CurrentChapter,CurrentVolume);		
								}
							}
							catch(Exception)
							{
								MessageBox.Show("Error Occured in Volume Advance",
									"Serious Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
								CurrentPage = Previous;
								CurrentChapter = preChap;
								CurrentVolume = preVol;
								PictureSelection(CurrentPage,CurrentChapter,CurrentVolume);
							}
						}
						else
						{	//Part IV - ADVANCING THE CHAPTER
							try
							{
								CurrentPage = 1;
								//Loading Next Chapter Cover Page
								if(!(treeView1.SelectedNode.NextNode == null))	
								{
									treeView1.SelectedNode=treeView1.SelectedNode.NextNode;
									treeView1.SelectedNode.Expand();
								}
								else if(!(treeView1.SelectedNode.Parent == null))
								{
									// From the last page of a chapter, Parent is the chapter, its
									// next sibling is the next chapter and FirstNode is that
									// chapter's first page.
									treeView1.SelectedNode = treeView1.SelectedNode.Parent;
									treeView1.SelectedNode = treeView1.SelectedNode.NextNode;
									if(!(treeView1.SelectedNode.FirstNode == null))
										treeView1.SelectedNode = treeView1.SelectedNode.FirstNode;
									treeView1.SelectedNode.Expand();
								}
								// PictureSelection reads MaxPage for the new chapter, so the next
								// advance uses the right bound.
								PictureSelection(CurrentPage,CurrentChapter,CurrentVolume);
							}
							catch(Exception)
							{
								MessageBox.Show("Error Occured in Chapter Advance",
									"Serious Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
								CurrentPage = Previous;
								CurrentChapter = preChap;
								CurrentVolume = preVol;
								PictureSelection(CurrentPage,CurrentChapter,CurrentVolume);
							}

						}
					}
					else
					{//Normal Page Advance
						try
						{
							// Within a chapter, the next sibling is the next page node.
							if(!(treeView1.SelectedNode.NextNode == null))	
							{
								treeView1.SelectedNode=treeView1.SelectedNode.NextNode;
								treeView1.SelectedNode.Expand();
							}
							else if(!(treeView1.SelectedNode.Parent == null))
							{
								treeView1.SelectedNode = treeView1.SelectedNode.Parent;
								treeView1.SelectedNode = treeView1.SelectedNode.NextNode;
								if(!(treeView1.SelectedNode.FirstNode == null))
									treeView1.SelectedNode = treeView1.SelectedNode.FirstNode;
								treeView1.SelectedNode.Expand();
							}
							PictureSelection(CurrentPage,CurrentChapter,CurrentVolume);
						}
						catch(Exception)
						{
							MessageBox.Show("Error Occured in Page Advance",
								"Serious Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
							CurrentPage = Previous;
							CurrentChapter = preChap;
							CurrentVolume = preVol;
							PictureSelection(CurrentPage,CurrentChapter,CurrentVolume);
						}
					}
				}
			}
			catch(Exception error)
			{
				MessageBox.Show(error.Message,
									"Next Button Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		

		/// <summary>
		/// Steps back one page. From page 1 it goes to the last page of the previous chapter, and
		/// from chapter 1 to the last page of the last chapter of the previous volume, reading the
		/// counts from BooksDoc. At volume 1, chapter 1 it only reports that the beginning has been
		/// reached.
		/// </summary>
		private void PreviousButton()
		{
			try
			{
				if((CurrentBookName == "None")||(CurrentBookName == ""))
				{
					MessageBox.Show("You must select a book to Read",
						"Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
				else 
				{
					//Chapter Tracking System
					//Three Major Parts - Backing up The Page
					//Backing Up Page, Results in Less Than 1
					int preVal = CurrentPage;
					CurrentPage -= 1;
					if(CurrentPage<1)//Less Than Page 1
					{
						// Page 0 (a book, volume or chapter node selected) also counts as before
						// the start, so it moves to the previous chapter just as page 1 does.
						CurrentPage = preVal;
						if(CurrentPage == 0)
							CurrentPage = 1;
						CurrentChapter-=1;//IE Page 0
						if(CurrentChapter<1) //Less Than Chapter 1
						{
							//Part II - Returning to The Previous Volume
							CurrentChapter = 1;
							// Example: from volume 2, chapter 1, page 1 the volume drops to 1. The
							// chapter becomes that volume's TotalChapters, say 4, and the page
							// becomes that chapter's TotalPages, say 18.
							CurrentVolume-=1;
							if(CurrentVolume<1)
							{
								// At the very start, the volume is put back to 1 and the chapter
								// stays 1; nothing is reloaded.
								CurrentVolume = 1;
								MessageBox.Show("Beginning Reached, Cannot Show Previous", 
									"Information",MessageBoxButtons.OK,MessageBoxIcon.Information);
							}
							else
							{
								//We Load The End Of The Previous Volume - reset volume
								XmlNode Selector;
								XmlNodeList List;
								List = BooksDoc.SelectNodes("//Book[@Name=\""+CurrentBookName+"\"]/Volume[@Number=\""+
									CurrentVolume.ToString()+"\"]");
								Selector = List[0];
								CurrentChapter = Convert.ToInt32(Selector.Attributes["TotalChapters"].InnerText);
								List = BooksDoc.SelectNodes("//Book[@Name=\""+CurrentBookName+"\"]/Volume[@Number=\""+
									CurrentVolume.ToString()+"\"]/Chapter[@Number=\""+CurrentChapter.ToString()+
									"\"]");
								Selector = List[0];
								CurrentPage = Convert.ToInt32(Selector.Attributes["TotalPages"].InnerText);
								MaxPage = CurrentPage;
								// From a page node, Parent.Parent is the volume, PrevNode is the
								// previous volume, then come its last chapter and that chapter's
								// last page.
								treeView1.SelectedNode= treeView1.SelectedNode.Parent.Parent.PrevNode.LastNode.LastNode;
								PictureSelection(CurrentPage,CurrentChapter,CurrentVolume);
							}
						}
						else
						{
							//Refresh the Page Counter - Reset Chapter
							string Path = "//Book[@Name=\""+CurrentBookName+"\"]/Volume[@Number=\""+
								CurrentVolume.ToString()+"\"]/Chapter[@Number=\""+CurrentChapter.ToString()+
								"\"]";
							XmlNode Selector;
							XmlNodeList List;
							List = BooksDoc.SelectNodes(Path);
							Selector = List[0];
							// The previous chapter is looked up by its number in the same volume,
							// and its page count becomes both the page and MaxPage.
							CurrentPage = Convert.ToInt32(Selector.Attributes["TotalPages"].InnerText);
							MaxPage = CurrentPage;
							//Terrible Coded
							if(!(treeView1.SelectedNode.PrevNode == null))	
							{
								treeView1.SelectedNode = treeView1.SelectedNode.PrevNode;
								treeView1.SelectedNode.Expand();
							}
							else if(!(treeView1.SelectedNode.Parent == null))
							{
								// From the first page of a chapter, Parent is the chapter,
								// PrevNode is the previous chapter and LastNode is its last page.
								treeView1.SelectedNode = treeView1.SelectedNode.Parent;
								treeView1.SelectedNode = treeView1.SelectedNode.PrevNode;
								if(!(treeView1.SelectedNode.LastNode == null))
									treeView1.SelectedNode = treeView1.SelectedNode.LastNode;
								treeView1.SelectedNode.Expand();
							}
							PictureSelection(CurrentPage,CurrentChapter,CurrentVolume);
						}
					}
					else
					{
						// Within a chapter, the previous sibling is the previous page node.
						if(!(treeView1.SelectedNode.PrevNode == null))	
						{
							treeView1.SelectedNode = treeView1.SelectedNode.PrevNode;
							treeView1.SelectedNode.Expand();
						}
						else if(!(treeView1.SelectedNode.Parent == null))
						{
							treeView1.SelectedNode = treeView1.SelectedNode.Parent;
							treeView1.SelectedNode = treeView1.SelectedNode.PrevNode;
							if(!(treeView1.SelectedNode.LastNode == null))
								treeView1.SelectedNode = treeView1.SelectedNode.LastNode;
							treeView1.SelectedNode.Expand();
						}
						PictureSelection(CurrentPage,CurrentChapter,CurrentVolume);
					}
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,
					"Previous Button Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Loads the page at the given page, chapter and volume numbers of CurrentBookName into the
		/// picture box. The volume and chapter are looked up by number to get their names and
		/// counts, then the page by number under those names. The file read is Books\book\volume
		/// name\chapter name\page text.
		/// </summary>
		private void PictureSelection(int tPage,int tChapter, int tVolume)
		{
			//Load the Page Based on the Parameters
			//Load Relative Values to Full-Screen Box
			FullScreen.CPage = tPage;
			FullScreen.CChapter = tChapter;
			FullScreen.CVolume = tVolume;
			//*****
			string temp,xpath;
			// Tree starts as [book, volume number, chapter number, page number]. Entries 1 and 2
			// are replaced by names below, for example "2" by "Volume II".
			string[] Tree = (CurrentBookName+"/"+tVolume.ToString()+"/"+tChapter.ToString()
				+"/"+tPage.ToString()).Replace("Page ","").Split('/');
			XmlNodeList Results ;
			try
			{
				xpath = "//Book[@Name=\""+Tree[0]+"\"]/Volume[@Number=\""+Tree[1]+"\"]/Chapter[@Number= \""+Tree[2]+
					"\"]";
				Results = BooksDoc.SelectNodes(xpath);
				XmlNode Node = Results[0];
				Tree[2] = Node.Attributes["Name"].InnerText;
				// MaxPage and MaxChapter are refreshed from the chapter and volume being shown,
				// and NextButton relies on them.
				MaxPage = Convert.ToInt32(Node.Attributes["TotalPages"].InnerText);

				xpath = "//Book[@Name=\""+Tree[0]+"\"]"+
					"/Volume[@Number=\""+Tree[1]+"\"]";
				Results = BooksDoc.SelectNodes(xpath);
				Node = Results[0];
				Tree[1] = Node.Attributes["Name"].InnerText;
				MaxChapter = Convert.ToInt32(Node.Attributes["TotalChapters"].InnerText);

				xpath = "//Book[@Name=\""+Tree[0]+"\"]"+
					"/Volume[@Name=\""+Tree[1]+"\"]/Chapter[@Name= \""+Tree[2]+"\"]/Page[@Number=\""+Tree[3]+"\"]";
				Results = BooksDoc.SelectNodes(xpath);
				Node = Results[0];
				temp = @".\Books\"+Tree[0]+@"\"+Tree[1]+@"\"+Tree[2]+@"\"+Node.InnerText;
				Bitmap
					bmp = new Bitmap(Path.GetFullPath(temp));
				scrollx = 0;
				scrolly = 0;
				// A new page starts scrolled to the top left.
				panel1.AutoScrollPosition = new Point(0,0);
				Image OldImage = pictureBox1.Image;
				pictureBox1.Image = bmp;
				// The previous bitmap is released once it has been replaced, except BlankPic,
				// which is shared and shown again.
				if(OldImage != BlankPic)
					OldImage.Dispose();
				pictureBox1.Height = bmp.Height;
				pictureBox1.Width = bmp.Width;
				// A page wider than panel1 starts at its left edge, where the scroll bar reaches.
				pictureBox1.Location = new Point(Math.Max(0,(panel1.ClientSize.Width-bmp.Width)/2),0);
				CurrentBookName = Tree[0];
				// Taken from the node actually matched.
				CurrentPage = Convert.ToInt32(Node.Attributes["Number"].InnerText);
			}
			catch(ArgumentException)
			{
				// Bitmap throws ArgumentException for a missing or invalid file. After either
				// failure the picture and CurrentPage stay as they were, though MaxPage and
				// MaxChapter may already have been updated.
				MessageBox.Show("File I/O Error On ParseLoad",
					"Serious Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			catch(Exception a)
			{
				MessageBox.Show(a.Message,
					"Serious Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Clicking the picture turns pages: the left and forward side buttons advance, and the
		/// right and back side buttons go back. The middle button records the press point and sets
		/// MouseScroll.
		/// </summary>
		private void PictureBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			switch(e.Button)
			{
				case MouseButtons.Left:
					NextButton();
					break;
				case MouseButtons.Right:
					PreviousButton();
					break;
				case MouseButtons.XButton1:
					PreviousButton();
					break;
				case MouseButtons.XButton2:
					NextButton();
					break;
				case MouseButtons.Middle:
					MouseScroll = true;
					MouseX = e.X;
					MouseY = e.Y;
					break;
			}
		}

		private void menuItem19_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Imports a folder tree as a new book. After a folder is chosen and DirValidation approves
		/// it and counts MaxFiles, BookUpdate runs on a worker thread while the window is hidden
		/// and the modal Import_Progress dialog is shown. BookUpdate hides that dialog when it
		/// ends, which returns ShowDialog, and the tree is then rebuilt from the saved catalogue.
		/// </summary>
		private void menuItem8_Click(object sender, EventArgs e)
		{
			if(ImportFolder.ShowDialog() != DialogResult.OK)
				return;
			if(ImportFolder.SelectedPath == "")
				return;
			//Validate Directories
			//Because A Whole Book Update Is BAD, WorkerThreads For Advanced Tasks


			if(!DirValidation())
				return;
			Progress = new Import_Progress();

			// Progress.Guard wraps BookUpdate together with the caption "Book Importing Error".
			Thread ProgressThread = new Thread(Progress.Guard(new ThreadStart(this.BookUpdate),"Book Importing Error"));
			// MaxFiles from DirValidation is the total the progress dialog counts towards.
			Progress.MaxFiles = MaxFiles;
			// ThreadLevel 0, which it stays until SetPrefs first succeeds, matches no case and
			// leaves the default priority.
			switch(ThreadLevel)
			{
				case 1:
					ProgressThread.Priority = ThreadPriority.Lowest;
					break;
				case 2:
					ProgressThread.Priority = ThreadPriority.BelowNormal;
					break;
				case 3:
					ProgressThread.Priority = ThreadPriority.Normal;
					break;
				case 4:
					ProgressThread.Priority = ThreadPriority.AboveNormal;
					break;
			}
			ProgressThread.Start();
			this.Hide();
			Progress.ShowDialog();
			this.Show();
			treeView1.Nodes.Clear();
			// Set before the refill so that FillTree skips its explicit repaint; it remains set
			// afterwards.
			ImportFlag = true;
			FillTree();
			ImportSync.Enabled = false;
			// A failed first import leaves the tree empty.
			if(treeView1.Nodes.Count > 0)
			{
				treeView1.TopNode.Expand();
				treeView1.TopNode.Collapse();
			}
		}

		/// <summary>
		/// Runs on the import thread. It copies a book laid out as a root folder, one subfolder per
		/// volume, one subfolder per chapter and picture files as pages into
		/// Books\book\volume\chapter, renaming the pages 1.ext, 2.ext and so on. It builds the
		/// matching Book element with counts, a cover per volume and chapter and numbering from 1,
		/// inserts it into BooksDoc in ordinal name order and saves Books.xml. Progress goes to
		/// Progress.IncrementFiles.
		/// </summary>
		private void BookUpdate()
		{
			bool SFlag = false;
			string FileType,FileName,QBook,QVol,QChap,SourceFolder,CoverName;
			string[] tempVol,tempChap,Get_Files;
			XmlNode Book,Volume,Chapter,Page;
			XmlElement BooksRoot;
			XmlAttribute XmlTemp;
			// Each imported book gets a fresh GUID as its UID attribute.
			Guid BookUID = Guid.NewGuid();
			BooksRoot = BooksDoc.DocumentElement;
			int Tprogress =0;
			//Adding a book to the collection
			Book = BooksDoc.CreateNode(XmlNodeType.Element,"Book","");
			XmlTemp = BooksDoc.CreateAttribute("Name");
			//File Location
			SourceFolder = ImportFolder.SelectedPath;
			//Volumes
			tempVol = Directory.GetDirectories(SourceFolder);
			// Array.Sort orders the folder paths as strings, and this order decides the volume
			// numbers: "Vol10" sorts before "Vol2".
			Array.Sort(tempVol);
			// The book name is the last segment of the chosen path, so "C:\Scans\Animal Farm"
			// gives "Animal Farm".
			XmlTemp.Value = SourceFolder.Substring(SourceFolder.LastIndexOf(Path.DirectorySeparatorChar)+1,SourceFolder.Length - SourceFolder.LastIndexOf(Path.DirectorySeparatorChar)-1);
			Directory.CreateDirectory(@".\Books\"+XmlTemp.Value);
			QBook = XmlTemp.Value;
			Book.Attributes.Append(XmlTemp);
			XmlTemp = BooksDoc.CreateAttribute("Author");
			XmlTemp.Value = "Unknown";
			Book.Attributes.Append(XmlTemp);	
			XmlTemp = BooksDoc.CreateAttribute("UID");
			//Maybe Just Trim A Little Bit? Nit.
			XmlTemp.Value = BookUID.ToString();
			Book.Attributes.Append(XmlTemp);
			XmlTemp = BooksDoc.CreateAttribute("TotalVolumes");
			// TotalVolumes is the number of volume subfolders.
			XmlTemp.Value = Convert.ToString(tempVol.Length);
			Book.Attributes.Append(XmlTemp);
			//Loading Sequence
			//Loading The Selected Folder Into the Directory Structure
			int WriteCounter,ChapCount,VolCount;
			ChapCount = VolCount = WriteCounter = 0;
			//Re-Adding Same Format To Large File Size
			
			foreach(string Vol in tempVol)
			{
				//VolumeLoop - Write Volume To Storage
				VolCount+=1;
				Volume = BooksDoc.CreateNode(XmlNodeType.Element,"Volume","");
				XmlTemp = BooksDoc.CreateAttribute("Number");
				XmlTemp.Value = VolCount.ToString();
				Volume.Attributes.Append(XmlTemp);
				XmlTemp = BooksDoc.CreateAttribute("Name");
				if(RomanVolume)
				{
					// Volume names follow the numbering setting, so volume 4 is "Volume IV" or
					// "Volume 4". The same name is used for the folder created under the book.
					XmlTemp.Value ="Volume "+RomanNumber(VolCount);
					QVol = XmlTemp.Value;
				}
				else
				{
					XmlTemp.Value = "Volume "+VolCount.ToString();
					QVol = XmlTemp.Value;
				}
				Volume.Attributes.Append(XmlTemp);
				Directory.CreateDirectory(@".\Books\"+QBook+@"\"+QVol);
				Get_Files = Directory.GetFiles(Vol);
				Array.Sort(Get_Files);
				
				XmlTemp = BooksDoc.CreateAttribute("Picture");
				// The volume's cover is the first file in sorted order whose extension is jpg,
				// bmp, png or gif, and it is copied into the book folder. A non-picture file
				// before it sets the name to empty and the search goes on; with no picture at all,
				// Picture stays empty.
				if(Get_Files.Length > 0)
				{
					for(int Vol_Cover = 0;Vol_Cover<Get_Files.Length;Vol_Cover+=1)
					{
						//Loading Picture File
						if(Get_Files[Vol_Cover].ToLower() != "thumbs.db")	//Windows Bullshit
						{
							if(((Get_Files[Vol_Cover].Substring(Get_Files[Vol_Cover].LastIndexOf(".")+1,
								Get_Files[Vol_Cover].Length-1-Get_Files[Vol_Cover].LastIndexOf(".")).ToLower()=="jpg") ||
								(Get_Files[Vol_Cover].Substring(Get_Files[Vol_Cover].LastIndexOf(".")+1,
								Get_Files[Vol_Cover].Length-1-Get_Files[Vol_Cover].LastIndexOf(".")).ToLower()=="bmp")||
								(Get_Files[Vol_Cover].Substring(Get_Files[Vol_Cover].LastIndexOf(".")+1,
								Get_Files[Vol_Cover].Length-1-Get_Files[Vol_Cover].LastIndexOf(".")).ToLower()=="png")||
								(Get_Files[Vol_Cover].Substring(Get_Files[Vol_Cover].LastIndexOf(".")+1,
								Get_Files[Vol_Cover].Length-1-Get_Files[Vol_Cover].LastIndexOf(".")).ToLower()=="gif")))
							{
								try
								{
									CoverName = Get_Files[Vol_Cover].Substring(Get_Files[Vol_Cover].LastIndexOf(Path.DirectorySeparatorChar)+1,
										Get_Files[Vol_Cover].Length-Get_Files[Vol_Cover].LastIndexOf(Path.DirectorySeparatorChar)-1);
									File.Copy(Get_Files[Vol_Cover],@".\Books\"+QBook+@"\"+CoverName,true);
									XmlTemp.Value = Get_Files[Vol_Cover].Substring(Get_Files[Vol_Cover].LastIndexOf(Path.DirectorySeparatorChar)+1,
										Get_Files[Vol_Cover].Length-Get_Files[Vol_Cover].LastIndexOf(Path.DirectorySeparatorChar)-1);
									Progress.IncrementFiles = Tprogress;
								}
								//File Already Exists - Will Never Occur 
								catch(Exception e)
								{
									Progress.ShowMessage(e.Message,"Critical Error-File Copy 1",MessageBoxIcon.Error);
									// A copy failure is reported through Progress and abandons the
									// import without saving.
									goto EndOfImport;
								}
								break;
							}
						}
						//Windows is retarded
						XmlTemp.Value = "";
					}
				}
				else
				{
					//No Pictures - Never Happens Still RETARD ALERT
					XmlTemp.Value = "";
				}
				Volume.Attributes.Append(XmlTemp);
				// Chapter folders are sorted the same way, and TotalChapters counts them.
				tempChap = Directory.GetDirectories(Vol);	//SubFolders, Or The Chapters
				Array.Sort(tempChap);
				XmlTemp = BooksDoc.CreateAttribute("TotalChapters");
				XmlTemp.Value = Convert.ToString(tempChap.Length);
				Volume.Attributes.Append(XmlTemp);
				//  Folders In Order, fOr Collections
				foreach(string Chap in tempChap)
				{
					//ChapterLoop - Write Chapter To Storage
					ChapCount+=1;
					// Chapter numbers restart at 1 in every volume, because ChapCount is reset
					// after each volume.
					Chapter = BooksDoc.CreateNode(XmlNodeType.Element,"Chapter","");
					XmlTemp = BooksDoc.CreateAttribute("Number");
					XmlTemp.Value = ChapCount.ToString();
					Chapter.Attributes.Append(XmlTemp);
					XmlTemp = BooksDoc.CreateAttribute("Name");
					//Roman Number System
					if(RomanChapters)
					{
						//Writing
						XmlTemp.Value = "Chapter "+RomanNumber(ChapCount);
						QChap = XmlTemp.Value;
					}
					else
					{
						XmlTemp.Value = "Chapter "+ChapCount.ToString();
						QChap = XmlTemp.Value;
					}
					Chapter.Attributes.Append(XmlTemp);
					Directory.CreateDirectory(@".\Books\"+QBook+@"\"+QVol+@"\"+QChap);
					Get_Files = Directory.GetFiles(Chap);
					Array.Sort(Get_Files);
					XmlTemp = BooksDoc.CreateAttribute("Picture");
					// A chapter's cover is the first picture file among its sorted files, copied
					// into the volume folder where AfterSelect looks for it. Picture stays empty
					// if there is none.
					if(Get_Files.Length > 0)
					{
						try
						{
							//Search For Cover
							for(int Chap_Cover = 0;Chap_Cover<Get_Files.Length;Chap_Cover+=1)
							{
								//Loading Picture File
								FileType = Get_Files[Chap_Cover].Substring(Get_Files[Chap_Cover].LastIndexOf(".")+1,
									Get_Files[Chap_Cover].Length-1-Get_Files[Chap_Cover].LastIndexOf("."));
								if(Get_Files[Chap_Cover] != "thumbs.db")	//Windows Bullshit
								{
									
									if((FileType.ToLower()=="jpg") ||(FileType.ToLower()=="bmp")||
										(FileType.ToLower()=="png")||(FileType.ToLower()=="gif"))
									{
										CoverName = Get_Files[Chap_Cover].Substring(Get_Files[Chap_Cover].LastIndexOf(Path.DirectorySeparatorChar)+1,
											Get_Files[Chap_Cover].Length-Get_Files[Chap_Cover].LastIndexOf(Path.DirectorySeparatorChar)-1);
										File.Copy(Get_Files[Chap_Cover],@".\Books\"+QBook+@"\"+QVol+@"\"+CoverName,true);
										XmlTemp.Value = Get_Files[Chap_Cover].Substring(Get_Files[Chap_Cover].LastIndexOf(Path.DirectorySeparatorChar)+1,
											Get_Files[Chap_Cover].Length-Get_Files[Chap_Cover].LastIndexOf(Path.DirectorySeparatorChar)-1);
										Progress.IncrementFiles = Tprogress;
										break;
									}
								}
							}
						}
						//This Can Occur In Certain Minor Malicious Cases
						catch(Exception e)
						{
							Progress.ShowMessage(e.Message,"Critical Error - File Copy 2",
								MessageBoxIcon.Error);
							goto EndOfImport;
						}
					}
					else
					{
						//Windows Again.
						XmlTemp.Value = "";
					}
					Chapter.Attributes.Append(XmlTemp);
					XmlTemp = BooksDoc.CreateAttribute("Subber");
					XmlTemp.Value = "Unknown";
					Chapter.Attributes.Append(XmlTemp);

					//Script Files - All Files Must Be Organized Before This
					Get_Files = Directory.GetFiles(Chap);
					Array.Sort(Get_Files);
					XmlTemp = BooksDoc.CreateAttribute("TotalPages");
					// TotalPages starts as the file count and drops by one for each file that is
					// not a jpg, bmp, png or gif, or whose path contains thumbs.db. Files a.png,
					// b.jpg and notes.txt give 2.
					XmlTemp.Value = Convert.ToString(Get_Files.Length);
					
					Chapter.Attributes.Append(XmlTemp);
					foreach(string Coll in Get_Files)
					{
						FileName = Coll.ToLower();
						FileType = Coll.Substring(Coll.LastIndexOf(".")+1,Coll.Length-1-Coll.LastIndexOf("."));
						// The lowered path is searched for "thumbs.db", so the test matches that
						// name in any case.
						if(FileName.IndexOf("thumbs.db") == -1)	//Windows Bullshit
						{
							if((FileType.ToLower()=="jpg") ||(FileType.ToLower()=="bmp") ||
								(FileType.ToLower()=="png")||(FileType.ToLower()=="gif"))
							{
								//I'll Add Some Better File Numbering Support When I Feel Like It
								try
								{
									// WriteCounter numbers the pages of this chapter from 1 and
									// restarts for each chapter.
									WriteCounter+=1;
									Page = BooksDoc.CreateNode(XmlNodeType.Element,"Page","");
									XmlTemp = BooksDoc.CreateAttribute("Number");
									XmlTemp.Value = WriteCounter.ToString();
									Page.Attributes.Append(XmlTemp);
									// Each page is copied under its number and its original
									// extension, so a second picture "b.JPG" becomes "2.JPG". The
									// Page node's text holds that file name.
									FileName = Directory.GetCurrentDirectory()+@"\Books\"+QBook+@"\"+QVol+@"\"+QChap+
										@"\"+WriteCounter.ToString()+"."+FileType;
									File.Copy(Coll,FileName,true);
									Tprogress+=1;
									Progress.IncrementFiles = Tprogress;
									Page.InnerText =WriteCounter.ToString()+"."+FileType;
									Chapter.AppendChild(Page);
								}
								catch(Exception e)
								{
									Progress.ShowMessage(e.Message,"Critical Error- File Copy 3",MessageBoxIcon.Error);
									goto EndOfImport;
								}
							}
							else
							{//Not a picture - it doesn't count as a page
								SFlag = true;
							}
						}
						else
						{//Ignore thumbs.db - it's not a good file to add
							SFlag = true;
						}
						if(SFlag)
						{
							SFlag = false;
							Chapter.Attributes["TotalPages"].Value = Convert.ToString(Convert.ToInt32(Chapter.Attributes["TotalPages"].Value)-1);
						}
					}
					WriteCounter = 0;
					Volume.AppendChild(Chapter);
				}
				//Reset Chapter Counter For Next - TEMP
				ChapCount = 0;
				Book.AppendChild(Volume);
			}
			// Insertion is ordinal by name. A name greater than the last book's is appended;
			// otherwise the book goes before the first book whose name is greater or equal.
			// Importing "B" into [A, C] places it before C, and an existing name goes before that
			// book, so both are kept.
			if(!(BooksRoot.LastChild == null))
			{
				//Sort Inserting into collection 
				if(string.CompareOrdinal(Book.Attributes["Name"].InnerText,BooksRoot.LastChild.Attributes["Name"].InnerText)>0)
					BooksRoot.AppendChild(Book);
				else
					for(int y=0;y<BooksRoot.ChildNodes.Count;y+=1)
					{
						if((string.CompareOrdinal(Book.Attributes["Name"].InnerText,BooksRoot.ChildNodes[y].Attributes["Name"].InnerText)<0) ||
							(string.CompareOrdinal(BooksRoot.ChildNodes[y].Attributes["Name"].InnerText,Book.Attributes["Name"].InnerText)==0))
						{
							if(y==0)
								BooksRoot.PrependChild(Book);
							else
								BooksRoot.InsertBefore(Book,BooksRoot.ChildNodes[y]);
							break;
						}
					}
			}
			else
			{
				BooksRoot.AppendChild(Book);
			}			
			BooksDoc.AppendChild(BooksRoot);
			// Saved before the caller refills the tree, which reloads from disk.
			BooksDoc.Save(@".\Configuration\Books.xml");
			// A copy failure jumps here. Books.xml is then not saved and the entries built so far
			// are dropped, while files already copied stay on disk; the dialog goes either way.
			EndOfImport:
				Progress.Hide();
		}

		/// <summary>
		/// Opens a fresh volume importer with the current threading and numbering settings. When it
		/// closes, treeView1_GotFocus refills the tree if the dialog set HiddenVolume.
		/// </summary>
		private void menuItem9_Click(object sender, EventArgs e)
		{
			Importer = new Book_Selector();
			Importer.ThreadPriority = ThreadLevel;
			Importer.RomanVolumes = RomanVolume;
			Importer.RomanChapters = RomanChapters;
			Importer.ShowDialog();
			treeView1_GotFocus(this,e);
		}

		/// <summary>
		/// Opens a fresh chapter importer with the current settings. When it closes,
		/// treeView1_GotFocus refills the tree if the dialog set ChapterSuccess.
		/// </summary>
		private void menuItem10_Click(object sender, EventArgs e)
		{
			ChapterImporter = new Volume_Selector();
			ChapterImporter.Threading = ThreadLevel;
			ChapterImporter.RomanChapters = RomanChapters;
			ChapterImporter.RomanVolumes = RomanVolume;
			ChapterImporter.ShowDialog();
			treeView1_GotFocus(this,e);
		}

		/// <summary>
		/// Converts by greedy subtraction: each step removes the largest of 1000, 900, 500, 400,
		/// 100, 90, 50, 40, 10, 9, 5, 4 and 1 that fits and appends its symbol. 1994 gives M, CM,
		/// XC, IV = "MCMXCIV", 4 gives "IV", and 0 gives the empty string.
		/// </summary>
		private string RomanNumber(int tNumber)
		{
			string Number="";
				//It Was Long As Hell.
			while (tNumber != 0)
			{
				if(tNumber>= 1000)
				{
					tNumber = tNumber-1000;
					Number +="M";
				}
				else if(tNumber >= 900)
				{
					tNumber = tNumber-900;
					Number += "CM";
				}
				else if(tNumber >= 500)
				{
					tNumber = tNumber-500;
					Number += "D";
				}
				else if(tNumber>= 400)
				{
					tNumber = tNumber-400;
					Number+="CD";
				}
				else if(tNumber>=100)
				{
					tNumber = tNumber-100;
					Number+="C";
				}
				else if(tNumber>=90)
				{
					tNumber = tNumber-90;
					Number +="XC";
				}
				else if(tNumber>=50)
				{
					tNumber = tNumber-50;
					Number+="L";
				}
				else if(tNumber>=40)
				{
					tNumber = tNumber-40;
					Number+="XL";
				}
				else if(tNumber>=10)
				{
					tNumber = tNumber-10;
					Number+="X";
				}
				else if(tNumber>=9)
				{
					tNumber = tNumber-9;
					Number+="IX";
				}
				else if(tNumber>=5)
				{
					tNumber = tNumber-5;
					Number+="V";
				}
				else if(tNumber>=4)
				{
					tNumber = tNumber-4;
					Number+="IV";
				}
				else
				{
					tNumber = tNumber - 1;
					Number+="I";
				}
					
			}
			return Number;
		}

		/// <summary>
		/// Checks that the chosen folder is shaped like a book and counts MaxFiles for the progress
		/// dialog. It needs at least one volume subfolder, at least one chapter subfolder in every
		/// volume and at least one file in every chapter; the first failure shows a message and
		/// returns false. MaxFiles sums the chapter files, less one wherever a Thumbs.db exists, so
		/// chapters of 20 and 21 files, one of them with Thumbs.db, give 40. An exception also
		/// returns false.
		/// </summary>
		private bool DirValidation()
		{
			bool Validate;
			string[]  Selection,Collection,Chapters;
			string Path;
			try
			{
				Path = ImportFolder.SelectedPath;
				MaxFiles = 0;
				//Nab the root folder (default book folder)
				if(Directory.Exists(Path))
				{//Host Folder
					Selection = Directory.GetDirectories(Path);//Volumes
					if(Selection.Length == 0)
					{
						//Imporper Book Format, Reason 2
						MessageBox.Show("Improper Book Format, Please See Help For More Info","Information",
							MessageBoxButtons.OK,MessageBoxIcon.Information);
						Validate = false;
					}
					else
					{
						foreach(string Vol in Selection)
						{
							//Verifies Volumes
							Chapters = Directory.GetDirectories(Vol);//Chapters
							if(Chapters.Length == 0)
							{
								//Imporper Book Format, Reason 2
								MessageBox.Show("Improper Book Format, Please See Help For More Info","Information",
									MessageBoxButtons.OK,MessageBoxIcon.Information);
								Validate = false;
								// The goto leaves both loops at once, with Validate already false.
								goto EndOfLoop;
							}
							else
							{
								//Or you could go overboard :D
								foreach(string Chap in Chapters)
								{
									//Verifies for Chapters
									Collection = Directory.GetFiles(Chap);//Pages
									if(Collection.Length == 0)
									{
										//Does Not Contain Pages, Error
										MessageBox.Show("Improper Book Format, Please See Help For More Info","Information",
											MessageBoxButtons.OK,MessageBoxIcon.Information);
										Validate = false;
										goto EndOfLoop;
									}
									else
									{
										//I laughed hard.
										//Estimated Number of Files.
										MaxFiles += Collection.Length;
										if(File.Exists(Chap+@"\"+"Thumbs.db"))
										{
											MaxFiles -=1;
										}
									}
								}
							}
						}
						Validate = true;
					}
				}
				else
				{
					//Invalid Folder
					MessageBox.Show("No Valid Directory", "Information",
						MessageBoxButtons.OK,MessageBoxIcon.Information);
					Validate = false;
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,"Directory Validation Error",
					MessageBoxButtons.OK,MessageBoxIcon.Error);
				Validate = false;
			}
			EndOfLoop:
				return Validate;
		}

		/// <summary>
		/// Disables the timer on its first tick. When Progress reports Exit, it shows the window
		/// and rebuilds the tree with scrolling turned on.
		/// </summary>
		private void ImportSync_Tick(object sender, System.EventArgs e)
		{
			//Loading Will Appear, 
			ImportSync.Enabled = false;
			//Syncronized.
			if(Progress.Exit){
				this.Show();
				treeView1.Nodes.Clear();
				treeView1.Scrollable = true;
				FillTree();
				ImportSync.Enabled = false;
			}
		}

		private void menuItem4_Click(object sender, EventArgs e)
		{
			// Crappy About Box
			About ReadMe = new About();
			ReadMe.ShowDialog();
		}

		/// <summary>
		/// Polls flags that other dialogs leave set. It reapplies the settings after the settings
		/// dialog and rebuilds the tree after a volume or chapter import, clearing each flag so
		/// that the work runs once.
		/// </summary>
		private void Form1_GotFocus(object sender, EventArgs e)
		{
			if(Settings.VisibleState)//Force Next
			{
				SetPrefs();
				Settings.VisibleState = false;
			}
			if(Importer.HiddenVolume)
			{
				treeView1.Nodes.Clear();
				treeView1.Scrollable = true;
				FillTree();
				Importer.HiddenVolume = false;
			}
			if(ChapterImporter.ChapterSuccess)
			{
				treeView1.Nodes.Clear();
				treeView1.Scrollable = true;
				FillTree();
				ChapterImporter.ChapterSuccess = false;
			}
		}

		/// <summary>
		/// Also called directly after each modal dialog closes. Besides the checks in
		/// Form1_GotFocus, it takes the position back from the full-screen form when its Hidden
		/// flag is set. After an import it rebuilds the tree with the tree's own scrolling off,
		/// then expands and collapses the first node once to resize it.
		/// </summary>
		private void treeView1_GotFocus(object sender, EventArgs e)
		{
			if(Settings.VisibleState)//Force Next
			{
				SetPrefs();
				Settings.VisibleState = false;
			}

			if(FullScreen.Hidden)
			{
				CurrentChapter = FullScreen.CChapter;
				CurrentPage = FullScreen.CPage;
				CurrentVolume = FullScreen.CVolume;
				PictureSelection(CurrentPage,CurrentChapter,CurrentVolume);
			}
			if(Importer.HiddenVolume)
			{
				treeView1.Nodes.Clear();
				treeView1.Scrollable = false;
				FillTree();
				Importer.HiddenVolume = false;
				treeView1.TopNode.Expand();
				treeView1.TopNode.Collapse();
			}
			if(ChapterImporter.ChapterSuccess)
			{
				treeView1.Nodes.Clear();
				treeView1.Scrollable = false;
				FillTree();
				ChapterImporter.ChapterSuccess = false;
				treeView1.TopNode.Expand();
				treeView1.TopNode.Collapse();
			}
			treeView1.Refresh();
		}

		/// <summary>
		/// A new settings form is created each time. SetPrefs runs before the form opens, and after
		/// it closes treeView1_GotFocus reapplies the settings if VisibleState was set.
		/// </summary>
		private void menuItem22_Click(object sender, EventArgs e)
		{
			//General Settings - Still Under Construction
			Settings = new General_Settings();
			SetPrefs();
			Settings.ShowDialog();
			treeView1_GotFocus(this,e);
			
		}

		/// <summary>
		/// Shows the blank picture while the book export dialog runs modally.
		/// </summary>
		private void menuItem12_Click(object sender, EventArgs e)
		{
			//Book Export Form - Still Under Construction
			this.pictureBox1.Image = BlankPic;
			Export_Book Exporter = new Export_Book();
			Exporter.ShowDialog();
		}


		//////////////////////////////////////////////
		///****** Beginning XIB Importer/Loader/Converter
		///Warning T_T
		///Deep regions of the code are caste in shadow.
		///A light can replace the shadow, but at a cost
		///////////////////////////////////////////////

		private void menuItem23_Click(object sender, EventArgs e)
		{
			// Imports an XIB file picked in a dialog, as Form1_Load does for a command-line file,
			// but with XBuffer already set by SetPrefs. The window stays hidden until the import
			// thread hides the progress dialog.
			XIB_Load_Progress = new Quick_Import();
			this.Hide();
			if(XIBImport.ShowDialog() == DialogResult.OK)
			{
				Thread ImportThread = new Thread(new ThreadStart(this.XIB_Import));
				// The thread is created first but started only after InputXIBFile is set, so
				// XIB_Import opens the chosen file.
				InputXIBFile = XIBImport.FileName;
				OpenXIB = true;
				ImportThread.Start();
				Thread.Sleep(0);
				XIB_Load_Progress.ShowDialog();
				this.Show();
				treeView1.Focus();
				treeView1.Nodes.Clear();
				FillTree();
				if(treeView1.Nodes.Count > 0)
				{
					treeView1.TopNode.Expand();
					treeView1.TopNode.Collapse();
				}
				OpenXIB = false;
			}
			else
				this.Show();
		}

		private void menuItem24_Click(object sender, EventArgs e)
		{
		
		}

		/// <summary>
		/// Also wired to MouseLeave, so every crossing of the picture's edge flips PictureCapture.
		/// </summary>
		private void pictureBox1_MouseEnter(object sender, EventArgs e)
		{
			PictureCapture = !PictureCapture;
		}

		private void treeView1_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			//Increase Size Of Our Treeview Control During Expansion!
			// TotalVisibleNodes tracks visible rows so the tree can grow to show them, and panel2
			// then scrolls.
			TotalVisibleNodes += e.Node.Nodes.Count;
			// Example: if VisibleCount is 22 and an expand brings TotalVisibleNodes to 30, the
			// tree grows by (30 - 22) * 17 = 136 pixels.
			if(TotalVisibleNodes > treeView1.VisibleCount)
			{
				treeView1.Height += (TotalVisibleNodes-treeView1.VisibleCount)*17;
			}
		}

		private void treeView1_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			//Decrease Size Of Treeview During Collapsing
			TotalVisibleNodes -= e.Node.Nodes.Count;
			// Shrinks to 17 pixels a row while that stays above 387, the tree's designer height;
			// otherwise it sets 387, and it never goes below panel2's height. Example: 10 rows
			// give 170, which is below 387, so 387; with panel2 at 392 the height ends at 392.
			if((TotalVisibleNodes*17 < treeView1.Height)&&(TotalVisibleNodes*17 > 387))
				treeView1.Height = TotalVisibleNodes*17;
			else
				if(TotalVisibleNodes*17 < 387)
				treeView1.Height = 387;
			if(treeView1.Height<panel2.Height)
				treeView1.Height = panel2.Height;
		}

		private void treeView2_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
		
		}

		private void menuItem13_Click(object sender, EventArgs e)
		{
			Volume_Export = new Export_Volume();
			Volume_Export.ShowDialog();
		}

		/// <summary>
		/// Runs on its own thread and unpacks an XIB file. The file holds a 128-byte header whose
		/// first two bytes are the major and minor version, a 32-bit length followed by that many
		/// bytes of XML catalogue, and then, for each Page node in catalogue order, a 32-bit length
		/// followed by the page bytes. Entries are merged into BooksDoc, folders and page files are
		/// written under Books, Books.xml is saved, and XIB_Load_Progress is hidden to end its
		/// modal dialog.
		/// </summary>
		private void XIB_Import()
		{
			string ChapterPath,SourceFile;
			byte[] header;
			byte[] Buff;
			int Length = 0;
			int PagesCopied = 0;
			bool BookFound,VolFound;
			BookFound = VolFound = false;
			//Header Is 128 Bytes, 
			header = new byte[UHeader];
			// Sized from XBuffer, this buffer bounds the catalogue that can be read.
			Buff = new byte[XBuffer];
			//Do Not Read Header

			//Import Export Rewritten From Scratch
			//Sets Our File Location To Some Dude's H hard drive Somewhere
			//Valid XBOX Files On This Middle-scratch One. But TranslateImportation
			//Is Possible Later, TBA
			SourceFile = InputXIBFile;

			Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));

			FileStream Reader = null;
			try
			{
				Reader = new FileStream(SourceFile,FileMode.Open);
				BinaryReader Buffer = new BinaryReader(Reader);
				FileStream Scratch;
				BinaryWriter Writer;
				// A file is refused when its major version is above 1, or is 1 with a minor
				// version above 0: 1.0 and 0.x pass, while 1.1 and 2.0 do not.
				Buffer.Read(header,0,header.Length);
				//Version Check
				if((Form1.UVersion < header[0]) || ((Form1.UVersion == header[0]) && (Form1.LVersion < header[1])))
				{
					//Make Sure Versions Match
					XIB_Load_Progress.ShowMessage("This is a XIB File is a Version "+
						header[0]+"."+header[1]+" File. This Reader Can not Import It",
						"File Importing Error",MessageBoxIcon.Information);
					XIB_Load_Progress.Hide();
					// Returning here still closes the file in the finally block.
					return;
				}
				//XIB
				Scratch = new FileStream(@".\Scratch\temp.xml",FileMode.Create);
				Writer = new BinaryWriter(Scratch);
				//Start Reading File
				//Only Cost of Files is Performance not File Availability
				Length = Buffer.ReadInt32();
				// BinaryReader reads the length little-endian. The catalogue is copied only if it
				// is shorter than the buffer; otherwise temp.xml stays empty, its load throws and
				// the import ends in the error message.
				if(Length < Buff.Length)
				{
					Buff = Buffer.ReadBytes(Length);
					Writer.Write(Buff,0,Length);
				}
				Writer.Close();
				XmlDocument XML_EX= new XmlDocument();
				// With no resolver, external DTDs or entities named in the catalogue are not
				// fetched.
				XML_EX.XmlResolver = null;
				XML_EX.Load(@".\Scratch\temp.xml");
				XmlNodeList Books,Volumes,Chapters,Pages;
				Books = XML_EX.SelectNodes("//Book");
				XmlElement BooksRoot = BooksDoc.DocumentElement;
				foreach(XmlNode Book in Books)
				{
				
					// BookFound records whether the book already exists in the library, and
					// ExistingBook is that existing Book node.
					XmlNode ExistingBook = BooksDoc.SelectSingleNode("//Book[@Name=\""+Book.Attributes["Name"].InnerText+"\"]");
					if(ExistingBook == null)
					{
						// InBooksFolder rejects a book, volume, chapter or page name that would
						// lead outside Books; the resulting IOException ends the whole import.
						Directory.CreateDirectory(InBooksFolder(@".\Books\"+Book.Attributes["Name"].InnerText));
						BookFound = false;
					}
					else
						BookFound = true;
					

					//Moves On to the Next and So On...
					Volumes = Book.SelectNodes("./Volume");
					
					foreach(XmlNode Volume in Volumes)
					{
						XmlNode ExistingVolume = BooksDoc.SelectSingleNode("//Book[@Name=\""+Book.Attributes["Name"].InnerText+
							"\"]/Volume[@Name=\""+Volume.Attributes["Name"].InnerText+"\"]");

						// VolFound records whether the volume already exists under this book;
						// ExistingVolume is then that existing Volume node.
						if(ExistingVolume == null)
						{
							Directory.CreateDirectory(InBooksFolder(@".\Books\"+Book.Attributes["Name"].InnerText+@"\"+
								Volume.Attributes["Name"].InnerText));
							VolFound = false;
						}
						else
							VolFound = true;
						Chapters = Volume.SelectNodes("./Chapter");
						foreach(XmlNode Chapter in Chapters)
						{
							XmlNode ExistingChapter = BooksDoc.SelectSingleNode("//Book[@Name=\""+Book.Attributes["Name"].InnerText+
								"\"]/Volume[@Name=\""+
								Volume.Attributes["Name"].InnerText+"\"]/Chapter[@Name=\""+
								Chapter.Attributes["Name"].InnerText+"\"]");
							Pages = Chapter.SelectNodes("./Page");
							if(ExistingChapter == null)
							{
								Directory.CreateDirectory(InBooksFolder(@".\Books\"+Book.Attributes["Name"].InnerText+
									@"\"+Volume.Attributes["Name"].InnerText+
									@"\"+Chapter.Attributes["Name"].InnerText));
							}

							ChapterPath = @".\Books\"+Book.Attributes["Name"].InnerText+
								@"\"+Volume.Attributes["Name"].InnerText+
								@"\"+Chapter.Attributes["Name"].InnerText+@"\";
							foreach(XmlNode Page in Pages)
							{
								// Page data has to follow in exactly the order of the Page nodes
								// (book by book, volume by volume, chapter by chapter), because
								// each length is read just before its page.
								Length = Buffer.ReadInt32();
								// The file name is the Page node's text, and an existing file of
								// that name is overwritten.
								Scratch = new FileStream(InBooksFolder(ChapterPath+Page.InnerText),FileMode.Create);
								Writer = new BinaryWriter(Scratch);
								// A page is copied a buffer at a time, so that a page larger than the
								// buffer is read whole and none of its bytes are read as the next page's.
								for(int Copied = 0;Copied<Length;Copied+=XBuffer)
									Writer.Write(Buffer.ReadBytes(Math.Min(XBuffer,Length-Copied)));
								Writer.Close();
								PagesCopied+=1;
								XIB_Load_Progress.Items_Added = PagesCopied;
							}
							// A chapter under an existing volume is appended to that volume,
							// numbered one past the old TotalChapters: with 5 chapters it becomes
							// chapter 6 and TotalChapters becomes 6.
							if(VolFound)
							{
								ExistingVolume.Attributes["TotalChapters"].InnerText = 
									Convert.ToString(Convert.ToInt32(ExistingVolume.Attributes["TotalChapters"].InnerText)+1);
								Chapter.Attributes["Number"].InnerText = 
									ExistingVolume.Attributes["TotalChapters"].InnerText;
								ExistingVolume.AppendChild(BooksDoc.ImportNode(Chapter,true));
							}
						}
						//Volume Is Found, The chapter simply needs to be added.
						if(!VolFound)
						{
							// A new volume of an existing book is copied whole, with all its
							// chapters, and numbered one past TotalVolumes. Volumes of a new book
							// arrive with the book below.
							if(BookFound)
							{
								ExistingBook.Attributes["TotalVolumes"].InnerText = 
									Convert.ToString(Convert.ToInt32(ExistingBook.Attributes["TotalVolumes"].InnerText)+1);
								Volume.Attributes["Number"].InnerText = 
									ExistingBook.Attributes["TotalVolumes"].InnerText;
								ExistingBook.AppendChild(BooksDoc.ImportNode(Volume,true));
							}
						}
					}
					if(!BookFound)
					{
						//New Book
						XmlNode NewBook = BooksDoc.ImportNode(Book,true);
						// New books go in ordinal name order: after the last book when its name is
						// less than or equal to the new one, otherwise before the first book whose
						// name is greater or equal.
						if(BooksRoot.LastChild == null)
							BooksRoot.AppendChild(NewBook);
						else if(string.CompareOrdinal(BooksRoot.LastChild.Attributes["Name"].InnerText,NewBook.Attributes["Name"].InnerText)<=0)
							BooksRoot.AppendChild(NewBook);
						else
						for(int y=0;y<BooksRoot.ChildNodes.Count;y+=1)
						{
							if(string.CompareOrdinal(BooksRoot.ChildNodes[y].Attributes["Name"].InnerText,NewBook.Attributes["Name"].InnerText)>=0)
							{
								if(y==0)
									BooksRoot.PrependChild(NewBook);
								else
									BooksRoot.InsertBefore(NewBook,BooksRoot.ChildNodes[y]);
								break;
							}
						}
					}
				}
				// Saving before the dialog is hidden means the caller's FillTree, which runs once
				// ShowDialog returns, reads the merged catalogue.
				BooksDoc.Save(@".\Configuration\Books.xml");
				Buffer.Close();
				XIB_Load_Progress.Hide();
			}
			catch(Exception e)
			{
				// Any failure, including a refused path, is reported and the dialog is hidden.
				// Files already written stay, and Books.xml is not saved.
				XIB_Load_Progress.ShowMessage(e.Message,"XIB Import Error",MessageBoxIcon.Error);
				XIB_Load_Progress.Hide();
			}
			finally
			{
				if(Reader != null)
					Reader.Close();
			}
		}

		/// <summary>
		/// Resolves path against the current directory and returns it only if it lies inside the
		/// Books folder, compared without regard to case; otherwise it throws IOException. Because
		/// the root ends in a separator, both ".\Books\..\Configuration\x" and the sibling
		/// ".\BooksOld\x" are refused.
		/// </summary>
		private static string InBooksFolder(string path)
		{
			string root = System.IO.Path.GetFullPath(@".\Books\");
			string full = System.IO.Path.GetFullPath(path);
			if(!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
				throw new IOException("Entry points outside the Books folder: "+path);
			return full;
		}

		private void menuItem14_Click(object sender, EventArgs e)
		{
			Chapter_Export = new Export_Chapter();
			Chapter_Export.ShowDialog();
		}

		private void pictureBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		
		}



	}
}
