/*
 * Holds a character's info record and declares actor creation and destruction hooks that
 * subclasses override. Combat power (Gs) is stored through SetGs, which then notifies the
 * achievement manager and refreshes the player state bar. RefreshGs recomputes the value for the
 * hero held by CharacterManager and calls SetGs only when the value changed.
 */
using UnityEngine;

public class CharacterBase
{
    #region Member Variable
	protected CharacterInfo _info;
	#endregion

	#region Get Property
	public CharacterInfo        _Info       { get { return _info; } }
	public Player               _ActorRoot  { get; protected set; }
	/// <summary>
	/// Not cached: each read asks the skill manager for the controller keyed by this character's
	/// sequence.
	/// </summary>
	public CharacterSkillController _SkillController { get { return SingletonBase<CharacterSkillManager>.Instance.GetSkillController(_info._Sequence); } }
	#endregion

	public virtual void CreateActor() { }
    public virtual void CreateActor(Vector3 respawnPos, Quaternion rotation, System.Action completeAction) { }
	public virtual void DestroyActor() { }

    public void SetInfo(CharacterInfo info)
    {
        _info = info;
    }

    public void SetGs(int gs)
    {
        _info._Gs._Value = gs;
        SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_HsRate, gs, true);
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIPlayerStateBar.GetDefaultName());
    }

    public void SetBuffCode(int buffCode)
    {
        _info._BuffCode = buffCode;
    }

	public void RefreshGs()
	{
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._StatusRenewal.Refresh();

		int newGs = 0;
		newGs = GameUtil.PlayerHS(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);

		// An unchanged value skips everything below, so no popup and no leaderboard report; after
		// SetGs the stored value equals newGs, so the popup appears unless newGs is 0.
		if ( SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value != newGs)
		{
            int oldGs = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value;
			CharacterManager.Instance._Hero.SetGs(newGs);
            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value != 0)
                UICtnCombatPowerValue.Show(oldGs, newGs, false);

			SingletonGameObjectBase<GameCenterManager>.Instance.ReportLeaderBoard(newGs);
		}
	}

    public virtual void Update()
    {
        // Each Update call advances the ticket timer held in the info record.
        _info.AddTicketTime();
    }
}
