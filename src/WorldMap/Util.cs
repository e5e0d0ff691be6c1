/*
 * Holds world map constants and AreaContainer, which drives one area tile of the world map. Setup
 * receives the tile's index, which fixes the tile's area code and sizes the lock image from the
 * per-index size tables. Check and SetModeArea decide whether the tile is locked and create the
 * area's UIArea on first need. Zoom, selection and mode changes then show, hide or fade the tile's
 * text, highlight and lock sprites. Throughout, a hard-mode code is the normal code plus
 * AreaCodeGap.
 */
using System;
using System.Text;
using UnityEngine;
using Holoville.HOTween;
using OBTARIX;

namespace WorldMap
{
    public class Util
    {
        public const int StageCodeGap = 1000000;
        /// <summary>
        /// AreaCodeGap is 100000; adding it turns a normal area code into its hard-mode code, e.g.
        /// 600100001 becomes 600200001.
        /// </summary>
        public const int AreaCodeGap = (StageCodeGap / 10);

        public const int WorldMapMoveCount = 3; //Number of Area Moving
        public const int FirstAreaCode = 600100001;
        public const int GetAreaZoomIndex = 100;

		public const int DROPITEM_INFO_MAX = 3;

        /// <summary>
        /// Colours are built from 0-255 channel values divided by 255: white, red (255,54,54) and
        /// green (54,255,54).
        /// </summary>
        public static Color DefaultColor = new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f);
        public static Color WarningColor = new Color(255 / 255.0f, 54 / 255.0f, 54 / 255.0f);
        public static Color SuccessColor = new Color(54 / 255.0f, 255 / 255.0f, 54 / 255.0f);

        public const float ZoomDuration = 0.55f;
        public static float[] ZoomRatio = { 2.2f, 2, 2.2f, 2, 2, 2.2f, 1.8f, 2, 2 };

        /// <summary>
        /// AreaImgWidth and AreaImgHeight have nine entries each and are indexed by the area index
        /// passed to AreaContainer.Setup.
        /// </summary>
        public static int[] AreaImgWidth = { 423, 555, 489, 504, 556, 400, 609, 555, 504 };
        public static int[] AreaImgHeight = { 318, 296, 314, 352, 330, 392, 534, 296, 352 };

        public static Vector3 UpperLeftGap = new Vector3(-640, 360, 0);
    }

}




/// <summary>
/// One area tile. SetChild binds its widgets, and Setup has to run before any method that reads
/// _map or _areaCode.
/// </summary>
public class AreaContainer
{
    public SimpleSprite _imgBg;
    public Transform[] _subPoints = null;

    public UIButton _btnArea;
    protected PackedSprite _imgAreaTxtBg;
    protected PackedSprite _imgAreaSelect;
    protected SpriteText _txtAreaLv;
    protected SpriteText _txtAreaName;
    protected PackedSprite _imgLock;
    protected SimpleSprite _imgLockBg;

    private int				_index;
    private int				_areaCode;

    private UIWorldmap		_map;
    public UIArea			_area;

    private bool _isUnlocked;
    private bool _isZoomed;

    /// <summary>
    /// Path keys stay 0 until ChangeAreaImage first looks them up; 0 means the key is not cached
    /// yet.
    /// </summary>
    private int	_normalPathKey;
    private int _harPathKey;
    private int 	_lockPathKey;

    public AreaContainer() { }
    public AreaContainer(Transform parent, string name)
    {
        SetChild(parent, name);
    }

    void Fade(SpriteRoot spriteRoot, float duration, float start, float end, float delay = 0, System.Action afterAction = null)
    {
        // Killing earlier tweens on the sprite keeps an older fade from running against the new
        // one.
        HOTween.Kill(spriteRoot);

        spriteRoot.SetColor(new Color(1f, 1f, 1f, start));
        spriteRoot.gameObject.SetActive(true);

		var fade =	HOTween.To(spriteRoot, duration,
            new TweenParms().Prop("Color", new Color(1f, 1f, 1f, end))
                .Delay(delay)
                .OnComplete(delegate()
                {
                    // A fade that ends near zero alpha deactivates the sprite; afterAction is
                    // cleared so that it runs at most once.
                    if (end < 0.01f)
                    {
                        spriteRoot.gameObject.SetActive(false);
                    }

                    if (afterAction != null)
                    {
                        afterAction();
                        afterAction = null;
                    }
                }));

		if (_map != null) 
		{
			_map._hotweenList.Add(fade);
		}
    }

    public void SetChild(Transform parent, string name)
    {
        Transform child;

        child = parent.FindChild(name);

        if (child != null)
            _imgBg = child.GetComponent<SimpleSprite>();


        if (_imgBg != null) 
		{
			// Two sub points are looked up as children named "<name>-1" and "<name>-2" under the
			// background.
			_subPoints = new Transform[2];
			for (int i = 0; i < _subPoints.Length; i++) {
				_subPoints [i] = _imgBg.transform.FindChild (name + "-" + (i + 1));
			}

			_btnArea = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnArea", OnClickArea);
            
			_imgAreaTxtBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "_imgAreaTxtBg");
			// The highlight and the area texts sit under _imgAreaTxtBg, and _imgLock sits under
			// _imgLockBg, so each parent is found first.
			_imgAreaSelect = UIContainerRoot.FindChildComponent<PackedSprite>(_imgAreaTxtBg.transform, "_imgAreaSelect");
			_txtAreaLv = UIContainerRoot.FindChildComponent<SpriteText>(_imgAreaTxtBg.transform, "_txtAreaLv");
			_txtAreaName = UIContainerRoot.FindChildComponent<SpriteText>(_imgAreaTxtBg.transform, "_txtAreaName");

            _imgLockBg = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgBg.transform, "_imgLockBg");
            _imgLock = UIContainerRoot.FindChildComponent<PackedSprite>(_imgLockBg.transform, "_imgLock");
        }


    }

    public void Setup(int index, UIWorldmap map)
    {
        this._index = index;
        // Index 0 gives 600100001 and index 2 gives 600100003.
        this._areaCode = WorldMap.Util.FirstAreaCode + index;
        this._map = map;

        _area = null;

        _isUnlocked = false;
        _isZoomed = false;

		_imgAreaSelect.gameObject.SetActive (false);

        _lockPathKey = Constants.AreaTable.GetItconLockPathKey(_areaCode);
        _map.ChangeSimpleSprite(_imgLockBg, _lockPathKey, WorldMap.Util.AreaImgWidth[_index], WorldMap.Util.AreaImgHeight[_index]);
    }

    void SetLockImg(bool bActive)
    {
        _imgLock.gameObject.SetActive(bActive);
        _imgLockBg.gameObject.SetActive(bActive);
    }

    void SetShowText(bool bActive)
    {
        // Hiding the text also disables the area button, so a tile without visible text can't be
        // clicked.
        _btnArea.controlIsEnabled = bActive;
        _imgAreaTxtBg.gameObject.SetActive(bActive);

        if (bActive)
            SetAreaTxt();
    }

    public void SetArea(bool bActive = true)
    {
        if (_area != null)
            _area.gameObject.SetActive(bActive);
    }
    public void Refresh()
    {
        if (_area != null)
            _area.Refresh();
    }

    protected void OnClickArea(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            _map.Zoom(_index, true);
        }
    }

    public int GetAreaCode()
    {
        return _areaCode;
    }
     
    public void SetZoomState( bool isZoomed, bool isHardMode )
    {
        _isZoomed = isZoomed;

        _imgAreaSelect.gameObject.SetActive(false);

        SetArea(false);

        bool bShowText = false;
        bool bLock = false;

        // While zoomed, text and lock stay hidden, but their colours are reset to opaque so that
        // any faded-out alpha is undone before they are shown again.
        if (_isZoomed)
        {
            _imgAreaTxtBg.SetColor(new Color(1, 1, 1, 1));
            _imgLock.SetColor(new Color(1, 1, 1, 1));
            _imgLockBg.SetColor(new Color(1, 1, 1, 1));
        }
        else
        {
            // Text shows only if the map enables this area in its current mode, and the lock shows
            // only for an enabled area that is still locked.
            int areaKey = _areaCode + (_map._isHardMode ? WorldMap.Util.AreaCodeGap : 0);
            if (_map.GetEnableArea(areaKey))
            {
                bShowText = true;
                bLock = (_isUnlocked == false);
            }
        }

        SetShowText(bShowText);
        SetLockImg(bLock);
    }

    public void SetAreaTxt()
    {
        int areaCode = _areaCode + (_map._isHardMode ? WorldMap.Util.AreaCodeGap : 0);
        int lv = Constants.AreaTable.GetCharacterLevelMin(areaCode);

        StringBuilder montTxt = new StringBuilder();
        // The level range reads as the localized prefix followed by "min ~ max", e.g. a minimum of
        // 10 and a maximum of 20 give prefix + "10 ~ 20".
        montTxt.Append(LocalizationUtil.GetMent(920250011));
        montTxt.Append(lv);
        montTxt.Append(" ~ ");
        montTxt.Append(Constants.AreaTable.GetCharacterLevelMax(areaCode));

        _txtAreaLv.Text = montTxt.ToString();
        _txtAreaName.Text = LocalizationUtil.FindName(areaCode);

        // The range turns red when the hero's first level value is below the area's minimum; it
        // stays white otherwise, or when there is no hero.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null
            && SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value < lv)
        {
            _txtAreaLv.SetColor(new Color(0.9f, 0.05f, 0.05f));
        }
        else
        {
            _txtAreaLv.SetColor(new Color(1f, 1f, 1f));
        }
    }

    public void SelectArea(bool isMovement)
    {
        if (_map != null)
        {

            // With movement, the highlight, the text and, for locked tiles, the lock fade out over
            // 0.44 s after a 0.11 s delay; without movement they are hidden at once.
            if (isMovement)
            {
                Fade(_imgAreaSelect, 0.44f, 1f, 0f, 0.11f);
                Fade(_imgAreaTxtBg, 0.44f, 1f, 0, 0.11f);
                if (_isUnlocked == false)
                {
                    Fade(_imgLock, 0.44f, 1, 0, 0.11f);
                    Fade(_imgLockBg, 0.44f, 1, 0, 0.11f);
                }
            }
            else
            {
                SetLockImg(false);
                SetShowText(false);
            }
        }
    }

    public void SetModeArea(bool isHardMode, int maxArea)
    {	
        Check(isHardMode, maxArea);

        if (_area != null)
        {
            // The area is active only while SetMode runs, and it is hidden again afterwards.
            SetArea();
            _area.SetMode(isHardMode);
            SetArea(false);
        }
        
    }

    public void Check(bool isHardMode, int maxArea)
    {
        // The tile is locked when its code is not positive or when the mode-adjusted code is
        // missing from the data table.
        if (_areaCode <= 0 || SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(_areaCode + (isHardMode ? WorldMap.Util.AreaCodeGap : 0)) == false)
            _isUnlocked = false;
        else
        {
			int areaCode = _areaCode + (isHardMode ? WorldMap.Util.AreaCodeGap : 0);

	        // Example: in hard mode, index 1 gives 600200002, which is unlocked when maxArea is at
	        // least that value.
	        _isUnlocked = areaCode <= maxArea;


            if (_area == null && _map != null)
            {
                Transform parent = _map.GetStageContainer();
                // The UIArea is created only once, always with the normal area code, and takes the
                // stage container's scale.
                _area = UIArea.Create(parent, _areaCode);

                _area.transform.localScale = parent.localScale;

                SetArea(false);
            }
        }

        SetLockImg( (_isZoomed) ? false : !_isUnlocked );
    }


    /// <summary>
    /// MovePrevious and MoveNext change only x, setting it to 0 here or to the area's width in
    /// MoveNext, and keep y and z.
    /// </summary>
    public void MovePrevious()
    {
        if (_area != null)
            _area.transform.localPosition = new Vector3(0, _area.transform.localPosition.y, _area.transform.localPosition.z);
    }
    public void MoveNext()
    {
        if (_area != null)
            _area.transform.localPosition = new Vector3(_area.GetAreaWidth(), _area.transform.localPosition.y, _area.transform.localPosition.z);
    }

    public void ZoomOut(bool isHardMode)
    {
        SetZoomState(false, isHardMode);

        // Mirrors the movement fade in SelectArea: the text and, for locked tiles, the lock fade
        // back in with the same timing.
        Fade(_imgAreaTxtBg, 0.44f, 0, 1f, 0.11f);
        if (_isUnlocked == false)
        {
            Fade(_imgLock, 0.44f, 0, 1f, 0.11f);
            Fade(_imgLockBg, 0.44f, 0, 1f, 0.11f);
        }
    }

    public void ChangeAreaImage(bool isHardMode, System.Action<bool> afterEvent)
    {
        if (_normalPathKey == 0)
        {
            _normalPathKey = Constants.AreaTable.GetIconPathKey(_areaCode);
        }
        if (_harPathKey == 0)
        {
            _harPathKey = Constants.AreaTable.GetIconPathKey(_areaCode + WorldMap.Util.AreaCodeGap);
        }

        // The image size comes from the per-index tables, and afterEvent is passed on to
        // ChangeSimpleSprite.
        _map.ChangeSimpleSprite(_imgBg, isHardMode ? _harPathKey : _normalPathKey, WorldMap.Util.AreaImgWidth[_index], WorldMap.Util.AreaImgHeight[_index], false, afterEvent, true);
    }
}
