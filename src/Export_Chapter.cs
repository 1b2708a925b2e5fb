namespace Manga_Reader
{
	/// <summary>
	/// Export_Book with a volume and a chapter to choose: the chapter is written as a book that
	/// holds only it.
	/// </summary>
	public class Export_Chapter : Export_Book
	{
		public Export_Chapter() : base(3)
		{
		}
	}
}
