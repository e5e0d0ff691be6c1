/*
 * Shows a short NPC line in a bubble that follows a target transform, or sits at a fixed offset
 * when there is none. SetUp fills the icon and text, sizes the background to the text, shifts it
 * for the chosen anchor and places it, in that order because each step reads the result of the one
 * before. LateUpdate places the bubble again every frame and runs an optional lifetime, after
 * which the container destroys itself. While a field mission popup exists the bubble is hidden,
 * and it reappears once that popup is gone.
 */
using UnityEngine;
using OBTARIX;
using Con = UIConstants;

public class UISmallMent : UIContainerBase
{
    private const int NullCode = 0;
    private Transform _container = null;

    private BTButton _btnBackground = null;
    private SimpleSprite _uiImgNpc = null;
    private SpriteText _uitxtMent = null;

    private Transform _targetObject = null;
    private Con.Anchor _containerAnchor;
    private Transform _anchorContainer = null;
    private Vector3 _offset = Vector3.zero;

    private float _currentDuration = 0.0f;
    /// <summary>
    /// A negative duration means no timeout.
    /// </summary>
    private float _duration = -1f;

    public static string GetDefaultName()
    {
        return "UISmallMent";
    }

    public static UISmallMent Create(int npcCode, int mentCode, Transform targetObject, Con.Anchor anchor, Vector3 offset, bool isClickAble, float duration = -1f)
    {
        UISmallMent uiContainer = Create<UISmallMent>(GetDefaultName(), 351237, false);
        uiContainer.SetUp(npcCode, mentCode, targetObject, anchor, offset, isClickAble, duration);
        return uiContainer;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        _container = transform.FindChild("_container");
        _anchorContainer = _container.FindChild("_anchorContainer");

        _btnBackground = FindChildComponent<BTButton>(_anchorContainer, "_btnBackground");
        _uiImgNpc = FindChildComponent<SimpleSprite>(_anchorContainer, "_uiImgNpc");
        _uitxtMent = FindChildComponent<SpriteText>(_anchorContainer, "_uitxtMent");
    }

    public void SetUp(int npcCode, int mentCode, Transform targetObject, Con.Anchor anchor, Vector3 offset, bool isClickAble, float duration = -1f)
    {
        _targetObject = targetObject;
        _containerAnchor = anchor;
        _offset = offset;
        _duration = duration;

        SetNpcIcon(npcCode);
        SetMent(mentCode);
        ChangeBackgroundSize(isClickAble);
        ChangeAnchor();
        UpdatePosition();

        ShowTween();

        // Starts hidden if a field mission popup is already open; UpdateDuration shows it later.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIFieldMissionPopup.GetDefaultName()))
        {
            _container.gameObject.SetActive(false);
        }
    }

    public override void ShowTween()
    {
        // Pops in from 95% scale with an elastic ease over 0.5 seconds.
        _container.transform.localScale = Vector3.one * 0.95f;
        Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(_container, 0.5f, new Holoville.HOTween.TweenParms()
            .Prop("localScale", Vector3.one)
            .Ease(Holoville.HOTween.EaseType.EaseOutElastic)
            );
        _hotweenList.Add(tweener);
    }

    private void SetNpcIcon(int npcCode)
    {
        // Codes of 0 or below leave the icon as set in the prefab.
        if (npcCode > NullCode)
        {
            int spriteIndex = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(npcCode, "icon_illust_key");
            int spriteUVWidth = 128;
            int spriteUVHeight = 128;

            _uiImgNpc.transform.localScale = new Vector3(1f, 1f, 1f);
            ChangeSimpleSprite(_uiImgNpc, spriteIndex, spriteUVWidth, spriteUVHeight);
        }
    }

    private void SetMent(int mentCode)
    {
        string ment = LocalizationUtil.GetMent(mentCode);
        // The hero's name is passed as the only replacement string for the raw line.
        Constants.StringReplace replacer = new Constants.StringReplace(ment, new string[] { SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name });
        ment = replacer._NewText;

        Constants.FontReplace fontReplacer = new Constants.FontReplace(ment, "[#FFFFFF]");

        // 폰트 사이즈가 정해져 있다면 설정
        if (fontReplacer._fontSize > 0)
        {
            _uitxtMent.SetCharacterSize(fontReplacer._fontSize);
        }
        _uitxtMent.Text = fontReplacer._NewText;
        // The text's x moves with half its width: a TotalWidth of 200 gives x = 169 + 100 = 269.
        _uitxtMent.transform.localPosition = new Vector3(169f + (_uitxtMent.TotalWidth * 0.5f), 0f, -10f);
    }

    private void ChangeBackgroundSize(bool isClickAble)
    {
        // Background width is the text width plus 200, so SetMent must run first.
        float width = _uitxtMent.Size.x + 200f;
        float height = 135f;
        _btnBackground.SetSize(width, height);

        // A bubble that is not clickable has its collider disabled.
        _btnBackground.collider.enabled = isClickAble;
    }

    private void ChangeAnchor()
    {
        Vector3 position = Vector3.zero;

        // Shifts the bubble so the container origin sits at its left edge, right edge or center.
        // For width 500, Middle_Right gives x = -500 and Middle_Center gives x = -250, while other
        // anchors keep 0.
        switch (_containerAnchor)
        {
            case Con.Anchor.Middle_Left:
                // none
                break;

            case Con.Anchor.Middle_Right:
                position.x = -_btnBackground.width;
                break;

            case Con.Anchor.Middle_Center:
                position.x = -_btnBackground.width / 2f;
                break;
        }

        _anchorContainer.localPosition = position;
    }

    protected void LateUpdate()
    {
        UpdatePosition();
        UpdateDuration();
    }

    private void UpdateDuration()
    {
        // The lifetime clock is paused while the bubble is hidden.
        if (!_container.gameObject.activeInHierarchy)
        {
            if (!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIFieldMissionPopup.GetDefaultName()))
            {
                _container.gameObject.SetActive(true);
            }
        }
        else if (_duration >= 0.0f)
        {
            _currentDuration += Time.deltaTime;

            if (_currentDuration >= _duration)
            {
                // When time runs out, the whole container is destroyed by its name.
                SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
            }
        }
    }

    protected void UpdatePosition()
    {
        if (_targetObject != null)
        {
            // With a target the bubble tracks it in world space; otherwise the offset is a local
            // position.
            _container.transform.position = _targetObject.transform.position + _offset;
        }
        else
        {
            _container.transform.localPosition = _offset;
        }
    }
}
