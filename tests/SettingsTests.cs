/*
 * Checks the settings dialog. The Settings helper picks mode index 1, clears both checkboxes, and
 * then either saves or just closes. Closing must leave Settings.xml and the full-screen ButtonMode
 * untouched. Saving must write the new values and clear ButtonMode at once, and a later import
 * must name its volume and chapter with digits.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Manga_Reader;
using Xunit;

public class SettingsTests
{
	static void Settings(Form1 Main,bool Save)
	{
		Library.When("General_Settings",delegate(Form Dialog)
		{
			((ComboBox)Library.Get(Dialog,"ModeCombo")).SelectedIndex = 1;
			((CheckBox)Library.Get(Dialog,"VolumeCheck")).Checked = false;
			((CheckBox)Library.Get(Dialog,"ChapterCheck")).Checked = false;
			if(Save)
				Library.Click(Dialog,"SaveButton_Click");
			else
				Dialog.Close();
		});
		Library.Click(Main,"menuItem22_Click");
	}

	[Fact]
	public void SavedSettingsApplyAtOnceAndClosingChangesNothing()
	{
		Library.Reset();
		string Folder = Library.SourceBook("Scans",new int[][] {new int[] {1}});
		Form1 Main = Library.Start();
		Full_Screen Screen = (Full_Screen)Library.Get(Main,"FullScreen");
		Settings(Main,false);
		// Library.Settings holds the text written by Reset, so an unsaved close must leave the
		// file byte for byte the same.
		Assert.Equal(Library.Settings,File.ReadAllText(Path.Combine(Library.Dir,"Configuration/Settings.xml")));
		Assert.True(Screen.ButtonMode);
		Settings(Main,true);
		Assert.Contains("<Mode>Free</Mode>",File.ReadAllText(Path.Combine(Library.Dir,"Configuration/Settings.xml")));
		Assert.Contains("<Book>None</Book>",File.ReadAllText(Path.Combine(Library.Dir,"Configuration/Settings.xml")));
		Assert.False(Screen.ButtonMode);
		ImportTests.ImportBook(Main,Folder);
		Assert.Equal("Scans\nScans/Volume 1\nScans/Volume 1/Chapter 1\nScans/Volume 1/Chapter 1/Page 1",Library.Tree(Main));
		Assert.Empty(Library.Messages);
		Main.Close();
	}
}
