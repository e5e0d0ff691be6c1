/*
 * Tracks which players have crossed a zone-block trigger and restricts their navigation
 * afterwards. On a first entry, the trigger clears its near and far layers from the player's
 * walkable mask, marks itself on, records the player's unique code and notifies the owning zone.
 * If the local hero has not crossed when someone else does, a countdown starts. Update shows a
 * distant-party notice during the last five seconds. When the countdown expires, the lagging
 * player is teleported to a nav mesh point by the trigger from which the other player is
 * reachable.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ZoneBlockTrigger : ObjectTrigger
{
    #region BASE

	/// <summary>
	/// Zone notified on each new entry. Init sets it, and the notification is skipped while it is
	/// null.
	/// </summary>
	protected ZoneController _ownerZone;

    /// <summary>
    /// Cached target; together with the unique code below, it lets _targetPlayer find the player
    /// again through ObjectManager after the reference is lost.
    /// </summary>
    protected Player _realtargetPlayer;
    protected int _targetPlayerUniqueCode;

    /// <summary>
    /// True while a countdown toward moving _targetPlayer past the trigger is running.
    /// </summary>
    protected bool _isAlertTime = false;
    
    /// <summary>
    /// Layers removed from a player's walkable mask after the player crosses; None entries are
    /// skipped.
    /// </summary>
    public Constants.NavMeshLayers _OffLayerNear = Constants.NavMeshLayers.None;
    public Constants.NavMeshLayers _OffLayerFar = Constants.NavMeshLayers.None;
    /// <summary>
    /// Built once by Init from the two layer fields, so later changes to those fields are not
    /// picked up.
    /// </summary>
    protected Constants.NavMeshLayers[] _layers;
    
    /// <summary>
    /// 已经进入 Trigger 的玩家
    /// </summary>
    protected List<int> _enteredPlayers = new List<int>();
    /// <summary>
    /// Seconds left in the countdown; after construction only SetAlertTime and UpdateAlert change
    /// it.
    /// </summary>
    protected float _alertTime = 7f;

    /// <summary>
    /// Lookup order is the cached reference, then live objects by unique code, then dying objects.
    /// If both lookups miss, the code is cleared so later reads return null without searching.
    /// </summary>
    protected Player _targetPlayer
    {
        get
        {
            if (_realtargetPlayer != null)
                return _realtargetPlayer;

            if (_targetPlayerUniqueCode != 0)
            {
                _realtargetPlayer = ObjectManager.Instance.GetObject(_targetPlayerUniqueCode) as Player;
                if (_realtargetPlayer == null)
                    _realtargetPlayer = ObjectManager.Instance.GetDieObject(_targetPlayerUniqueCode) as Player;

                if (_realtargetPlayer != null)
                    return _realtargetPlayer;

                _targetPlayerUniqueCode = 0;
            }
            return null;
        }
        set
        {
            // Assigning null clears both the reference and the code.
            _targetPlayerUniqueCode = 0;
            _realtargetPlayer = value;
            if (value != null)
                _targetPlayerUniqueCode = value._UniqueCode;
        }
    }

    /// <summary>
    /// True once the number of recorded codes equals the manager's player count, for example 2
    /// entries with 2 players.
    /// </summary>
    public bool _IsUsed
    {
        get { return _enteredPlayers.Count == ObjectManager.Instance._PlayerCount; }
    }
    
    /// <summary>
    /// Repeated calls only replace the owner zone; the layer array is built on the first call
    /// alone.
    /// </summary>
    public void Init( ZoneController ownerZone )
	{
		_ownerZone = ownerZone;

        if (_layers == null)
        {
            _layers = new Constants.NavMeshLayers[] { _OffLayerNear, _OffLayerFar };
        }
    }
    
    public bool IsPassedPlayer(int uniqueCode)
    {
        if (_enteredPlayers.Contains(uniqueCode))
            return true;
        return false;
    }

    /// <summary>
    /// True as soon as any player has crossed, even if others have not.
    /// </summary>
    public bool IsWait()
    {
        return (_enteredPlayers.Count > 0);
    }

    /// <summary>
    /// Returns false for null or an already recorded player, so OnTriggerEnter runs the alert logic
    /// only on a first entry.
    /// </summary>
    public bool EnterTrigger(Player p)
    {
        if (p == null)
            return false;

        if (_enteredPlayers.Contains(p._UniqueCode))
        {
            return false;
        }
        // The player remembers this trigger as the last one it passed.
        p.SetLastZoneBlockTriggerHashCode(this);

        // In party play, only the hero's own mask changes here, and any player turns the trigger
        // on. Outside party play, every player's mask changes, but only the hero turns the trigger
        // on.
        if (StageManager.Instance._IsPartyPlay)
        {
            if (p.IsHero())
            {
                p._NavAgentController.walkableMask = SetWalkableMask(p);
            }

            TriggerOn();
        }
        else
        {
            p._NavAgentController.walkableMask = SetWalkableMask(p);

            if (p.IsHero())
            {
                TriggerOn();
            }
        }

        // Recorded after the mask change, so a repeat entry is rejected by the Contains check
        // above.
        _enteredPlayers.Add(p._UniqueCode);

        if (_ownerZone != null)
        {
            _ownerZone.CheckEnterPlayers(this);
        }
        return true;
    }

    protected override void OnTriggerEnter(Collider col)
    {
        // Resolves the body behind the collider before looking for a Player, as ZoneBlockOnTrigger
        // does.
        Player player = GameUtil.GetBodyObject(col).GetComponent<Player>();
        if (player == null)
            return;
        // Players still being created are ignored and not recorded, so their later entry still
        // counts.
        if (!player._IsCompleteCreate)
            return;

        if (!EnterTrigger(player))
            return;

        SetMoveAlert(player);
    }
    
    /// <summary>
    /// 트리거조건에 만족하지 못했을 때 처리
    /// </summary>
    /// <param name="player"></param>
    protected void SetMoveAlert(Player player)
    {
        if (true == _isAlertTime)
        {
            // 본인이 경고 시간에 들어온 경우에는 초기화
            if (_targetPlayer == player)
            {
                _isAlertTime = false;
                CloseNotice();
                return;
            }
        }

        if (CharacterManager.Instance._Hero == null)
            return;
        if (CharacterManager.Instance._Hero._ActorRoot == null)
            return;

        // In party play, a countdown starts for the local hero when another player's entry finds
        // the hero not yet recorded, unless the stage is already complete.
        if (StageManager.Instance._IsPartyPlay)
        {
            MapControllerBase currentMap = MapControllerBase.GetStageController();
            if (Constants.StageState.Complete == currentMap._StageState)
            {
		        _isAlertTime = false;
                return;
            }
            if (!_enteredPlayers.Contains(CharacterManager.Instance._Hero._ActorRoot._UniqueCode))
            {
		        _isAlertTime = true;
        		_targetPlayer = CharacterManager.Instance._Hero._ActorRoot;

                // A dead hero gets -1 seconds, so the next UpdateAlert finds the time at or below
                // zero and moves the hero at once.
                if( _targetPlayer._IsDie == true )
                {
                    SetAlertTime( -1 );
                }
            }
        }
        else
        {
            // Outside party play, only fake-party sessions use the countdown.
            if (FieldPlayManager.Instance._IsFakeParty)
            {
                // Same countdown as in party play, run for the hero of a fake-party session while
                // its stage is incomplete.
                if (!_enteredPlayers.Contains(CharacterManager.Instance._Hero._ActorRoot._UniqueCode)
                    && FieldPlayManager.Instance._currentStageController._StageState != Constants.StageState.Complete)
                {
                    _isAlertTime = true;
                    _targetPlayer = CharacterManager.Instance._Hero._ActorRoot;
                    if (_targetPlayer._IsDie == true)
                    {
                        SetAlertTime(-1);
                    }
                }
                else
                {
                    // Either the hero has crossed or the stage is complete, so no countdown runs.
                    // When the hero is the one entering, the fake-party companion is pulled past
                    // the trigger if it has not crossed yet.
                    _isAlertTime = false;
                    if (player.IsHero())
                    {
                        if (!_enteredPlayers.Contains(FieldPlayManager.Instance._FakePartyHero._ActorRoot._UniqueCode))
                        {
                            MovePositionPassOverTrigger(FieldPlayManager.Instance._FakePartyHero._ActorRoot);
                        }

                        Player fakePartyHero = FieldPlayManager.Instance._FakePartyHero._ActorRoot;
                        // A dead companion either has its revive computed or, if it is already
                        // waiting, has its wait time refreshed.
                        if (fakePartyHero._CurrentStateKey == Constants.ObjectState.AutoPlayerDie)
                        {
                            FakePartyHeroDieState dieState = fakePartyHero._StateMachine._CurrentState as FakePartyHeroDieState;
                            if (!dieState._ReviveWait)
                            {
                                dieState.ComputeRevive();
                            }
                            else
                            {
                                dieState.RefreshReviveWaitTime();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Overwrites the remaining seconds; a value at or below zero expires the countdown on the next
    /// Update.
    /// </summary>
    public void SetAlertTime( float t )
    {
        _alertTime = t;
    }

    /// <summary>
    /// 지나간 뒤에 각 Nav 의 walkableMask 셋팅
    /// </summary>
    protected int SetWalkableMask(Player player)
    {
        // Returns 0 when there is no player or agent.
        if (player == null || player._NavAgentController == null)
            return 0;

        // Starts from the current mask and clears each non-None layer through SetMarkedShift with
        // false, so other layers keep their state.
        int ret = player._NavAgentController.walkableMask;
        if (_layers != null)
        for (int i = 0; i < _layers.Length; ++i)
        {
            if (_layers[i] != Constants.NavMeshLayers.None)
                ret = GameUtil.SetMarkedShift(ret, (int)_layers[i], false);
        }
        return ret;
    }

    /// <summary>
    /// 지나간 뒤에 이동할 위치 셋팅
    /// </summary>
    public void MovePositionPassOverTrigger( Player latePlayer, Vector3? checkPos = null )
	{
	    // Stays at the origin when no other Player is found in the actor list.
	    Vector3 checkPosition = Vector3.zero;
	    Vector3 walkPosition = transform.position;

        if (checkPos != null)
        {
            checkPosition = checkPos.Value;
        }
        else
        {
            var actors = ObjectManager.Instance.GetActorsList();
            // The point to reach is the hero when another player is being moved; otherwise it is
            // the first other Player in the actor list.
            if (latePlayer._UniqueCode != CharacterManager.Instance._Hero._ActorRoot._UniqueCode)
            {
                checkPosition = CharacterManager.Instance._Hero._ActorRoot.transform.position;
            }
            else
            {
                for (int i = 0, max = actors.Count; i < max; ++i)
                {
                    if (actors[i] is Player && latePlayer._UniqueCode != actors[i]._UniqueCode)
                    {
                        checkPosition = actors[i].transform.position;
                        break;
                    }
                }
            }
        }
       
        bool isSample = false;
        Vector3 newPosition = walkPosition;
	    // The restricted mask is applied first and also used for the path checks, so the chosen
	    // point must reach checkPosition without the trigger's layers.
	    int walkableMask = SetWalkableMask(latePlayer);
        latePlayer._NavAgentController.walkableMask = walkableMask;
        
        // The first pass samples the trigger position, then 0.02 above, 0.02 below, 0.04 above and
        // 0.04 below, each within 0.01 over all areas, and takes the first hit with a path.
        for (int i = 0; i < 5; ++i)
        {
            float h = 0.02f;
            Vector3 v = Vector3.zero;
            switch (i)
            {
                case 1: v = Vector3.up * h; break;
                case 2: v = -Vector3.up * h; break;
                case 3: v = Vector3.up * h * 2f; break;
                case 4: v = -Vector3.up * h * 2f; break;
            }

            NavMeshHit navHit;
            if (NavMesh.SamplePosition(walkPosition + v, out navHit, h * 0.5f, -1))
            {
                NavMeshPath navPath = new NavMeshPath();
                if (NavMesh.CalculatePath(navHit.position, checkPosition, walkableMask, navPath))
                {
                    newPosition = navHit.position;
                    isSample = true;
                    break;
                }
            }
        }

        // The second pass tries 0.03 along each of the trigger's six axis directions, each sampled
        // within 0.02.
        if (!isSample)
        {
            float h = 0.03f;
            for (int i = 0; i < 6; ++i)
            {
                float h2 = h - 0.01f;
                Vector3 v = Vector3.zero;
                switch (i)
                {
                    case 0: v = transform.forward * h; break;
                    case 1: v = -transform.forward * h; break;
                    case 2: v = transform.right * h; break;
                    case 3: v = -transform.right * h; break;
                    case 4: v = transform.up * h; break;
                    case 5: v = -transform.up * h; break;
                }

                NavMeshHit navHit;
                if (NavMesh.SamplePosition(walkPosition + v, out navHit, h2, -1))
                {
                    NavMeshPath navPath = new NavMeshPath();
                    if (NavMesh.CalculatePath(navHit.position, checkPosition, walkableMask, navPath))
                    {
                        newPosition = navHit.position;
                        break;
                    }
                }
            }
        }

        // If neither pass found a point, newPosition is still the trigger position. The agent is
        // switched off while the transform moves and back on afterwards.
        latePlayer._NavAgentController.enabled = false;
        latePlayer.transform.position = newPosition;
        latePlayer._NavAgentController.enabled = true;
    }

    #endregion

    #region UPDATE

    protected void Update()
    {
        UpdateAlert();
    }

    protected void UpdateAlert()
    {
        // While a countdown runs, it is cancelled if the target is gone or the stage is complete.
        // When the time runs out, the target is moved; otherwise the hero sees the remaining time
        // during the last five seconds.
        if (_isAlertTime)
        {
            if (_targetPlayer == null)
            {
                _isAlertTime = false;
                CloseNotice();
                return;
            }

            _alertTime -= Time.deltaTime;
            MapControllerBase mapController = MapControllerBase.GetStageController();
            if (Constants.StageState.Complete == mapController._StageState)
            {
                _isAlertTime = false;
                CloseNotice();
            }
            else if (_alertTime <= 0f)
            {
                _isAlertTime = false;
                CloseNotice();
                // The target is moved only after the notice closes and the flag clears, so the
                // countdown ends at the same moment.
                MovePositionPassOverTrigger(_targetPlayer);

                // In party play, the map re-checks the previous zone with 1 while this zone is
                // incomplete and with 2 once it is complete, and a moved hero has its position
                // sent.
                if (GameInfo.Instance._FieldPlayType == FieldPlayType.Party)
		        {
                    if (!_ownerZone._IsZoneComplete)
                    {
                        mapController.CheckPreviousZone(1);
                    }
                    else
                    {
                        mapController.CheckPreviousZone(2);
                    }

                    if (_targetPlayer.IsHero())
                        NetProxy.ObjectProxy.Position(CharacterManager.Instance._Hero._ActorRoot);
                }
            }
            else if (_alertTime <= 5f && _targetPlayer.IsHero())
            {
                UINotice noticeUI = UINotice.Create();
		        // Shows the remaining time plus one, truncated; for example, 4.3 seconds shows 5
		        // and 0.2 shows 1.
		        noticeUI.ShowNotice(UINotice.NoticeMent.DistantParty, new string[] { ((int) (_alertTime + 1f)).ToString() });
            }
        }
    }

    protected void CloseNotice()
    {
        // Only hides a notice container that already exists; nothing is created here.
        if (UIControlManager.Instance.IsExistUIContainer(UINotice.GetDefaultName()))
        {
            UINotice noticeUI = UIControlManager.Instance.GetUIContainerBase(UINotice.GetDefaultName()) as UINotice;
            noticeUI.HideNotice();
        }
    }
    
    #endregion

    #region HANDEL

    /// <summary>
    /// 등장방해 트리거를 On 처리
    /// </summary>
    protected override void TriggerOn()
    {
        // Only sets the flag, without calling the base implementation.
        _IsTriggerOn = true;
    }
    #endregion
}
