/// <summary>
/// チャプター情報: ChapterStr is the suffix of the prefs key "CHAPTER_" + ChapterStr.
/// </summary>
public struct stChapter
{
	public string		ChapterStr;
	public CHAPTER_ID	ChapterID;
}
