/*
 * Round-trips books through XIB files. The Export helper drives the export dialog chosen by menu
 * number, and each test then restarts Form1 with the file as the start argument. Tests cover a
 * full book reimported into an empty library, a volume and a chapter merged into an existing book,
 * refused exports, and entries whose book name leaves the Books folder. A last test covers a
 * progress dialog hidden by a worker thread before it is shown.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Manga_Reader;
using Xunit;

public class XibTests
{
	static string File(string Name)
	{
		return Path.Combine(Library.Source,Name);
	}

	/// <summary>File > Export > Book (12), Volume (13) or Chapter (14), choosing by position.</summary>
	static void Export(Form1 Main,int Menu,string FileName,params int[] Choices)
	{
		Library.When(Menu == 12 ? "Export_Book" : Menu == 13 ? "Export_Volume" : "Export_Chapter",delegate(Form Exporter)
		{
			string[] Combos = {"BookCombo","VolumeCombo","ChapterCombo"};
			// Choices fill the book, volume and chapter combos in that order. Fewer choices leave
			// the later combos unselected.
			for(int Level = 0;Level<Choices.Length;Level++)
				((ComboBox)Library.Get(Exporter,Combos[Level])).SelectedIndex = Choices[Level];
			((TextBox)Library.Get(Exporter,"FileLocation")).Text = FileName;
			Library.Click(Exporter,"ExportButton_Click");
			// A refused export can leave the dialog open, so it is closed here so that the menu
			// click returns.
			if(Exporter.Visible)
				Exporter.Close();
		});
		Library.Click(Main,"menuItem"+Menu+"_Click");
	}

	[Fact]
	public void ExportedBookImportsBackIntoAnEmptyLibrary()
	{
		Library.Reset();
		Library.Book("MyBook",new int[][] {new int[] {2,1},new int[] {1}});
		// A page larger than the 4 MB buffer of an import at start.
		byte[] Large = new byte[4*1024*1024+100];
		new Random(1).NextBytes(Large);
		System.IO.File.WriteAllBytes(Path.Combine(Library.Dir,"Books","MyBook","Volume I","Chapter II","1.png"),Large);
		Form1 Main = Library.Start();
		string Tree = Library.Tree(Main);
		Export(Main,12,File("MyBook.XIB"),0);
		Main.Close();
		byte[] Page = System.IO.File.ReadAllBytes(Path.Combine(Library.Dir,"Books","MyBook","Volume II","Chapter I","1.png"));
		// Deleting the Books folder and emptying Books.xml gives an empty library for the
		// reimport.
		Directory.Delete(Path.Combine(Library.Dir,"Books"),true);
		System.IO.File.WriteAllText(Path.Combine(Library.Dir,"Configuration/Books.xml"),"<Collection></Collection>");
		// Given on the command line, as Main passes it.
		Main = Library.Start(File("MyBook.XIB"));
		Assert.Equal(Tree,Library.Tree(Main));
		Assert.Equal(Large,System.IO.File.ReadAllBytes(Path.Combine(Library.Dir,"Books","MyBook","Volume I","Chapter II","1.png")));
		Assert.Equal(Page,System.IO.File.ReadAllBytes(Path.Combine(Library.Dir,"Books","MyBook","Volume II","Chapter I","1.png")));
		Library.Select(Main,"MyBook/Volume I/Chapter I/Page 2");
		Assert.Equal(Library.PageSize(1,1,2),Library.Shown(Main));
		Assert.Empty(Library.Messages);
		Main.Close();
	}

	[Fact]
	public void ExportedVolumeAndChapterMergeIntoTheirBookAsTheNextOnes()
	{
		Library.Reset();
		Library.Book("MyBook",new int[][] {new int[] {2,1},new int[] {1}});
		Form1 Main = Library.Start();
		// Book 0, volume index 1 exports Volume II. The chapter export below (0,0,1) takes Chapter
		// II of Volume I.
		Export(Main,13,File("Volume.XIB"),0,1);
		Export(Main,14,File("Chapter.XIB"),0,0,1);
		Main.Close();
		Directory.Delete(Path.Combine(Library.Dir,"Books"),true);
		// The rebuilt book has one volume with one chapter, so each imported part must become
		// number 2.
		Library.Book("MyBook",new int[][] {new int[] {1}});
		// Each is written alone as number 1 and takes the number after the last one.
		foreach(string Name in new string[] {"Volume.XIB","Chapter.XIB"})
			Library.Start(File(Name)).Close();
		Assert.Contains("TotalVolumes=\"2\"",Library.BooksXml);
		Assert.Contains("<Volume Number=\"2\" Name=\"Volume II\"",Library.BooksXml);
		Assert.Contains("TotalChapters=\"2\"",Library.BooksXml);
		Assert.Contains("<Chapter Number=\"2\" Name=\"Chapter II\"",Library.BooksXml);
		Main = Library.Start();
		Library.Select(Main,"MyBook/Volume II/Chapter I/Page 1");
		Assert.Equal(Library.PageSize(2,1,1),Library.Shown(Main));
		Library.Select(Main,"MyBook/Volume I/Chapter II/Page 1");
		Assert.Equal(Library.PageSize(1,2,1),Library.Shown(Main));
		Assert.Empty(Library.Messages);
		Main.Close();
	}

	[Fact]
	public void ExportWithNothingChosenOrNoFileWritesNothing()
	{
		Library.Reset();
		Library.Book("MyBook",new int[][] {new int[] {1}});
		Form1 Main = Library.Start();
		// No choices triggers the book message, a book and volume without a chapter triggers the
		// chapter message, and an empty path triggers the file message.
		Export(Main,14,File("None.XIB"));
		Export(Main,14,File("None.XIB"),0,0);
		Export(Main,12,"",0);
		Assert.Equal(new string[] {"You need to select a Book","You need to select a Chapter","You need to choose an Export File"},
			Library.Messages.ToArray());
		Assert.Empty(Directory.GetFiles(Library.Source));
		Main.Close();
	}

	[Fact]
	public void XibEntriesPointingOutsideBooksAreRefused()
	{
		Library.Reset();
		// The book name starts with a parent-directory step, so it resolves outside Books.
		byte[] Index = Encoding.UTF8.GetBytes("<Book Name=\"..\\Outside\" TotalVolumes=\"1\"><Volume Number=\"1\" Name=\"V\" TotalChapters=\"1\">" +
			"<Chapter Number=\"1\" Name=\"C\" TotalPages=\"1\"><Page Number=\"1\">1.png</Page></Chapter></Volume></Book>");
		using(BinaryWriter Writer = new BinaryWriter(System.IO.File.Create(File("Bad.XIB"))))
		{
			// The file is written as 128 header bytes, then the index length and the index, then a
			// page length of 3 with 3 page bytes. BinaryWriter writes both lengths as 4-byte
			// little-endian ints.
			Writer.Write(new byte[128]);
			Writer.Write(Index.Length);
			Writer.Write(Index);
			Writer.Write(3);
			Writer.Write(new byte[3]);
		}
		System.IO.File.Copy(File("Bad.XIB"),File("Empty.XIB"));
		// Into an empty library the main window comes back with an empty tree.
		Form1 Started = Library.Start(File("Empty.XIB"));
		Assert.True(Started.Visible);
		Assert.Equal("",Library.Tree(Started));
		Started.Close();
		Library.Book("MyBook",new int[][] {new int[] {1}});
		string Before = Library.BooksXml;
		Started = Library.Start(File("Bad.XIB"));
		// Each message must report an escaping entry, Books.xml must be unchanged, and no Outside
		// folder may appear.
		Assert.Equal(2,Library.Messages.Count);
		Assert.All(Library.Messages,Message => Assert.StartsWith("Entry points outside the Books folder",Message));
		Assert.Equal(Before,Library.BooksXml);
		Assert.False(Directory.Exists(Path.Combine(Library.Dir,"Outside")));
		Started.Close();
	}

	[Fact]
	public void AWorkerDoneBeforeTheProgressDialogShowsStillEndsIt()
	{
		// As XIB_Import hides it when a small file is read before ShowDialog has shown it.
		Quick_Import Dialog = new Quick_Import();
		Thread Worker = new Thread(Dialog.Hide);
		Worker.Start();
		Worker.Join();
		bool Stuck = false;
		System.Windows.Forms.Timer Guard = new System.Windows.Forms.Timer();
		Guard.Interval = 2000;
		Guard.Tick += delegate { Stuck = true; Dialog.DialogResult = DialogResult.Cancel; };
		Guard.Start();
		Dialog.ShowDialog();
		Guard.Stop();
		Assert.False(Stuck);
	}
}
