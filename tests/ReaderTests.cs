using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Manga_Reader;
using Xunit;

public class ReaderTests
{
	/// <summary>
	/// Buttons are picked by position. In these tests 4 steps forward, 3 steps back and 0 rebuilds
	/// the tree.
	/// </summary>
	static void Toolbar(Form1 Main,int Button)
	{
		ToolBar Bar = (ToolBar)Library.Get(Main,"toolBar1");
		Library.Call(Main,"toolBar1_ButtonClick",Bar,new ToolBarButtonClickEventArgs(Bar.Buttons[Button]));
	}

	[Fact]
	public void StartShowsTheLibraryTree()
	{
		Library.Reset();
		Library.Book("MyBook",new int[][] {new int[] {2,1},new int[] {1}});
		Form1 Main = Library.Start();
		// Paths are joined with newlines in depth-first order: each volume is followed by its
		// chapters, and each chapter by its pages.
		Assert.Equal("MyBook\nMyBook/Volume I\nMyBook/Volume I/Chapter I\nMyBook/Volume I/Chapter I/Page 1\n" +
			"MyBook/Volume I/Chapter I/Page 2\nMyBook/Volume I/Chapter II\nMyBook/Volume I/Chapter II/Page 1\n" +
			"MyBook/Volume II\nMyBook/Volume II/Chapter I\nMyBook/Volume II/Chapter I/Page 1",Library.Tree(Main));
		Assert.Empty(Library.Messages);
		Main.Close();
	}

	[Fact]
	public void SelectingAVolumeOrPageShowsItsCoverOrPage()
	{
		Library.Reset();
		Library.Book("MyBook",new int[][] {new int[] {1},new int[] {2}});
		Form1 Main = Library.Start();
		Library.Select(Main,"MyBook/Volume I");
		// A volume node shows a 50 by 60 image, not one of its pages.
		Assert.Equal(new Size(50,60),Library.Shown(Main));
		Library.Select(Main,"MyBook/Volume II/Chapter I/Page 2");
		// PageSize takes volume, chapter and page numbers, so (2,1,2) is Volume II, Chapter I,
		// Page 2.
		Assert.Equal(Library.PageSize(2,1,2),Library.Shown(Main));
		// A page wider than the pane starts at its left edge, where the scroll bar reaches.
		Library.Picture(Path.Combine(Library.Dir,"Books","MyBook","Volume II","Chapter I","1.png"),new Size(2000,100));
		Library.Select(Main,"MyBook/Volume II/Chapter I/Page 1");
		Assert.Equal(0,((PictureBox)Library.Get(Main,"pictureBox1")).Left);
		Assert.Empty(Library.Messages);
		Main.Close();
	}

	[Fact]
	public void NextAndPreviousCrossChaptersAndVolumesAndStopAtEitherEnd()
	{
		Library.Reset();
		Library.Book("MyBook",new int[][] {new int[] {2,1},new int[] {3}});
		Form1 Main = Library.Start();
		Library.Select(Main,"MyBook/Volume I/Chapter I/Page 1");
		// The reading order for {2,1},{3}: both pages of I/I, then I/II, then the three pages of
		// II/I.
		int[][] Order = {new int[] {1,1,1},new int[] {1,1,2},new int[] {1,2,1},new int[] {2,1,1},new int[] {2,1,2},new int[] {2,1,3}};
		for(int Step = 1;Step<Order.Length;Step++)
		{
			Toolbar(Main,4);
			Assert.Equal(Library.PageSize(Order[Step][0],Order[Step][1],Order[Step][2]),Library.Shown(Main));
		}
		// One more step past the last page adds the message and leaves the last page showing.
		Toolbar(Main,4);
		Assert.Equal(new string[] {"There are no more pages to show"},Library.Messages.ToArray());
		Assert.Equal(Library.PageSize(2,1,3),Library.Shown(Main));
		for(int Step = Order.Length-2;Step>=0;Step--)
		{
			Toolbar(Main,3);
			Assert.Equal(Library.PageSize(Order[Step][0],Order[Step][1],Order[Step][2]),Library.Shown(Main));
		}
		Toolbar(Main,3);
		// The end-of-book message from the forward pass sits at index 0, so this message is at
		// index 1.
		Assert.Equal("Beginning Reached, Cannot Show Previous",Library.Messages[1]);
		// The left button reads on, the right button goes back.
		PictureBox Page = (PictureBox)Library.Get(Main,"pictureBox1");
		Library.Call(Main,"PictureBox1_MouseDown",Page,new MouseEventArgs(MouseButtons.Left,1,5,5,0));
		Assert.Equal(Library.PageSize(1,1,2),Library.Shown(Main));
		Library.Call(Main,"PictureBox1_MouseDown",Page,new MouseEventArgs(MouseButtons.Right,1,5,5,0));
		Assert.Equal(Library.PageSize(1,1,1),Library.Shown(Main));
		// Page turns made by clicking add no messages, so the count stays at the two from the
		// toolbar passes.
		Assert.Equal(2,Library.Messages.Count);
		Main.Close();
	}

	[Fact]
	public void MouseWheelScrollsThePageOrTheTreeUnderThePointer()
	{
		Library.Reset();
		Library.Book("MyBook",new int[][] {new int[] {1}});
		Library.Picture(Path.Combine(Library.Dir,"Books","MyBook","Volume I","Chapter I","1.png"),new Size(100,2000));
		Form1 Main = Library.Start();
		Library.Select(Main,"MyBook/Volume I/Chapter I/Page 1");
		Panel Page = (Panel)Library.Get(Main,"panel1");
		// Two downward notches and one upward notch leave one notch down, which the next assert
		// reads as a scroll position of -20.
		Library.Call(Main,"form_MouseWheel",Main,new MouseEventArgs(MouseButtons.None,0,5,5,-120));
		Library.Call(Main,"form_MouseWheel",Main,new MouseEventArgs(MouseButtons.None,0,5,5,-120));
		Library.Call(Main,"form_MouseWheel",Main,new MouseEventArgs(MouseButtons.None,0,5,5,120));
		Assert.Equal(-20,Page.AutoScrollPosition.Y);
		// Once the pointer is over the tree, the wheel no longer moves the page panel.
		Library.Click(Main,"TreeMouse");
		Library.Call(Main,"form_MouseWheel",Main,new MouseEventArgs(MouseButtons.None,0,5,5,-120));
		Assert.Equal(-20,Page.AutoScrollPosition.Y);
		Main.Close();
	}

	[Fact]
	public void FullScreenButtonsPageAndEscapeReturnsToThePage()
	{
		Library.Reset();
		Library.Book("MyBook",new int[][] {new int[] {3,2}});
		Library.Picture(Path.Combine(Library.Dir,"Books","MyBook","Volume I","Chapter II","1.png"),new Size(2000,100));
		Form1 Main = Library.Start();
		Library.Select(Main,"MyBook/Volume I/Chapter I/Page 1");
		// The callback fills these locals. WideLeft starts at -1 so that the assert fails if the
		// wide page is never reached.
		Size Seen = Size.Empty;
		Image Opened = null;
		int WideLeft = -1;
		Library.When("Full_Screen",delegate(Form Screen)
		{
			PictureBox Page = (PictureBox)Library.Get(Screen,"pictureBox6");
			Opened = Page.Image;
			Library.Click(Screen,"pictureBox5_Click");	// next chapter: II, page 1, wider than the screen
			WideLeft = Page.Left;
			Library.Click(Screen,"pictureBox1_Click");	// next page: II, 2
			Library.Click(Screen,"pictureBox4_Click");	// previous chapter: I, 1
			Library.Click(Screen,"pictureBox1_Click");	// next page: I, 2
			Seen = ((PictureBox)Library.Get(Screen,"pictureBox6")).Image.Size;
			Library.Call(Screen,"Full_Screen_KeyDown",Screen,new KeyEventArgs(Keys.Escape));
		});
		Library.Click(Main,"menuItem6_Click");
		Assert.Equal(Library.PageSize(1,1,2),Seen);
		Assert.Equal(Library.PageSize(1,1,2),Library.Shown(Main));
		// The page turns made in full screen carry back to the main window.
		Assert.Equal(2,(int)Library.Get(Main,"CurrentPage"));
		Assert.Equal(0,WideLeft);
		// The pages turned past are let go.
		Assert.Throws<ArgumentException>(() => Opened.Width);
		Assert.Empty(Library.Messages);
		Main.Close();
	}

	[Fact]
	public void FullScreenGoesBackFromAPageThatFailsToLoad()
	{
		Library.Reset();
		Library.Book("MyBook",new int[][] {new int[] {3}});
		// Removing page 2 makes the full-screen next-page step fail.
		File.Delete(Path.Combine(Library.Dir,"Books","MyBook","Volume I","Chapter I","2.png"));
		Form1 Main = Library.Start();
		Library.Select(Main,"MyBook/Volume I/Chapter I/Page 1");
		Library.When("Full_Screen",delegate(Form Screen)
		{
			Library.Click(Screen,"pictureBox1_Click");	// next page: 2 is missing
			Library.Call(Screen,"Full_Screen_KeyDown",Screen,new KeyEventArgs(Keys.Escape));
		});
		Library.Click(Main,"menuItem6_Click");
		Assert.Equal(new string[] {"File I/O Error On ParseLoad"},Library.Messages.ToArray());
		// After the failed load the main window stays on page 1 and shows it.
		Assert.Equal(1,(int)Library.Get(Main,"CurrentPage"));
		Assert.Equal(Library.PageSize(1,1,1),Library.Shown(Main));
		Main.Close();
	}

	[Fact]
	public void SyncRebuildsTheTree()
	{
		Library.Reset();
		Form1 Main = Library.Start();
		// With no books, the tree text is an empty string.
		Assert.Equal("",Library.Tree(Main));
		Library.Book("MyBook",new int[][] {new int[] {1}});
		Toolbar(Main,0);
		Assert.Equal("MyBook\nMyBook/Volume I\nMyBook/Volume I/Chapter I\nMyBook/Volume I/Chapter I/Page 1",Library.Tree(Main));
		Main.Close();
	}

	[Fact]
	public void HelpAboutOpensAndFileExitCloses()
	{
		Library.Reset();
		Form1 Main = Library.Start();
		bool Opened = false;
		Library.When("About",delegate(Form About)
		{
			Opened = true;
			Library.Click(About,"button1_Click");
		});
		Library.Click(Main,"menuItem4_Click");
		Assert.True(Opened);
		Library.Click(Main,"menuItem19_Click");
		// File > Exit disposes the main window.
		Assert.True(Main.IsDisposed);
	}
}
