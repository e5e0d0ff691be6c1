/*
 * Drives one skill button in the battle UI. Init binds a skill code and its icon, Update checks
 * every frame whether the hero has enough MP, and SetCooltime feeds the cooldown bar. A press
 * passes three gates in order: the cooldown must be full, MP must be enough, and only then does
 * the skill code go to InputController, with a notice shown when a gate fails. Codes below 1 mark
 * an empty slot that ignores presses and skips MP checks. PlayEquipEffect and SetHighLight share
 * one effect particle, so the equip coroutine restores its looping and hidden state when it is
 * done.
 */
using UnityEngine;
using System.Collections;
using OBTARIX;

public class UISkillSlot : UIContainerRoot
{
    protected SimpleSprite _uiImgSlotItem = null;
    protected UIButton _uiBtnSlotBg = null;
    protected UIProgressBar _uiProgressBarCoolTime = null;

    protected ParticleSystem _particleTouch = null;
    protected ParticleSystem _particleEffect = null;

    public int _SkillCode { get; protected set; }

    public bool _IsSkillAble { get; protected set; }

    private float _prevRatio;

    protected void Awake()
    {
        // -1 keeps Update idle and presses ignored until Init runs.
        _SkillCode = -1;

        // A slot with this object name skips all child lookups, so its icon, cooldown bar, button
        // and particles stay null.
        if (gameObject.name != "SlotBaseAttack")
        {
            _uiImgSlotItem = FindChildComponent<SimpleSprite>(transform, "_uiImgSlotItem");
            _uiProgressBarCoolTime = FindChildComponent<UIProgressBar>(transform, "_uiProgressBarCoolTime");

            _uiBtnSlotBg = AddInputDelegate<UIButton>(transform, "_uiBtnSlotBg", new EZInputDelegate(OnClickSlot));

            _particleTouch = FindChildComponent<ParticleSystem>(transform, "Particle_button_glow_blue");
            _particleEffect = FindChildComponent<ParticleSystem>(transform, "skill_button_effect");
            // The highlight particle starts hidden; SetHighLight and the equip effect switch it
            // on.
            _particleEffect.gameObject.SetActive(false);
        }
    }

    protected void OnClickSlot(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            if (_SkillCode <= 0)
                return;

            _particleTouch.time = 0;
            _particleTouch.Play();

            // A value below 1.0 means the cooldown is still filling, so this check runs before the
            // MP check.
            if (_uiProgressBarCoolTime.Value < 1.0f)
            {
                UINotice uiNotice = UINotice.Create(false);
                uiNotice.ShowNotice(UINotice.NoticeMent.NotAvailable, null);
            }
			else if (!_IsSkillAble)
            {
                UINotice uiNotice = UINotice.Create(false);
                uiNotice.ShowNotice(UINotice.NoticeMent.ManaLack, null);
            }
            else
            {
                SingletonGameObjectBase<InputController>.Instance.InputAction(_SkillCode);
            }
        }
    }

    public void Init(int skillCode)
    {
        if (skillCode < 1)
        {
            _SkillCode = 0;
            _IsSkillAble = false;
            _uiProgressBarCoolTime.gameObject.SetActive(false);
        }
        else
        {
            _SkillCode = skillCode;
            _IsSkillAble = true;
            gameObject.SetActive(true);
            int iconImageKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_SkillCode, "icon_img_key");
            ChangeSimpleSprite(_uiImgSlotItem, iconImageKey, 80, 80);

            _uiProgressBarCoolTime.gameObject.SetActive(true);

            // Setting _prevRatio to 1.0 as well keeps a following SetCooltime(1.0) from counting
            // as a fresh cooldown end.
            _prevRatio = _uiProgressBarCoolTime.Value = 1.0f;
        }
    }

    public void InvalidateColor(Color color)
    {
        // Code 1 tints the attack-state sprite; other codes tint the icon only while the skill is
        // usable, so a dimmed icon keeps its 0.3 alpha.
        if (_SkillCode == 1)
        {
            PackedSprite uiImgAttackState = FindChildComponent<PackedSprite>(transform, "_uiImgAttackState");

            if (uiImgAttackState != null && uiImgAttackState.renderer != null && uiImgAttackState.renderer.material != null)
            {
                uiImgAttackState.SetColor(color);
            }
        }
        else
        {
            if (_uiImgSlotItem != null && _uiImgSlotItem.renderer != null && _uiImgSlotItem.renderer.material != null && _IsSkillAble == true)
            {
                _uiImgSlotItem.SetColor(color);
            }
        }
    }

    protected void Update()
    {
        if (_SkillCode > 0)
        {
            RefreshSkillAble();
        }
    }

    public void RefreshSkillAble()
	{
        int needMp = 0;

        // MP cost comes from the hero's learned skill first, then from the data table's need_mp
        // column, else 0.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.GetSkill(_SkillCode) != null)
        {
            needMp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.GetSkill(_SkillCode)._NeedMp;
        }
        else if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_SkillCode, "need_mp"))
        {
            // The table value is unboxed as float before truncating to int.
            needMp = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_SkillCode, "need_mp");
        }
        else
        {
            needMp = 0;
        }

        bool isAble = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._CurrentMp >= needMp;

        // Colors are only rewritten when usability flips, not every frame.
        if (_IsSkillAble != isAble)
        {
            _IsSkillAble = isAble;

            //화면갱신에 의해 최신화된 상태의 머태리얼을 가져오기 위해서(bug#65699)
            if (_uiImgSlotItem != null && _uiImgSlotItem.renderer != null && _uiImgSlotItem.renderer.material != null)
            {
            	if (_IsSkillAble == true)
            	{
            		_uiImgSlotItem.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
            	}
            	else
            	{
            		_uiImgSlotItem.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.3f));
            	}
            }
        }
	}

    public void SetCooltime(float ratio)
    {
        _uiProgressBarCoolTime.Value = ratio;

        // Fires only on the step into exactly 1.0: 0.8 then 1.0 triggers it, 1.0 then 1.0 does
        // not.
        if (ratio == 1.0f && _prevRatio != 1.0f)
        {
            PlayUseAbleEffect();
        }

        _prevRatio = ratio;
    }

    protected void PlayUseAbleEffect()
    {
    }

    public void SetHighLight(bool on)
    {
        if (on)
        {
            _particleEffect.gameObject.SetActive(true);
            _particleEffect.time = 0;
            _particleEffect.Play();
        }
        else
        {
            _particleEffect.Stop();
            _particleEffect.gameObject.SetActive(false);
        }
    }

    public void PlayEquipEffect()
    {
        // Stopping by name first restarts the effect instead of running two copies at once.
        StopCoroutine("EquipEffectProcess");
        StartCoroutine("EquipEffectProcess");
    }

    public IEnumerator EquipEffectProcess()
    {
        // The slot pops to 1.7x and springs back to normal size over 0.5 seconds.
        transform.localScale = Vector3.one * 1.7f;
        Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(transform, 0.5f, new Holoville.HOTween.TweenParms()
            .Prop("localScale", Vector3.one)
            .Ease(Holoville.HOTween.EaseType.EaseOutElastic)
            );

        _hotweenList.Add(tweener);

        yield return new WaitForSeconds(0.2f);

        _particleEffect.gameObject.SetActive(true);

        _particleEffect.time = 0;
        _particleEffect.Play();
        // Looping is turned off so isPlaying eventually becomes false and the wait below can end.
        _particleEffect.loop = false;

        while (_particleEffect.isPlaying)
            yield return 0;

        // Looping is restored for SetHighLight, which reuses this particle.
        _particleEffect.loop = true;
        _particleEffect.Stop();
        _particleEffect.gameObject.SetActive(false);
    }
}
