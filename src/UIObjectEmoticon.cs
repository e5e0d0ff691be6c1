/*
 * Shows a quest emoticon sprite and its particle effects above a world object, with one container
 * per object named from its unique code. Several quests can share the object: each AddEmoticon
 * records a quest sequence and type in a list, and the first entry in that list decides which
 * animation and particle play. RemoveEmoticon drops an entry and falls back to the next one,
 * closing the container when none remain. LateUpdate follows the object on screen and hides the
 * sprite while the back-step UI is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIObjectEmoticon : UIContainerBase
{
	/// <summary>
	/// One pending emoticon, keyed by quest sequence; the list holds at most one entry per
	/// sequence.
	/// </summary>
	protected struct EmoticonInfo
	{
		public int _QuestSeq;
		public EmoticonType _EmoticonType;

		public EmoticonInfo(int questSeq, EmoticonType emoticonType)
		{
			this._QuestSeq = questSeq;
			this._EmoticonType = emoticonType;
		}
	}

	protected PackedSprite _imgEmoticon;

	protected ObjectBase _obj;
	protected Vector3 _offSet;

	protected List<EmoticonInfo> _emoticonList = new List<EmoticonInfo>();

	private UIParticleController _particleGlow;
	private UIParticleController _particle_question;
	private UIParticleController _particle_exclamation;

	/// <summary>
	/// Last requested on/off state of each effect, kept so UpdateVisible can re-apply them after
	/// the sprite is toggled.
	/// </summary>
	protected bool _isGlowPlay;
	protected bool _isQuestionPlay;
	protected bool _isExclamationPlay;
	
	public UIObjectEmoticon() {}

	public static string GetDefaultName()
	{
		return "UIObjectEmoticon";
	}

	public static string GetName(string seqName1)
	{
		return GetDefaultName() + "_" +  seqName1;
	}

	public static UIObjectEmoticon Create(ObjectBase obj, int questSeq, EmoticonType emoticonType)
	{
		UIObjectEmoticon ui = Create<UIObjectEmoticon>(GetName(obj._UniqueCode.ToString()), 351145, false);
		ui.Setup(obj, questSeq, emoticonType);
		
		return ui;
	}

	protected override void SetActivatedInputBack()
	{		
		_IsActivatedInputBack = false;				
	}	
	
	protected override void SetChild()
	{		
		_imgEmoticon = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgEmoticon");
	}

	protected void Setup(ObjectBase obj, int questSeq, EmoticonType emoticonType)
	{
		Open();
		
		_obj = obj;
		// The offset lifts the anchor by the object's height, so the emoticon sits above the
		// object rather than at its pivot.
		_offSet = new Vector3(0.0f, obj._Height, 0f);

		DisplayGlowEffect(true);

		AddEmoticon(questSeq, emoticonType);
		
		UpdatePosition();
	}	

	public void AddEmoticon(int questSeq, EmoticonType emoticonType)
	{
		// Duplicate sequences are ignored, so re-adding a quest neither changes the list nor
		// restarts the animation.
		if (IsExistQuestSeq(questSeq))
			return;

		EmoticonInfo emoticonInfo = new EmoticonInfo(questSeq, emoticonType);

		_emoticonList.Add(emoticonInfo);
		
		// Always refreshes from index 0, not from the entry just added, so a later quest does not
		// replace the one already shown.
		_imgEmoticon.PlayAnim((int)_emoticonList[0]._EmoticonType - 1);	// ! , ? 

		SetParticle(_emoticonList[0]._EmoticonType);
	}

	private void SetParticle(EmoticonType emoticonType)
	{
		// Types other than these two leave both effects as they were.
		switch(emoticonType)
		{
		case EmoticonType.ExclamationMark:
			DisplayExclamationEffect(true);
			DisplayQuestionEffect(false);
			break;

		case EmoticonType.QuestionMark:
			DisplayExclamationEffect(false);
			DisplayQuestionEffect(true);
			break;
		}
	}

	protected bool IsExistQuestSeq(int questSeq)
	{
		for(int i = 0; i < _emoticonList.Count; ++i)
		{
			if (questSeq == _emoticonList[i]._QuestSeq)
				return true;
		}

		return false;
	}

	public void RemoveEmoticon(int questSeq)
	{
		for (int i = 0; i < _emoticonList.Count; ++i)
		{
			if(_emoticonList[i]._QuestSeq == questSeq)
			{
				// Only the first matching entry is removed before the loop stops; an unknown
				// sequence changes nothing.
				_emoticonList.RemoveAt(i);
				if (_emoticonList.Count > 0)
				{
					_imgEmoticon.PlayAnim((int)_emoticonList[0]._EmoticonType - 1);
					SetParticle(_emoticonList[0]._EmoticonType);
				}
				else	
					Close();

				break;
			}
		}
	}

	protected void LateUpdate()
	{
		UpdatePosition();
		UpdateVisible();
	}

	protected void UpdatePosition()
	{
		// Once the object is null the container closes itself; LateUpdate keeps calling this, so
		// nothing past this check may touch _obj.
		if (_obj == null)
		{
			Close();
			return;
		}
		
		Vector3 screenPos = UIControlManager.PositionToUICoordinate(_obj.transform.position + _offSet, _UIConainerInfo._UILayer);
		
		transform.position = screenPos;
	}

	private void UpdateVisible()
	{
		bool isShowUI = SingletonGameObjectBase<UIControlManager>.Instance.IsShowBackStepUI();
		
		// Runs only when the sprite's state disagrees with the back-step rule. The effects are
		// created as children of the sprite, so they are re-applied from the stored flags, which
		// reactivates and restarts any that were on.
		if(isShowUI == _imgEmoticon.gameObject.activeInHierarchy)
		{
			_imgEmoticon.gameObject.SetActive(!isShowUI);
			
			DisplayExclamationEffect(_isExclamationPlay);				
			
			DisplayGlowEffect(_isGlowPlay);			
			
			DisplayQuestionEffect(_isQuestionPlay);
		}
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	protected void DisplayExclamationEffect(bool isShow)
	{
		_isExclamationPlay = isShow;
		
		// A shown effect is created on first use and restarted with Play on every call; hiding
		// only deactivates it and never destroys it.
		if(isShow == true)
		{
			if(_particle_exclamation == null)
			{
				CreateExclamationEffect();
			}
			
			_particle_exclamation.gameObject.SetActive(true);
			_particle_exclamation.Play();
		}
		else
		{
			if(_particle_exclamation != null) _particle_exclamation.gameObject.SetActive(false);
		}
	}
	
	protected void CreateExclamationEffect()
	{
		if(_particle_exclamation == null)
		{
			// Created under the emoticon sprite and registered in _UnloadPathKeyParticle under the
			// same key passed to CreateChild; the null guard makes repeat calls a no-op.
			_particle_exclamation = UIContainerRoot.CreateChild<UIParticleController>(_imgEmoticon.transform, 567727, "UIObjectEmoticonExclamaiton", new Vector3(-4.5f, 0f, -2f));					
			_UnloadPathKeyParticle.Add(_particle_exclamation, 567727);
			
			_particle_exclamation.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);			
			_particle_exclamation.transform.localEulerAngles = new Vector3(-90.0f, 0.0f, 0.0f);			
		}
	}
	
	protected void DisplayGlowEffect(bool isShow)
	{
		_isGlowPlay = isShow;													
		
		if(isShow == true)
		{
			if(_particleGlow == null)
			{							
				CreateGlowEffect();
			}
			
			_particleGlow.gameObject.SetActive(true);
			_particleGlow.Play();		
		}
		else
		{
			if(_particleGlow != null) _particleGlow.gameObject.SetActive(false);
		}
	}
	
	protected void CreateGlowEffect()
	{
		if(_particleGlow == null)
		{
			_particleGlow = UIContainerRoot.CreateChild<UIParticleController>(_imgEmoticon.transform, 567728, "UIObjectEmoticonGlow", new Vector3(-4.5f, 0f, -2f));					
			_UnloadPathKeyParticle.Add(_particleGlow, 567728);
			
			_particleGlow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);			
			_particleGlow.transform.localEulerAngles = new Vector3(-90.0f, 0.0f, 0.0f);			
		}
	}
	
	protected void DisplayQuestionEffect(bool isShow)
	{
		_isQuestionPlay = isShow;
		
		if(isShow == true)
		{
			if(_particle_question == null)
			{
				CreateQuestionEffect();
			}
			
			_particle_question.gameObject.SetActive(true);
			_particle_question.Play();
		}
		else
		{									
			if(_particle_question != null) _particle_question.gameObject.SetActive(false);
		}
	}
	
	protected void CreateQuestionEffect()
	{
		if(_particle_question == null)
		{
			_particle_question = UIContainerRoot.CreateChild<UIParticleController>(_imgEmoticon.transform, 567729, "UIObjectEmoticonQuestion", new Vector3(0.0f, 0f, -2f));					
			_UnloadPathKeyParticle.Add(_particle_question, 567729);
			
			_particle_question.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);			
			_particle_question.transform.localEulerAngles = new Vector3(-90.0f, 0.0f, 0.0f);			
		}
	}
}
