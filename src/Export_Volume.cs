namespace Manga_Reader
{
	/// <summary>
	/// Export_Book with a volume to choose: the volume is written as a book that holds only it.
	/// </summary>
	public class Export_Volume : Export_Book
	{
		public Export_Volume() : base(2)
		{
		}
	}
}
