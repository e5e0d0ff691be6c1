/// <summary>
/// Holds the display data for one event: the NPC line, banner title and text, banner image code and
/// explanation flag. UIEventForm fills it, and Clear resets all five fields.
/// </summary>
public class ContentsInfo
{
	public int _bannerImgCode;

	public bool _needExplanation;

	public string _npcMent = string.Empty;

	public string _bannerTitle = string.Empty;

	public string _bannerMent = string.Empty;

	public void Clear()
	{
		this._npcMent = string.Empty;
		this._bannerTitle = string.Empty;
		this._bannerMent = string.Empty;
		this._bannerImgCode = 0;
		this._needExplanation = false;
	}
}
