/*
 * Builds one ranking row showing a rank, a thumbnail, a name and a score, for several kinds of
 * ranking data. Each static factory instantiates the same prefab through CreateChild and hands its
 * data to the matching setup: mode rankers, guild rankers, raid rankers or async PvP rankers.
 * Awake resolves the child widgets, and each setup then fills them. The setups differ in which
 * data table key picks the image, what follows the score, which grade widgets are shown, and where
 * the score sits.
 */
using UnityEngine;
using System.Text;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIBtnLastSeasonReward : UIContainerRoot
{
	protected BTButton _btnBg;
	protected PackedSprite _imgRank;
	protected SimpleSprite _imgGrade;
	protected PackedSprite _imgThumbnailBg;
	protected SimpleSprite _imgThumbnail;
	protected SpriteText _txtName;
	protected SpriteText _txtScore;
	protected PackedSprite _imgBattleGrade;
	protected SpriteText _txtGrade;

	public static UIBtnLastSeasonReward Create(Transform parent, Vector3 position, ModeRankInfo rankInfo, ModeInfoManager.ModeType modeType)
	{
		UIBtnLastSeasonReward ui = CreateChild<UIBtnLastSeasonReward>(parent, 567775, "UIBtnLastSeasonReward", position);
		ui.Setup(rankInfo, modeType);

		return ui;
	}

	public static UIBtnLastSeasonReward Create(Transform parent, Vector3 position, ModeGuildRankInfo rankInfo, ModeInfoManager.ModeType modeType)
	{
		UIBtnLastSeasonReward ui = CreateChild<UIBtnLastSeasonReward>(parent, 567775, "UIBtnLastSeasonReward", position);
		ui.Setup(rankInfo, modeType);

		return ui;
	}

	public static UIBtnLastSeasonReward Raid(Transform parent, Vector3 position, RaidRankerInfo rankInfo)
	{
		UIBtnLastSeasonReward ui = CreateChild<UIBtnLastSeasonReward>(parent, 567775, "UIBtnLastSeasonReward", position);
		ui.Setup(rankInfo);

		return ui;
	}
    
	public static UIBtnLastSeasonReward AsyncRanker(Transform parent, Vector3 position, AsyncPvpInfo pvpInfo)
	{
		UIBtnLastSeasonReward ui = CreateChild<UIBtnLastSeasonReward>(parent, 567775, "UIBtnLastSeasonReward", position);
		ui.AsyncPvpSetup(pvpInfo);

		return ui;
	}

	public UIBtnLastSeasonReward()
	{ }

    protected void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _btnBg = FindChildComponent<BTButton>(transform, "_btnBg");
		_imgRank = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgRank");
		_imgGrade = FindChildComponent<SimpleSprite>(_btnBg.transform, "_imgGrade");
		_imgThumbnailBg = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgThumbnailBg");
		_imgThumbnail = FindChildComponent<SimpleSprite>(_imgThumbnailBg.transform, "_imgThumbnail");
        _txtName = FindChildComponent<SpriteText>(_btnBg.transform, "_txtName");
        _txtScore = FindChildComponent<SpriteText>(_btnBg.transform, "_txtScore");
		_imgBattleGrade = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgBattleGrade");
		_txtGrade = FindChildComponent<SpriteText>(_btnBg.transform, "_txtGrade");
	}

	public void Setup(ModeRankInfo rankInfo, ModeInfoManager.ModeType modeType)
	{
		StringBuilder sb = new StringBuilder();

		// The rank number, as a string, names the animation played on _imgRank; the character
		// code's thumbnail_key row picks the thumbnail.
		_imgRank.PlayAnim(rankInfo._rank.ToString());

		ChangeSimpleSprite(_imgThumbnail, (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rankInfo._charCode, "thumbnail_key"), 70, 70);

		_txtName.Text = rankInfo._name;

		// N0 groups the digits, e.g. 12345 becomes 12,345 under an English culture, followed by a
		// localized suffix.
		sb.Append(rankInfo._score.ToString("N0"));
		sb.Append(LocalizationUtil.GetMent(920234007));

		_txtScore.Text = sb.ToString();
		sb.Length = 0;

		// Only Pvp shows the battle grade icon, placed left of the score, with the score moved
		// right to x = 30 to make room. Infinity and BossRelay hide the icon and put the score at
		// x = -10. Any other mode type matches no case, so the icon and the score keep their
		// current state.
		switch (modeType)
		{
			case ModeInfoManager.ModeType.Infinity:

				_imgBattleGrade.gameObject.SetActive(false);
				_txtScore.transform.localPosition = new Vector3(-10f, -15f, -10f);
				break;

			case ModeInfoManager.ModeType.Pvp:

				_imgBattleGrade.gameObject.SetActive(true);
				_imgBattleGrade.transform.localPosition = new Vector3(-20f, -15f, -10f);
				// The grade frame is named by GameUtil.ELOIndex of the score.
				_imgBattleGrade.PlayAnim(GameUtil.ELOIndex(rankInfo._score, 1).ToString());

				_txtScore.transform.localPosition = new Vector3(30f, -15f, -10f);
				break;

			case ModeInfoManager.ModeType.BossRelay:
				_imgBattleGrade.gameObject.SetActive(false);
				_txtScore.transform.localPosition = new Vector3(-10f, -15f, -10f);
				break;
		}

		_imgGrade.gameObject.SetActive(false);
	}

	public void Setup(ModeGuildRankInfo rankInfo, ModeInfoManager.ModeType modeType)
	{
		StringBuilder sb = new StringBuilder();

		_imgRank.PlayAnim(rankInfo._Rank.ToString());

		// Guild rows take their image from the emblem code's icon_img_key instead of a thumbnail
		// key, and hide both grade widgets.
		ChangeSimpleSprite(_imgThumbnail, (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rankInfo._EmblemCode, "icon_img_key"), 70, 70);

		_txtName.Text = rankInfo._Name;

		sb.Append(rankInfo._Score.ToString("N0"));
		sb.Append(LocalizationUtil.GetMent(920234007));

		_txtScore.Text = sb.ToString();
		sb.Length = 0;

		_imgBattleGrade.gameObject.SetActive(false);
		_txtScore.transform.localPosition = new Vector3(-10f, -15f, -10f);
		_imgGrade.gameObject.SetActive(false);
	}

	public void Setup(RaidRankerInfo rankInfo)
	{
		StringBuilder sb = new StringBuilder();

		_imgRank.PlayAnim(rankInfo._Rank.ToString());

		ChangeSimpleSprite(_imgThumbnail, (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rankInfo._ClassCode, "thumbnail_key"), 70, 70);

		_txtName.Text = rankInfo._Name;

		sb.Append(rankInfo._Score.ToString("N0"));
		// Raid scores put their own unit between the number and the localized suffix.
		sb.Append(rankInfo._ScoreUnit);
		sb.Append(LocalizationUtil.GetMent(920234007));

		_txtScore.Text = sb.ToString();
		sb.Length = 0;

		_imgBattleGrade.gameObject.SetActive(false);
		_txtScore.transform.localPosition = new Vector3(-10f, -15f, -10f);
		_imgGrade.gameObject.SetActive(false);
	}

	public void AsyncPvpSetup(AsyncPvpInfo pvpInfo)
	{
		StringBuilder sb = new StringBuilder();

		// Unlike the other setups, the rank string here is formatted with N0.
		_imgRank.PlayAnim(pvpInfo._Rank.ToString("N0"));

		ChangeSimpleSprite(_imgThumbnail, (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(pvpInfo._ClassCode, "thumbnail_key"), 70, 70);

		_txtName.Text = pvpInfo._Name;

		sb.Append(pvpInfo._BattlePoint.ToString("N0"));
		sb.Append(LocalizationUtil.GetMent(920291061));

		_txtScore.Text = sb.ToString();
		sb.Length = 0;

		_imgBattleGrade.gameObject.SetActive(false);
		_imgGrade.gameObject.SetActive(true);
		// This layout shows the tier image, so the thumbnail, name and score sit further right
		// than in the other setups.
		_imgThumbnailBg.transform.localPosition = new Vector3(40f, 0f, -10f);
		_txtName.transform.localPosition = new Vector3(80f, 20f, -10f);
		_txtScore.transform.localPosition = new Vector3(80f, -15f, -10f);

		// The grade code is derived from both battle points and rank. A positive code shows its
		// tier_img_key image, or clears the image if that key is not positive. A code of zero or
		// below clears the image and shows a localized text in _txtGrade instead.
		int gradeCode = SingletonGameObjectBase<AsyncPvpManager>.Instance.GetAsyncGradeCode(pvpInfo._BattlePoint, pvpInfo._Rank);
		if (gradeCode > 0)
		{
			int _imgKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(gradeCode, "tier_img_key");
			if (_imgKey > 0)
				ChangeSimpleSprite(_imgGrade, _imgKey, 100, 100);
			else
				ClearSimpleSprite(_imgGrade);
		}
		else
		{
			ClearSimpleSprite(_imgGrade);
			_txtGrade.Text = LocalizationUtil.GetMent(920291013);
			GameUtil.AutoChangeSpriteText(_txtGrade, 100f, 24f, 1f);
		}

		// Name and score are resized last, after their text and positions are final.
		GameUtil.AutoChangeSpriteText(_txtName, 120f, 26f, 1f);
		GameUtil.AutoChangeSpriteText(_txtScore, 120f, 34f, 1f);
	}
}
