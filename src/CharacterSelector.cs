/*
 * Keeps a link to the CharacterSelectNew controller and runs the flow for starting a character.
 * Most public methods pass straight to that controller, so SetController must be called before
 * them. StartCharacter builds two steps. The first sends the login-character request and, once it
 * succeeds, requests the quest list. The second moves to the tutorial or the village. Update
 * drives the StepController until it reports complete. A failed response resends the request until
 * the retry counter runs out.
 */
using System;
using UnityEngine;
using OBTARIX;

public class CharacterSelector : SingletonGameObjectBase<CharacterSelector>
{
	#region Variables

    private CharacterSelectNew _controller;
	private int _startCharacterSequence;
	private int _retryStartCount;

	private int _stepCount;
	private bool _isStartCharacter;
	private StepController _stepController;

    private Action _requestCompleteAction;

    private int _completeStep;
    private int _failStep;

    #endregion Variables

    #region Initializes
    protected override void _Start()
	{
		base._Start();

		_startCharacterSequence = 0;
		_retryStartCount = 5;
		_isStartCharacter = false;
		_stepController = null;
        _requestCompleteAction = null;
	}

	#endregion Initializes

	#region MonoBehaviour methods

	/// <summary>
	/// Only runs after StartCharacter; it drops the flag once the step controller reports complete,
	/// so later frames stop ticking it.
	/// </summary>
	void Update()
	{
		if( _isStartCharacter == true && _stepController != null )
		{
			if( _stepController._IsComplete == true )
			{
				_isStartCharacter = false;
			}
			else
			{
				_stepController.Update();
			}
		}
	}
	#endregion MonoBehaviour methods
	
	#region Public Methods

	public void SetController(CharacterSelectNew controller)
	{
		_controller = controller;
	}

	public void PreviewEquipSet(int classCode, int equipSetCode)
	{
		_controller.SetPreviewEquip(classCode, equipSetCode);
	}

	public void RotateCharacter(float rotateDelta)
	{
		_controller.RotateCharacter(rotateDelta);
	}

    public void SelectCharacter(int index)
    {
        _controller.Rotate(index);
    }

    public void SetCharacters( bool isSelectMode )
    {
        _controller.SetSelectMode(isSelectMode);
    }

    public void CharacterCreateComplete(int characterSequence)
    {
        // SelectPrepareAnimation runs first so an archer model is already scaled to zero before
        // CreateComplete starts the post-create step sequence.
        _controller.SelectPrepareAnimation(characterSequence);
        _controller.CreateComplete(characterSequence);
    }

	public void StartCharacter( int characterSequence )
	{
        // 시작하고자 하는 캐릭터 정보 요청은 여러개 패킷보내고 응답 받아야하므로
        // 스텝으로 구성해서 스텝 콜백으로 프로토콜보내게끔 구성
		_startCharacterSequence = characterSequence;
		_retryStartCount = 5;
		_stepController = new StepController();

		Step step = new Step();
		step.EnterAction = delegate
		{
			step._CompleteStep = step._CompleteStep + 1;

			// 요청이 끝난 후 호출되는 콜백
			_requestCompleteAction = delegate
			{
				SingletonGameObjectBase<QuestManager>.Instance.RequestQuestList( true, (isTakeListSuccess) =>
					{
						step._CurrentStep = step._CurrentStep + 1;
					} );
			};
			
			// _requestCompleteAction is assigned before the request goes out, so RequestComplete
			// has it to invoke when the response succeeds.
			RequestStartCharacter();
		};
		step.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step);
		
		Step step2 = new Step();
		step2.EnterAction = delegate
		{
			TryChangeScene();
		};
		step2.UpdateAction = delegate
		{
		};
		_stepController.AddStep(step2);

		_isStartCharacter = true;
		_stepController.StartStep();
	}

	#endregion Public Methods

	#region Private Methods

	protected void RequestItemAndCostumeInfo()
	{
	}

	/// <summary>
	/// StartCharacter resets the count to 5. Failures bring it to 4, 3, 2 and 1, and each of those
	/// resends the request. The fifth failure reaches 0 and reports a network failure.
	/// </summary>
	protected void RetryStartCharacter()
	{
		this._retryStartCount--;
		if( this._retryStartCount > 0 )
		{
			this.RequestStartCharacter();
		}
		else
		{
			ProtocolManager.Instance.NETWORK_FAILURE();
		}
	}

	protected void RequestStartCharacter()
	{
		// The counters are reset for each attempt and exactly one request is counted, so
		// RequestComplete acts on that single response.
		_stepCount = 0;
		_completeStep = 0;
		_failStep = 0;

		this._stepCount++;
        ProtocolManager.Instance.characterProtocol.RequestInformLoginCharacter(this._startCharacterSequence, RequestComplete);
	}

	protected void RequestComplete( bool isSuccess )
	{
		if( isSuccess == true )
		{
			_completeStep++;
		}
		else
		{
			_failStep++;
		}

		// Acts once responses received equal requests sent. Example: with 1 sent, a failure makes
		// 0 + 1 >= 1, so it retries.
		if( _stepCount <= _completeStep + _failStep )
		{
			if( _failStep > 0 )
			{
                RetryStartCharacter();
			}
			else if( _requestCompleteAction != null )
			{
				_requestCompleteAction.Invoke();
				// Cleared after use so the quest-list request and step advance happen only once
				// per start.
				_requestCompleteAction = null;
			}
		}
	}

	/// <summary>
	/// 마을로 이동... 혹은 튜토리얼
	/// </summary>
	protected void TryChangeScene()
	{
		if( SingletonGameObjectBase<QuestManager>.Instance.IsExistFirstTutorial() == true )
		{
			SingletonGameObjectBase<QuestManager>.Instance.StartTutorial();
			SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.TutorialField);
		}
		else
		{
			SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
		}
	}

	#endregion Private Methods
    
    /// <summary>
    /// Hides the loading indicator and removes the preview model matching the started character's
    /// sequence before the base release runs.
    /// </summary>
    public override void Release()
    {
		UILoadingIndicator.Hide();
		if( _controller != null )
		{
			_controller.DestroyCharacterModel(_startCharacterSequence);
		}

		base.Release();
    }
}
