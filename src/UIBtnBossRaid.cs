/*
 * Fills one boss raid ranking slot for the current hero with the hero's name, VIP level, class
 * thumbnail, total damage, and rank with percentile. Awake caches the named child components
 * through SetChild. Setup then writes the texts from a RaidRankInfo together with the hero and VIP
 * singletons, and Reset blanks the slot when no info is given.
 */
using System.Text;
using UnityEngine;

public class UIBtnBossRaid : UIContainerRoot
{
	protected UIButton _btnSlotBg;
	protected BTButton _btnBg;

	protected UIButton _btnInfo;
	protected SpriteText _txtInfo;

	protected SimpleSprite _imgThumbnail;

	protected PackedSprite _imgVip;
	protected SpriteText _txtVip;

	protected SpriteText _txtName;

	protected BTButton _btnDamage;
	protected SpriteText _txtDamage;
	protected SpriteText _txtDamageValue;

	protected SpriteText _txtMyRank;
	protected SpriteText _txtMyRankValue;
	protected SpriteText _txtMyRankPercent;

	protected RaidRankInfo _rewardInfo;

	protected string _myRank;
	protected string _rank;
	protected string _allRank;
	protected string _noRank;
	protected string _totalDmg;

	
	//===================================================================
	// Method
	public static string GetDefaultName()
	{
		return "UIBtnBossRaid";
	}

	public static UIBtnBossRaid Create(Transform parent)
	{
		// Created as a child of the given parent at a fixed local offset.
		return CreateChild<UIBtnBossRaid>(parent, 4324, GetDefaultName(), 
		                                  new Vector3(0, 225, -10));
	}

	protected void Awake()
	{
		SetChild();
	}
	
	protected void SetChild()
	{
		_btnSlotBg = FindChildComponent<UIButton>( transform, "_btnSlotBg" );
		_btnBg = FindChildComponent<BTButton>( _btnSlotBg.transform, "_btnBg" );

		_btnInfo = FindChildComponent<UIButton>( _btnBg.transform, "_btnInfo" );
		_txtInfo = FindChildComponent<SpriteText>( _btnInfo.transform, "_txtInfo" );

		_imgThumbnail = FindChildComponent<SimpleSprite>( _btnBg.transform, "_imgThumbnail" );
		
		_imgVip = FindChildComponent<PackedSprite>( _btnBg.transform, "_imgVip" );
		_txtVip = FindChildComponent<SpriteText>( _imgVip.transform, "_txtVip" );
		
		_txtName = FindChildComponent<SpriteText>( _btnBg.transform, "_txtName" );

		_btnDamage = FindChildComponent<BTButton>( _btnBg.transform, "_btnDamage" );
		_txtDamage = FindChildComponent<SpriteText>( _btnDamage.transform, "_txtDamage" );
		_txtDamageValue = FindChildComponent<SpriteText>( _txtDamage.transform, "_txtDamageValue" );

		_txtMyRank = FindChildComponent<SpriteText>( _btnBg.transform, "_txtMyRank" );
		_txtMyRankValue = FindChildComponent<SpriteText>( _btnBg.transform, "_txtMyRankValue" );
		_txtMyRankPercent = FindChildComponent<SpriteText>( _btnBg.transform, "_txtMyRankPercent" );
	}

	public void Setup(RaidRankInfo rewardInfo)
	{
		_myRank = LocalizationUtil.GetMent(920278005);
		_rank = LocalizationUtil.GetMent(920278006);
		_allRank = LocalizationUtil.GetMent(920278007);
		_totalDmg = LocalizationUtil.GetMent(920278008);
		_noRank = LocalizationUtil.GetMent(920278014);

		_txtInfo.Text = LocalizationUtil.GetMent(920278009);
		// The info button only carries a label; its control is disabled so it takes no input.
		_btnInfo.controlIsEnabled = false;

		_rewardInfo = rewardInfo;
		if ( _rewardInfo != null )
		{
			// One StringBuilder is reused for every text and emptied by setting Length to 0 after
			// each use.
			StringBuilder sb = new StringBuilder();

			_txtDamage.Text = _totalDmg;
			// The value text is placed 20 units right of the label's rendered width, so it follows
			// the length of the localized label.
			_txtDamageValue.transform.localPosition = new Vector3( _txtDamage.TotalWidth + 20.0f, 0, -10.0f );
			// Points get thousands separators with the unit appended; for example, 1234567 becomes
			// "1,234,567" followed by _PointUnit.
			sb.Append( _rewardInfo._Point.ToString( "N0" ) );
			sb.Append( _rewardInfo._PointUnit );
			_txtDamageValue.Text = sb.ToString();
			sb.Length = 0;

			sb.Append( SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name );
			_txtName.Text = sb.ToString();
			sb.Length = 0;

			_txtVip.Text = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel.ToString();

			int heroClassId = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
			// The thumbnail needs a positive class code, a "thumbnail_key" entry and a positive
			// sprite id, and it is drawn at 70 by 70; if any check fails, the image is cleared
			// instead.
			if ( heroClassId > 0 &&
			     SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( heroClassId, "thumbnail_key" ) == true )
			{
				int spriteId = ( int )SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( heroClassId, "thumbnail_key" );
				if ( spriteId > 0 )
				{
					ChangeSimpleSprite( _imgThumbnail, spriteId, 70, 70, false, null, false );
				}
				else
				{
					ClearSimpleSprite(_imgThumbnail);
				}
			}
			else
			{
				ClearSimpleSprite(_imgThumbnail);
			}

			_txtMyRank.Text = _myRank;

			// A rank of zero or below counts as unranked: the value is blanked and the percent
			// text shows the no-rank string.
			if ( _rewardInfo._Rank > 0 )
			{
				sb.Append( _rewardInfo._Rank.ToString( "N0" ) );
				sb.Append( " " );
				sb.Append( _rank );
				_txtMyRankValue.Text = sb.ToString();
				sb.Length = 0;

				sb.Append( _allRank );
				if ( _rewardInfo._AllRanker > 0 )
				{
					sb.Append( "(" );
					// The percentile is rank divided by all rankers, times 100, then rounded; for
					// example, rank 30 of 200 gives 15 and shows the all-rank label followed by
					// "(15%)". With no ranker count, "100%" is appended instead.
					sb.Append( Mathf.Round( System.Convert.ToSingle( _rewardInfo._Rank ) / System.Convert.ToSingle( _rewardInfo._AllRanker ) * 100  ) );
					sb.Append( "%)" );
				}
				else
				{
					sb.Append( "100%" );
				}
				_txtMyRankPercent.Text = sb.ToString();
				sb.Length = 0;
			}
			else
			{
				_txtMyRankValue.Text = string.Empty;
				_txtMyRankPercent.Text = _noRank;
			}
		}
		else
		{
			// Null info clears the slot through Reset, while the info label and the localized
			// strings set above remain.
			Reset();
		}
	}

	public void Reset()
	{
		// Blanks every value text and the thumbnail, but leaves _txtInfo as it is.
		_txtMyRank.Text = string.Empty;
		_txtMyRankValue.Text = string.Empty;
		_txtMyRankPercent.Text = string.Empty;
		_txtDamage.Text = string.Empty;
		_txtDamageValue.Text = string.Empty;
		_txtName.Text = string.Empty;
		_txtVip.Text = string.Empty;
		ClearSimpleSprite(_imgThumbnail);
	}
}
