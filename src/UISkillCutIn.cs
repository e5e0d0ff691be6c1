/*
 * Plays a skill cut-in banner. Create destroys any existing container of this name, builds a new
 * one and calls Setup. Setup sets the background sprite from the character code and chains three
 * tweens: slide x to 0, hold for curtime, then slide back by the sprite width. Closing destroys
 * the container by name.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;


public class UISkillCutIn : UIContainerBase
{
	#region Variables
	protected SimpleSprite _imgBg;
	#endregion //Variables

	#region Unity Functions


	#endregion //Unity Functions

	#region Functions

	/// <summary>
	/// 컨테이너 이름 반환
	/// </summary>
	static public string GetDefaultName()	{ return "UISkillCutIn"; }

	public static UISkillCutIn Create(int CharacterCode, float time, float curtime, float backtime)
	{
		if( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) )
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName());

		UISkillCutIn container = UIContainerBase.Create<UISkillCutIn>(
			GetDefaultName(),
			570000,
			false);

		container.Setup(CharacterCode, time, curtime, backtime);

		return container;
	}

	/// <summary>
	/// Input back is turned off for this container.
	/// </summary>
	protected override void SetActivatedInputBack()
	{
		this._IsActivatedInputBack = false;
	}


	protected override void _Awake()
	{
		Open();
	}

	protected override void SetChild()
	{
		base.SetChild();
		_imgBg = UIContainerRoot.FindChildComponent<SimpleSprite>(this.transform, "_imgBg");
	}


	public void Setup(int CharacterCode, float time, float curtime, float backtime)
	{

		ChangeSimpleSprite(_imgBg, CharacterCode, 487, 200, false);

		/*반대로*/
		Vector3 vecMovePos = _imgBg.transform.localPosition;
		// The return target is the start position moved left by the sprite width, so x 0 with
		// width 400 returns to x -400.
		vecMovePos.x -= _imgBg.width;
		
		// The second tween targets the same x of 0, so it only waits curtime before the exit tween
		// runs.
		HOTween.To(_imgBg.transform, time,
			new TweenParms()
			.Prop("localPosition", new PlugVector3X(0, false))
			.OnComplete(() =>
			{
				/*대기시간*/
				HOTween.To(_imgBg.transform, curtime,
					new TweenParms()
					.Prop("localPosition", new PlugVector3X(0, false))
					.OnComplete(() =>
					{
						/*없어짐*/
						if (backtime == 0)
						{
							//새로들어오는 속도와 같음
							backtime = time;
						}
						// A backtime of 0 reuses time, so the exit is as fast as the entry.
						HOTween.To(_imgBg.transform, backtime,
							"localPosition", vecMovePos);
					}));
			}));
	}






	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}


	#endregion //Functions

}
