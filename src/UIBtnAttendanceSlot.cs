/*
 * Renders one day of an attendance calendar: the day number, the reward icon and count, an
 * optional piece marker and VIP band, and stamps for rewarded or current days. Create loads the
 * slot prefab, attaches this component if it is missing and calls Setup. Setup hides the cover,
 * stamps and selection, then reads every value from the DataTable row given by the attendance
 * code. Callers then mark state with SetRewardToday, SetRewarded or PlayRewardAnimation; the last
 * of these calls SetRewarded itself, so _selectStemp is chosen before it is tweened.
 */
using UnityEngine;
using Holoville.HOTween;
using definition;

public class UIBtnAttendanceSlot : UIContainerRoot
{
    #region // Object

    private BTButton _btnBg;
    private PackedSprite _imgNumberBg;
    private SpriteText _txtDay;
    private SpriteText _txtCount;
    private SimpleSprite _imgItem;
    private PackedSprite _imgPeice;
    private BTButton _btnCoverBg;
    private PackedSprite _btnSelect;
    private PackedSprite _imgStampContinue;
    private PackedSprite _imgStampMonth;
    private PackedSprite _imgVipBand;
    private SpriteText _txtValue;
    private PackedSprite _selectStemp;

    /// <summary>
    /// DataTable row key used by every SetReward* method.
    /// </summary>
    private int _attendanceCode;

    #endregion // Object
    public static string GetDefaultName()
    {
        return "UIBtnAttendanceSlot";
    }//return
    #region // Unity Methods
    private void Awake()
    {
        SetChild();
    }//Awake

    #endregion Unity Methods
    #region // internal method
    private void SetChild()
    {
        _btnBg = FindChildComponent<BTButton>(this.transform, "_btnBg");
        _imgNumberBg = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgNumberBg");
        _txtDay = FindChildComponent<SpriteText>(_imgNumberBg.transform, "_txtDay");
        _txtCount = FindChildComponent<SpriteText>(_btnBg.transform, "_txtCount");
        _imgItem = FindChildComponent<SimpleSprite>(_btnBg.transform, "_imgItem");
        _imgPeice = FindChildComponent<PackedSprite>(_imgItem.transform, "_imgPeice");
        _btnCoverBg = FindChildComponent<BTButton>(_btnBg.transform, "_btnCoverBg");
        _btnSelect = FindChildComponent<PackedSprite>(_btnBg.transform, "_btnSelect");
        _imgStampContinue = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgStampContinue");
        _imgStampMonth = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgStampMonth");
        _imgVipBand = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgVipBand");
        _txtValue = FindChildComponent<SpriteText>(_imgVipBand.transform, "_txtValue");
    }//SetChild
    #endregion
		
    public static UIBtnAttendanceSlot Create(Transform parent, AttendanceType type, int attendCode)
    {
        GameObject go         = SingletonGameObjectBase<ResourceManager>
        .Instance.LoadResource(351002, null, true) as GameObject;

        go.transform.parent = parent;
        go.transform.localPosition = Vector3.one;
        go.transform.localScale    = new Vector3(1f, 1f, 1f);

        // The prefab may already carry this component; if not, it is added here. Setup relies on
        // the child references that SetChild binds in Awake.
        UIBtnAttendanceSlot slotbtn = go.GetComponent<UIBtnAttendanceSlot>();
        if (null == slotbtn)
        {
            slotbtn = go.AddComponent<UIBtnAttendanceSlot>();
        }//if
        slotbtn.Setup(type, attendCode);

        return slotbtn;
    }//Create

    /// <summary>
    /// Picks which stamp SetRewarded shows; it stays Month unless Setup is given another type.
    /// </summary>
    private AttendanceType _type = AttendanceType.Month;

    private void Setup(AttendanceType type, int attendCode)
    {
        _type = type;
        _attendanceCode = attendCode;

        // Resets every state marker so a new slot looks unclaimed until the caller marks it.
        _btnCoverBg.gameObject.SetActive(false);
        _imgStampMonth.gameObject.SetActive(false);
        _imgStampContinue.gameObject.SetActive(false);
        _btnSelect.gameObject.SetActive(false);

        SetReward();
    }//Setup
    private void SetReward()
    {
        SetRewardDay();
        SetRewardCount();
        SetRewardIcon();
        SetVipBand();
    }
    private void SetRewardDay()
    {
        int day = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_attendanceCode, "attendance_value");
        _txtDay.Text = day.ToString();
    }//SetRewardDay

    private void SetRewardCount()
    {
        Constants.RewardType type = (Constants.RewardType)(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_attendanceCode, "get_type");
        int count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_attendanceCode, "get_count");
        // Item and Pet counts get a localized suffix from ment 920261006; every other reward type
        // shows the bare number, so a get_count of 5 shows as "5".
        if(type == Constants.RewardType.Item || type == Constants.RewardType.Pet)
        {
            _txtCount.Text = count.ToString() + LocalizationUtil.GetMent(920261006);
        }
        else
        {
            _txtCount.Text = count.ToString();
        }			
    }//SetRewardCount
    /// <summary>
    /// Only shows the selection highlight; it does not stamp the slot.
    /// </summary>
    public void SetRewardToday()
    {
        _btnSelect.gameObject.SetActive(true);
    }

    private void SetRewardIcon()
    {
        Constants.RewardType rewardType = (Constants.RewardType)(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_attendanceCode, "get_type");

        // AttendanceManager works out the icon key from both the reward type and the attendance
        // code.
        int iconImgKey = SingletonGameObjectBase<AttendanceManager>.Instance.GetRewardIconPathKey(rewardType, _attendanceCode);

        this.ChangeSimpleSprite(_imgItem, iconImgKey, 128, 128);
				

        // Hidden first so it shows only when a check below turns it on: a positive class code
        // whose item sort type is ItemPiece, or a Pet reward.
        _imgPeice.gameObject.SetActive(false);

        // The column name comes from AttendanceManager; a value of zero or below skips the item
        // lookup.
        int classCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_attendanceCode, SingletonGameObjectBase<AttendanceManager>.Instance.GetAttendanceColumnByClassCode());

        if ( classCode > 0 )
        {
            Constants.ItemSortType sortType = (Constants.ItemSortType)ItemTableInfo.GetItemInfo(classCode).SortType;
            if(sortType == Constants.ItemSortType.ItemPiece)
            {
                _imgPeice.gameObject.SetActive(true);
            }
        }

        if(rewardType == Constants.RewardType.Pet)
        {
            _imgPeice.gameObject.SetActive(true);
        }
    }//SetRewardIcon

    private void SetVipBand()
    {
        int playerVipApplyValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_attendanceCode, "again_reward_vip_value");

        // A value of 0 hides the band and leaves _txtValue unchanged. Any other value, such as 3,
        // is passed with the ment 920261004 template to StringReplace, and the result becomes the
        // band text.
        if ( playerVipApplyValue == 0 )
        {
            _imgVipBand.gameObject.SetActive(false);
            return;
        }
		
        string playerVipApplyText = LocalizationUtil.GetMent(920261004);
        Constants.StringReplace vipreplace = new Constants.StringReplace(playerVipApplyText,playerVipApplyValue.ToString());
        _txtValue.Text = vipreplace._NewText;
    }


    public void SetRewarded()
    {
        // Month slots get the month stamp plus the cover; the four continuous types get the
        // continuous stamp with the cover hidden. The other stamp is hidden in each case, and a
        // type that matches no case changes nothing.
        switch(_type)
        {
        case AttendanceType.Month:
            _selectStemp = _imgStampMonth;
            _imgStampContinue.gameObject.SetActive(false);
            _selectStemp.gameObject.SetActive(true);
            _btnCoverBg.gameObject.SetActive(true);
            break;
        case AttendanceType.Continuous:
        case AttendanceType.ContinuousFirstWeek:
        case AttendanceType.ContinuousSecondWeek:
        case AttendanceType.ContinuousThirdWeek:
            _selectStemp = _imgStampContinue;
            _imgStampMonth.gameObject.SetActive(false);
            _selectStemp.gameObject.SetActive(true);
            _btnCoverBg.gameObject.SetActive(false);
            break;
        }
    }

    public void PlayRewardAnimation()
    {
        // Called first so _selectStemp points at the stamp for this slot's type before it is
        // tweened.
        SetRewarded();
        _selectStemp.gameObject.SetActive(true);

        HOTween.Kill(_selectStemp);
        _selectStemp.Color = new Color(1f, 1f, 1f, 0f);
        _hotweenList.Add( 
            HOTween.To(_selectStemp, 0.4f, new TweenParms().Prop("Color", new Color(1f, 1f, 1f, 1f)).Ease(EaseType.EaseInQuint))
        );

        _selectStemp.gameObject.SetActive(true);
        HOTween.Kill(_selectStemp);
        // The stamp shrinks from double size to 1 while fading from alpha 0 to 1, each over 0.4
        // seconds with EaseInQuint; the tweens are added to _hotweenList.
        _selectStemp.transform.localScale = new Vector3(2f,2f,2f);
        _hotweenList.Add( 
            HOTween.To(_selectStemp.transform, 0.4f, new TweenParms().Prop("localScale", new Vector3(1f,1f,1f)).Ease(EaseType.EaseInQuint))
        );

        _selectStemp.Color = new Color(1f, 1f, 1f, 0f);
        _hotweenList.Add( 
            HOTween.To(_selectStemp, 0.4f, new TweenParms().Prop("Color", new Color(1f, 1f, 1f, 1f)).Ease(EaseType.EaseInQuint))
        );

        CreateEffect();
    }


    #region UI 이펙트

    private UIParticleController _particle;
    protected void CreateEffect()
    {
        // The particle is built only once per slot; later calls leave the existing effect alone,
        // so repeated reward animations do not spawn extra effects.
        if(_particle == null)
        {
            // Parented to the item icon at its origin and turned -90 degrees around Y before it
            // plays.
            _particle = UIContainerRoot.CreateChild<UIParticleController>(_imgItem.transform, 890007, "UIEffect_AttendanceReward_Complete", new Vector3(0f, 0f, 0f));
            _particle.transform.localScale = new Vector3(1, 1, 1);
            _particle.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
            _particle.gameObject.SetActive(true);
            _particle.Play();
        }
    }//CreateEffect

    #endregion

}//UIBtnAttendanceSlot
