/*
 * Builds, runs and tears down a computer-controlled party hero. CreateActor loads a prefab chosen
 * by hero class, registers it with ObjectManager, sets it up with auto play off, and waits for the
 * shared combat assets to load. It then spawns and places the actor, attaches the party state bar
 * and runs the completion callbacks. The NavMeshAgent stays off for that whole sequence. Update
 * counts down a pet-skill delay once _initPetSkill is set. DestroyActor removes the data kept
 * under this hero's sequence from each manager before destroying the actor object.
 */
using UnityEngine;
using System;

public class FakePartyHero : CharacterBase
{
    public int _CharSeq { get; protected set; }
    public int _ReviveCount { get; protected set; }
    protected UICtnPartyStateBar _uiCtnPartyStateBar;

    /// <summary>
    /// Set only by the four-argument CreateActor overload. When it is null, the spawn callback also
    /// skips FieldPlayManager.SetFakePartyHero.
    /// </summary>
    System.Action<FakePartyHero> _spawnCompleteAction = null;

    /// <summary>
    /// Read inside the asset-load callback to look up the VIP code, so SetOtherInfo must run before
    /// the shared combat assets finish loading.
    /// </summary>
    int _vipLevel = 0;

    public bool _usablePetSkill;
    public bool _initPetSkill;
    protected float _fakePlayerUsePetDelay;
    /// <summary>
    /// Fallback of 60 seconds. CreateActor replaces it with the table value when the table has that
    /// code, and ResetPetUsable restores whatever value is stored here.
    /// </summary>
    protected float _DefalutUsePetDelay = 60f;

    public void SetOtherInfo(int vipLevel, int weaponeForgeLevel)
    {
        _vipLevel = vipLevel;
    }

    public override void CreateActor(Vector3 respawnPos, Quaternion rotation, System.Action completeAction)
    {
        // A second call on a hero that already has an actor does nothing and runs no callbacks.
        if (_ActorRoot != null)
        {
            return;
        }

        _usablePetSkill = false;

        // With the code present, the table value becomes both the default and the running
        // countdown. Without it, the countdown starts at 60.
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(800199104))
        {
            _DefalutUsePetDelay = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800199104, "value");
            _fakePlayerUsePetDelay = _DefalutUsePetDelay;
        }
        else
        {
            _fakePlayerUsePetDelay = _DefalutUsePetDelay;
        }


        // ui created
        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
        {
            case SceneType.PvpField:
            case SceneType.BossRaid:
                break;

            default:
                _uiCtnPartyStateBar = UICtnPartyStateBar.Create(_info);
                _uiCtnPartyStateBar.SetActiveAI(true);
                break;
        }
        

        GameObject tempGo = null;

        // Any class not listed returns here, so no actor exists and neither callback is ever
        // invoked.
        switch ((Constants.HeroClassCode)this._info._CharacterClassCode)
        {
            case Constants.HeroClassCode.Knight:
                tempGo = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250005, null, true) as GameObject;
                break;

            case Constants.HeroClassCode.Archer:
                tempGo = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250006, null, true) as GameObject;
                break;

            case Constants.HeroClassCode.Wizard:
                tempGo = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250007, null, true) as GameObject;
                break;

            case Constants.HeroClassCode.Hammerlin:
                tempGo = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250012, null, true) as GameObject;
                break;

            case Constants.HeroClassCode.Assassin:
                tempGo = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(250019, null, true) as GameObject;
                break;

            default:
                return;
        }

        if (tempGo != null)
        {
            tempGo.name = _info._Name.ToString();

            // The agent stays disabled while the actor is set up and placed. It is re-enabled only
            // at the end of the asset callback.
            NavMeshAgent nma = tempGo.GetComponent<NavMeshAgent>();
            if (nma != null)
                nma.enabled = false;

            this._ActorRoot = tempGo.GetComponent<Player>();

            // 일단 여기다가 펑숀 둬본다
            if (this._ActorRoot != null)
            {
                // Registered under _info._Sequence, but DestoryObject later removes it by
                // _ActorRoot._UniqueCode.
                SingletonGameObjectBase<ObjectManager>.Instance.AddObject(_info._Sequence, _ActorRoot, false);

                this._ActorRoot.PrepareAssets();
                this._ActorRoot.Setup(this);

                // 클라가 판단
                SingletonBase<GameInfo>.Instance.ToggleAutoPlay(_ActorRoot, false);

                // Runs later, once the shared combat assets are ready. Unity's overloaded null
                // check also treats a destroyed Player component as null, which skips spawning.
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadSharingCombatAssets(() =>
                {
                    if (_ActorRoot != null)
                    {
                        HeroActorPartsController hero = _ActorRoot._PartsController as HeroActorPartsController;
                        if (hero != null)
                        {
                            hero._Vipcode = SingletonGameObjectBase<VipBenefitInfo>.Instance.GetVipCode(_vipLevel);
                        }

                        _ActorRoot.Spawn();
                        // Vector3.zero means the caller gave no position, so the actor keeps its
                        // spawned transform.
                        if (respawnPos != Vector3.zero) {
                            _ActorRoot.SetTransform(respawnPos, rotation.eulerAngles);
                        }

                        // Overwrites the prefab name set earlier with the sequence number.
                        _ActorRoot.name = _info._Sequence.ToString();
                        _ActorRoot._uiCtnPartyStateBar = _uiCtnPartyStateBar;

                        // The per-hero spawn callback runs before completeAction. Through the
                        // overload completeAction is null, so only this one fires.
                        if (_spawnCompleteAction != null)
                        {
                            _spawnCompleteAction(this);
                            SingletonGameObjectBase<FieldPlayManager>.Instance.SetFakePartyHero(this);
                        }

                        if (completeAction != null)
                        {
                            completeAction();
                        }
                    }

                    // Re-enabled even when the actor is gone, because nma belongs to the loaded
                    // object rather than to _ActorRoot.
                    if (nma != null)
                    {
                        nma.enabled = true;
                    }
                });
            }
        }
    }

    public void CreateActor(int charSeq, Vector3 position, Vector3 look, System.Action<FakePartyHero> spawnCompleteAction)
    {
        _CharSeq = charSeq;
        _spawnCompleteAction = spawnCompleteAction;
        // The look direction becomes a rotation, and CreateActor later uses its Euler angles.
        CreateActor(position, Quaternion.LookRotation(look), null);
    }

    public void AddReviveCount()
    {
        _ReviveCount++;
    }

    public override void DestroyActor()
    {
        // Clearing the flag stops Update's pet countdown for this hero.
        this._initPetSkill = false;

        // 자동에 관한 data들을 날려준다.
        RemoveInven();
        RemoveRunes();
        RemovePets();
        RemoveCharacter();

        // Runs last, after the manager data for this sequence has been removed.
        DestoryObject();

    }

    #region DestroyObject
    public void RemoveInven()
    {
        SingletonBase<ItemManager>.Instance.RemoveInven(this._info._Sequence);
    }

    public void RemoveRunes()
    {
        SingletonBase<RuneManager>.Instance.RemoveOtherEquipRunes(this._info._Sequence);
    }

    public void RemovePets()
    {
        SingletonGameObjectBase<PetManager>.Instance.RemovePetList(this._info._Sequence);
    }

    public void RemoveCharacter()
    {
        SingletonGameObjectBase<CharacterManager>.Instance.RemoveCharacter(this._Info._Sequence);
    }

    public void DestoryObject()
    {
        if( _ActorRoot != null)
            SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject(this._ActorRoot._UniqueCode);
    }
    #endregion


    public override void Update()
    {
        // With a 60-second delay at 60 frames per second, each frame subtracts about 0.0167. After
        // 3600 frames the flag turns true, and counting stops until ResetPetUsable.
        if (_initPetSkill && !_usablePetSkill)
        {
            _fakePlayerUsePetDelay -= Time.deltaTime;

            if (_fakePlayerUsePetDelay <= 0f)
            {
                _usablePetSkill = true;
            }
        }
    }

    /// <summary>
    /// Both the flag and the countdown return to the default, so the full delay must pass again
    /// while _initPetSkill stays true.
    /// </summary>
    public void ResetPetUsable()
    {
        _usablePetSkill = false;
        _fakePlayerUsePetDelay = _DefalutUsePetDelay;
    }
}
