/*
 * Shows one bought rune as a pooled scroll list item, with its grade sprite, a coloured name, a
 * rune view and grade-dependent particle effects. UIResultBuyRuneRoot owns a single
 * UIResultBuyRuneBase. A caller takes it through GetEmptySlot or GetSlot and hands it a rune with
 * InsertResultRuneSlot, which stores the rune, marks the slot taken and enables the child object.
 * SetChildObject binds the prefab's widgets and Initialize fills them through SetInfo and
 * PlayGradeEffect, so Initialize relies on fields bound earlier. DetachChildObject unregisters the
 * effects from the item root and returns the prefab to the pool.
 */
using UnityEngine;
using static UIContainerRoot;

public class UIResultBuyRuneBase : UILItemChildContainerBase
{
    protected UIResultBuyRuneSlot _uiRoot;
    protected PackedSprite _imgFrame;
    protected SpriteText _txtName;
    protected PackedSprite _imgSlot;
    protected PackedSprite _imgGrade;

    /// <summary>
    /// Initialize fills the slot only when this is set, so a slot without a rune stays blank.
    /// </summary>
    private Rune _rune;
    private UIRune _uiRune;
    protected int _effectKey;
    protected UIParticleController _effect;
    /// <summary>
    /// PlayGradeEffect creates the rank effect only while this key is positive.
    /// </summary>
    protected int _effectGradeKey;
    protected UIParticleController _effectGrade;
    /// <summary>
    /// CreateEffect builds this once per slot instance and keeps it afterwards.
    /// </summary>
    private UIParticleController _particle;

    public UIResultBuyRuneBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
    }

    protected override void DetachChildObject()
    {
        // Looks the component up on _child when SetChildObject has not cached it yet.
        if (_uiRoot == null)
            _uiRoot = _child.GetComponent<UIResultBuyRuneSlot>();

        if (_uiRoot != null)
        {
            // Effects are removed from the item root's children before the prefab goes back to the
            // pool, undoing the AddChildren calls in PlayGradeEffect.
            if (_effect != null)
                _uiLitemRoot.RemoveChildren(_effect.gameObject);

            if (_effectGrade != null)
                _uiLitemRoot.RemoveChildren(_effectGrade.gameObject);

            // Pooled under the type name, the same key GetChildResource uses to take it out again.
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIResultBuyRuneSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }
    protected override int GetChildObjectPathKey()
    {
        return UIResultBuyRuneSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        // Null when the pool yields nothing or the object is not a UIResultBuyRuneSlot, which the
        // as cast turns into null.
        UIResultBuyRuneSlot newSlot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIResultBuyRuneSlot).ToString()) as UIResultBuyRuneSlot;
        if (newSlot == null)
            return null;

        return newSlot.gameObject;
    }

    protected override void SetChildObject()
    {
        if (_child != null)
        {
            _uiRoot = _child.GetComponent<UIResultBuyRuneSlot>();

            // Lookups follow the prefab's nesting: name and slot under _imgFrame, grade under
            // _imgSlot, so each one needs its parent found first.
            _imgFrame = FindChildComponent<PackedSprite>(_child.transform, "_imgFrame");
            _txtName = FindChildComponent<SpriteText>(_imgFrame.transform, "_txtName");
            _imgSlot = FindChildComponent<PackedSprite>(_imgFrame.transform, "_imgSlot");
            _imgGrade = FindChildComponent<PackedSprite>(_imgSlot.transform, "_imgGrade");

            // A rune view from an earlier binding is destroyed so only one hangs under _imgGrade.
            if (_uiRune != null)
            {
                _uiRune.DestroyContainer();
                _uiRune = null;
            }

            _uiRune = UIRune.Create(_imgGrade.transform, Vector2.zero, 1.0f);            

            Reset();
        }
    }

    private void Reset()
    {
    }

    protected override void Initialize()
    {
        if(_rune != null)
            SetInfo();
    }

    public void InsertResultRuneSlot(Rune rune)
    {
        // _isInit makes the root's GetEmptySlot skip this slot; _rune is set before enabling
        // because Initialize checks it.
        _isInit = true;
        _rune = rune;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();        
    }

    private void SetInfo()
    {
        // Ranks start at 1 and animation indexes at 0, so rank 3 plays index 2.
        _imgGrade.PlayAnim(_rune.GetTableInfo().GetRank() - 1);

        _txtName.SetColor(_rune.GetTableInfo().GetRankColor());
        _txtName.Text = _rune.GetTableInfo().GetOptionName();

        // 주문 정보 표시 
        _uiRune.Setup(_rune, Vector2.one, false, false);
        // Keeps the view's local x and y and moves it to z -10 under _imgGrade.
        Vector3 tempVec = _uiRune.transform.localPosition;
        tempVec.z = -10;
        _uiRune.transform.parent = _imgGrade.transform;
        _uiRune.transform.localPosition = tempVec;

        // Plays the default clip of the prefab's legacy Animation component.
        _child.animation.Play();

        PlayGradeEffect();
        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal, 1.0f, false);
    }

    /// <summary>
    /// The base effect is always created. Ranks 4, 3 and 2 each add their own effect and particle
    /// name, and other ranks match no case.
    /// </summary>
    private void PlayGradeEffect()
    {
        _effectKey = 4013;

        _effect = UIContainerRoot.CreateChild<UIParticleController>(_child.transform, _effectKey, "UIResultBuyRuneSlotEffect", new Vector3(0, 0, -20));
        _effect.Play();

        string particleName = string.Empty;

        switch (_rune.GetTableInfo().GetRank())
        {
            case 4:
                {
                    _effectGradeKey = 4014;
                    particleName = "UIResultBuyRuneSlotEffectA";
                }
                break;
            case 3:
                {
                    _effectGradeKey = 4015;
                    particleName = "UIResultBuyRuneSlotEffectB";
                }
                break;
            case 2:
                {
                    _effectGradeKey = 4016;
                    particleName = "UIResultBuyRuneSlotEffectC";
                }
                break;
        }

        if (_effectGradeKey > 0)
        {
            _effectGrade = UIContainerRoot.CreateChild<UIParticleController>(_child.transform, _effectGradeKey, particleName, new Vector3(0, 25, -30));
            _effectGrade.Play();

            // Registered with the item root so DetachChildObject can remove it again.
            _uiLitemRoot.AddChildren(_effectGrade.gameObject);            
        }

        _uiLitemRoot.AddChildren(_effect.gameObject);
        _uiLitemRoot.RefreshClipedRect();

        // The extra compose effect is added only when the open UIResultBuyRune window holds
        // exactly one rune. With two or more it is skipped.
        if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIResultBuyRune.GetDefaultName()))
        {
            UIResultBuyRune uiResultBuyRune = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIResultBuyRune.GetDefaultName()) as UIResultBuyRune;
            if (uiResultBuyRune._runes.Count == 1)
            {
                CreateEffect(_child.transform);
            }
        }
    }

    private void CreateEffect(Transform tr)
    {
        if (_particle == null)
        {
            // Placed at y 23 and turned -90 degrees around y at unit scale.
            _particle = UIContainerRoot.CreateChild<UIParticleController>(tr, 567734, "UIRuneComposeResultEffect", new Vector3(0.0f, 23.0f, 15.0f));
            _particle.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            _particle.transform.localEulerAngles = new Vector3(0.0f, -90.0f, 0.0f);

            // A render queue of 30000 makes the flash render after materials with lower queue
            // values.
            _particle.transform.FindChild("particle_flash_combine").renderer.material.renderQueue = 30000;

            _particle.gameObject.SetActive(true);
            _particle.Play();
        }
    }

    /// <summary>
    /// Closes only the rune view. Effects and the pooled prefab are handled in DetachChildObject.
    /// </summary>
    public void Destory()
    {
        if(_uiRune != null)
            _uiRune.Close();
    }
}

/// <summary>
/// One-slot item created with width 200 and the scroll list's viewable height.
/// </summary>
public class UIResultBuyRuneRoot : UILItemRoot
{
    private UIResultBuyRuneBase[] _slot = new UIResultBuyRuneBase[1];

    public static string GetDefaultName()
    {
        return "UIResultBuyRuneRoot";
    }

    public static UIResultBuyRuneRoot Create(UIScrollList targetScroll)
    {
        UIResultBuyRuneRoot uiRoot = Create<UIResultBuyRuneRoot>(GetDefaultName(), targetScroll, 200, targetScroll.viewableArea.y);

        return uiRoot;
    }

    protected override void _Awake()
    {
        _slot[0] = new UIResultBuyRuneBase("slot", this, new Vector3(0, 0, 0));
    }

    protected override void EnableChildObject()
    {
        for (int i = 0; i < _slot.Length; ++i)
            _slot[i].EnableChildObject();
    }

    protected override void ReleaseChildObject()
    {
        for (int i = 0; i < _slot.Length; ++i)
            _slot[i].ReleaseChildObject();
    }

    /// <summary>
    /// Gives the first slot that has no data yet, or null once it is taken. With one slot the root
    /// holds a single rune.
    /// </summary>
    public UIResultBuyRuneBase GetEmptySlot()
    {
        for (int i = 0; i < _slot.Length; ++i)
        {
            if (_slot[i]._isInit == false)
                return _slot[i];
        }

        return null;
    }

    public UIResultBuyRuneBase GetSlot(int idx = 0)
    {
        // An index at or past the slot count yields null instead of an array error.
        if (_slot.Length <= idx)
            return null;

        return _slot[idx];
    }

    protected override void _Upate()
    {
        for (int i = 0; i < _slot.Length; ++i)
            _slot[i].Update();
    }
}
