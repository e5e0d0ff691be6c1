/*
 * Base panel for one character's state that finds the level text, portrait and HP and MP bars.
 * Setup fills them from a CharacterInfo and starts both bars full. Later updates come through
 * RefreshHealth, RefreshMana and RefreshLevel, and the last two are virtual so derived panels can
 * replace them.
 */
using UnityEngine;

public class UICtnCharacterStateBase : UIContainerBase
{
	protected int _characterSeq;

	///////////////////////////////////////////////////////////////////////////////////////////////
	// Field
	///////////////////////////////////////////////////////////////////////////////////////////////
	protected UIButton _uiBtnCharacterStateBg;
	protected UIProgressBar _uiProgressBarHp;
	protected UIProgressBar _uiProgressBarMp;
	protected SimpleSprite _uiSimpleSpriteCharacter;
	protected SpriteText _uiSpriteTextLevel;

	protected override void SetActivatedInputBack()
	{
		// Panels of this type do not react to the back key.
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		_uiBtnCharacterStateBg = UIContainerRoot.FindChildComponent<UIButton>(transform, "UIBtnCharacterStateBg");
		_uiProgressBarHp = UIContainerRoot.FindChildComponent<UIProgressBar>(_uiBtnCharacterStateBg.transform, "UIProgressBarHp");
		_uiProgressBarMp = UIContainerRoot.FindChildComponent<UIProgressBar>(_uiBtnCharacterStateBg.transform, "UIProgressBarMp");
		_uiSimpleSpriteCharacter = UIContainerRoot.FindChildComponent<SimpleSprite>(_uiBtnCharacterStateBg.transform, "UISimpleSpriteCharacter");
		_uiSpriteTextLevel = UIContainerRoot.FindChildComponent<SpriteText>(_uiBtnCharacterStateBg.transform, "UISpriteTextLevel");
	}

	protected virtual void Setup(CharacterInfo info)
	{
		_characterSeq = info._Sequence;
		// Both level types are passed, but in this class the Paragon case does nothing unless
		// RefreshLevel is overridden.
		RefreshLevel(info._Levels[(int)LevelType.Normal]._Value, LevelType.Normal);
		RefreshLevel(info._Levels[(int)LevelType.Paragon]._Value, LevelType.Paragon);

		_uiProgressBarHp.Value = 1.0f;
		_uiProgressBarMp.Value = 1.0f;

		SetCharacterImage(info._CharacterClassCode);
	}

	public void SetCharacterImage(int classCode)
	{
		// The class code is mapped to a sprite key through the table's prefab_key column.
		int key = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(classCode, "prefab_key");

		ChangeSimpleSprite(_uiSimpleSpriteCharacter, key, 82, 97);
	}

	public override void Refresh()
	{

	}

	public void RefreshHealth(float current, float max)
	{
		// The bar takes the ratio of current to max; e.g. 30 of 120 gives 0.25.
		_uiProgressBarHp.Value = current / max;
	}

	public virtual void RefreshMana(float current, float max)
	{
		_uiProgressBarMp.Value = current / max;
	}

	public virtual void RefreshLevel(int level, LevelType type)
	{
		switch (type)
		{
			case LevelType.Normal: _uiSpriteTextLevel.Text = level.ToString(); break;
			case LevelType.Paragon: break;
		}
	}
}
