/*
 * xUnit tests that drive Form1's import menus end to end. Each test resets the library, builds
 * source folders of generated PNGs whose sizes tell which page is shown, starts the main window
 * and calls its private handlers by reflection. Dialogs that a handler opens are worked by plans
 * registered with Library.When before the click. Message box texts are collected in
 * Library.Messages, and the tests check the tree, Books.xml, copied bytes, the shown image's size
 * and those messages.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Manga_Reader;
using Xunit;

public class ImportTests
{
	/// <summary>File > Import > Book on this folder, as the folder dialog would give it.</summary>
	internal static void ImportBook(Form1 Main,string Folder)
	{
		((FolderBrowserDialog)Library.Get(Main,"ImportFolder")).SelectedPath = Folder;
		// The handler reads the path set above once the robot answers the folder dialog with
		// DialogAnswer.
		Library.Click(Main,"menuItem8_Click");
	}

	[Fact]
	public void ImportBookCopiesVolumesChaptersAndPagesInNameOrder()
	{
		Library.Reset();
		// Vol1 holds Ch1 with 3 pages and Ch2 with 2; Vol2 holds Ch1 with 1 page.
		string Folder = Library.SourceBook("Scans",new int[][] {new int[] {3,2},new int[] {1}});
		File.WriteAllText(Path.Combine(Folder,"Vol1","Ch1","Thumbs.db"),"x");
		File.WriteAllText(Path.Combine(Folder,"Vol1","Ch2","readme.txt"),"x");
		// Two images sit in the volume folder itself; the Books.xml check below expects cover.png
		// to become the volume's picture.
		Library.Picture(Path.Combine(Folder,"Vol1","cover.png"),new System.Drawing.Size(40,30));
		Library.Picture(Path.Combine(Folder,"Vol1","zz.png"),new System.Drawing.Size(40,30));
		Form1 Main = Library.Start();
		ImportBook(Main,Folder);
		Assert.Equal("Scans\nScans/Volume I\nScans/Volume I/Chapter I\nScans/Volume I/Chapter I/Page 1\n" +
			"Scans/Volume I/Chapter I/Page 2\nScans/Volume I/Chapter I/Page 3\nScans/Volume I/Chapter II\n" +
			"Scans/Volume I/Chapter II/Page 1\nScans/Volume I/Chapter II/Page 2\nScans/Volume II\n" +
			"Scans/Volume II/Chapter I\nScans/Volume II/Chapter I/Page 1",Library.Tree(Main));
		// Thumbs.db and the text file are not pages.
		Assert.Contains("Name=\"Chapter I\" Picture=\"p1.png\" Subber=\"Unknown\" TotalPages=\"3\"",Library.BooksXml);
		Assert.Contains("Name=\"Chapter II\" Picture=\"p1.png\" Subber=\"Unknown\" TotalPages=\"2\"",Library.BooksXml);
		Assert.Contains("Name=\"Volume I\" Picture=\"cover.png\"",Library.BooksXml);
		// Source p3.png must arrive byte for byte as 3.png.
		Assert.Equal(File.ReadAllBytes(Path.Combine(Folder,"Vol1","Ch1","p3.png")),
			File.ReadAllBytes(Path.Combine(Library.Dir,"Books","Scans","Volume I","Chapter I","3.png")));
		Library.Select(Main,"Scans/Volume I");
		Assert.Equal(new System.Drawing.Size(40,30),Library.Shown(Main));
		Library.Select(Main,"Scans/Volume II/Chapter I/Page 1");
		// PageSize(2,1,1) is 121 by 101, unlike every other page here, so a match proves the right
		// file was loaded.
		Assert.Equal(Library.PageSize(2,1,1),Library.Shown(Main));
		// Cancel in the folder dialog imports nothing, where the last folder was still chosen.
		string Before = Library.BooksXml;
		// Cancel must import nothing, even though SelectedPath still holds the folder from the
		// first import.
		Library.DialogAnswer = DialogResult.Cancel;
		Library.Click(Main,"menuItem8_Click");
		Assert.Equal(Before,Library.BooksXml);
		// No message box at all may appear during the whole test.
		Assert.Empty(Library.Messages);
		Main.Close();
	}

	[Fact]
	public void ImportFailuresAreShownEndTheProgressDialogAndSaveNothing()
	{
		Library.Reset();
		string Folder = Library.SourceBook("Scans",new int[][] {new int[] {2}});
		Form1 Main = Library.Start();
		// A page that can't be read: a book into an empty library, a volume and a chapter.
		using(File.Open(Path.Combine(Folder,"Vol1","Ch1","p2.png"),FileMode.Open,FileAccess.Read,FileShare.None))
		{
			ImportBook(Main,Folder);
			// The main window is still up, so the failed import ended its progress dialog instead
			// of hanging.
			Assert.True(Main.Visible);
			Assert.Equal("",Library.Tree(Main));
			Assert.Equal("<Collection></Collection>",Library.BooksXml);
			Main.Close();
			// A library with one book, one volume, one chapter and one page, so the volume and
			// chapter imports have a target.
			Library.Book("MyBook",new int[][] {new int[] {1}});
			Main = Library.Start();
			ImportVolume(Main,Path.Combine(Folder,"Vol1"));
			// A chapter import of the same locked folder gives the third sharing violation.
			Library.When("Volume_Selector",delegate(Form Selector)
			{
				((ComboBox)Library.Get(Selector,"BookCombo")).SelectedIndex = 0;
				((ComboBox)Library.Get(Selector,"VolumeCombo")).SelectedIndex = 0;
				((TextBox)Library.Get(Selector,"ChapterLocation")).Text = Path.Combine(Folder,"Vol1","Ch1");
				Library.Click(Selector,"ImportButton_Click");
			});
			Library.Click(Main,"menuItem10_Click");
		}
		string Before = Library.BooksXml;
		// A volume folder that can't be made, where a file has its name.
		Directory.Delete(Path.Combine(Library.Dir,"Books","MyBook","Volume II"),true);
		// A file where the Volume II folder belongs makes the next volume import fail when it
		// creates that folder.
		File.WriteAllText(Path.Combine(Library.Dir,"Books","MyBook","Volume II"),"x");
		ImportVolume(Main,Path.Combine(Folder,"Vol1"));
		Assert.Equal(Before,Library.BooksXml);
		Assert.Equal("MyBook\nMyBook/Volume I\nMyBook/Volume I/Chapter I\nMyBook/Volume I/Chapter I/Page 1",Library.Tree(Main));
		// Three sharing violations (book, volume, chapter) and one error naming Volume II.
		Assert.Equal(4,Library.Messages.Count);
		Assert.All(Library.Messages.GetRange(0,3),Message => Assert.StartsWith("Sharing violation",Message));
		Assert.Contains("Volume II",Library.Messages[3]);
		Main.Close();
	}

	[Fact]
	public void BookFolderChecksRefuseMissingEmptyOrMalformedFolders()
	{
		Library.Reset();
		string Root = Library.Source;
		// NoVolumes has no volume folder, NoChapters has no chapter folder and NoPages has no
		// pages; Missing does not exist at all.
		Directory.CreateDirectory(Path.Combine(Root,"NoVolumes"));
		Directory.CreateDirectory(Path.Combine(Root,"NoChapters","Vol1"));
		Directory.CreateDirectory(Path.Combine(Root,"NoPages","Vol1","Ch1"));
		Form1 Main = Library.Start();
		foreach(string Folder in new string[] {"NoVolumes","NoChapters","NoPages","Missing"})
			ImportBook(Main,Path.Combine(Root,Folder));
		Assert.Equal(new string[] {"Improper Book Format, Please See Help For More Info","Improper Book Format, Please See Help For More Info",
			"Improper Book Format, Please See Help For More Info","No Valid Directory"},Library.Messages.ToArray());
		Assert.Equal("<Collection></Collection>",Library.BooksXml);
		// Each folder is refused before any copying starts, so the Books folder is never created.
		Assert.False(Directory.Exists(Path.Combine(Library.Dir,"Books")));
		Main.Close();
	}

	/// <summary>File > Import > Volume of this folder into the first book.</summary>
	static void ImportVolume(Form1 Main,string Folder)
	{
		// The plan is registered before the click because the handler shows Book_Selector and
		// waits until it closes; the robot acts once the form is visible.
		Library.When("Book_Selector",delegate(Form Selector)
		{
			((ComboBox)Library.Get(Selector,"BookSelection")).SelectedIndex = 0;
			((TextBox)Library.Get(Selector,"textBox1")).Text = Folder;
			Library.Click(Selector,"button1_Click");
		});
		Library.Click(Main,"menuItem9_Click");
	}

	[Fact]
	public void ImportVolumeAddsTheNextVolumeToTheChosenBook()
	{
		Library.Reset();
		Library.Book("MyBook",new int[][] {new int[] {1}});
		// Extra's Vol1 has Ch1 with 2 pages and Ch2 with 1; it is added to MyBook as Volume II.
		string Folder = Library.SourceBook("Extra",new int[][] {new int[] {2,1}});
		Form1 Main = Library.Start();
		ImportVolume(Main,Path.Combine(Folder,"Vol1"));
		Assert.Contains("MyBook/Volume II/Chapter I/Page 2\nMyBook/Volume II/Chapter II\nMyBook/Volume II/Chapter II/Page 1",Library.Tree(Main));
		Assert.Contains("TotalVolumes=\"2\"",Library.BooksXml);
		Library.Select(Main,"MyBook/Volume II/Chapter I/Page 2");
		// Source Vol1, Ch1, p2 is PageSize(1,1,2), that is 111 by 102.
		Assert.Equal(Library.PageSize(1,1,2),Library.Shown(Main));
		Assert.Empty(Library.Messages);
		Main.Close();
	}

	[Fact]
	public void ImportChapterAppendsTheNextChapterWithoutSkippedFiles()
	{
		Library.Reset();
		Library.Book("MyBook",new int[][] {new int[] {1}});
		// The folder is Extra's Vol1\Ch1 with three pages, plus two non-page files added below.
		string Folder = Path.Combine(Library.SourceBook("Extra",new int[][] {new int[] {3}}),"Vol1","Ch1");
		File.WriteAllText(Path.Combine(Folder,"Thumbs.db"),"x");
		File.WriteAllText(Path.Combine(Folder,"readme.txt"),"x");
		Form1 Main = Library.Start();
		Library.When("Volume_Selector",delegate(Form Selector)
		{
			((ComboBox)Library.Get(Selector,"BookCombo")).SelectedIndex = 0;
			((ComboBox)Library.Get(Selector,"VolumeCombo")).SelectedIndex = 0;
			((TextBox)Library.Get(Selector,"ChapterLocation")).Text = Folder;
			Library.Click(Selector,"ImportButton_Click");
		});
		Library.Click(Main,"menuItem10_Click");
		Assert.EndsWith("MyBook/Volume I/Chapter II\nMyBook/Volume I/Chapter II/Page 1\nMyBook/Volume I/Chapter II/Page 2\n" +
			"MyBook/Volume I/Chapter II/Page 3",Library.Tree(Main));
		// The chapter is numbered 2 with an empty Subber, where the book import above writes
		// Unknown.
		Assert.Contains("Number=\"2\" Name=\"Chapter II\" Picture=\"p1.png\" Subber=\"\" TotalPages=\"3\"",Library.BooksXml);
		Library.Select(Main,"MyBook/Volume I/Chapter II");
		// Selecting a chapter shows its first page, here PageSize(1,1,1), 111 by 101.
		Assert.Equal(Library.PageSize(1,1,1),Library.Shown(Main));
		Assert.Empty(Library.Messages);
		Main.Close();
	}

	[Fact]
	public void SelectorsRefuseMissingChoicesAndChangeNothing()
	{
		Library.Reset();
		Library.Book("MyBook",new int[][] {new int[] {1}});
		string Before = Library.BooksXml;
		Directory.CreateDirectory(Path.Combine(Library.Source,"Empty"));
		Form1 Main = Library.Start();
		Library.When("Book_Selector",delegate(Form Selector)
		{
			// With no path set, the first click gives "Empty Volume Path"; the next one has a path
			// but no book and gives "No Book Selected".
			Library.Click(Selector,"button1_Click");
			((TextBox)Library.Get(Selector,"textBox1")).Text = Library.Source;
			Library.Click(Selector,"button1_Click");
			Selector.Close();
		});
		Library.Click(Main,"menuItem9_Click");
		Library.When("Volume_Selector",delegate(Form Selector)
		{
			// Four clicks, each with one more field filled in, give the next four messages in
			// order.
			Library.Click(Selector,"ImportButton_Click");
			((ComboBox)Library.Get(Selector,"BookCombo")).SelectedIndex = 0;
			Library.Click(Selector,"ImportButton_Click");
			((ComboBox)Library.Get(Selector,"VolumeCombo")).SelectedIndex = 0;
			Library.Click(Selector,"ImportButton_Click");
			((TextBox)Library.Get(Selector,"ChapterLocation")).Text = Path.Combine(Library.Source,"Empty");
			Library.Click(Selector,"ImportButton_Click");
			Selector.Close();
		});
		Library.Click(Main,"menuItem10_Click");
		// The order of messages is the order of the clicks in the two plans.
		Assert.Equal(new string[] {"Empty Volume Path","No Book Selected","You need to select a Book","You need to select a Volume",
			"You need to a Valid Directory","The Directory is Empty"},Library.Messages.ToArray());
		// None of the refused attempts changed Books.xml.
		Assert.Equal(Before,Library.BooksXml);
		Main.Close();
	}
}
