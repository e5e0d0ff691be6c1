/*
 * Keeps one registry of characters keyed by sequence number, builds every kind of character
 * through a single factory path, and tracks which entry is the logged-in hero. Each type-specific
 * creator calls CreateCharacter, which constructs the object, fills it from CharacterInfo and
 * registers it through AddCharacter. The creator then sets extra info and starts building the
 * actor with a completion callback. The hero is found through _HeroSeq, so SetHeroSeq has to run
 * before _Hero or the static level and gear score helpers can resolve anything. Update passes
 * Unity's per-frame tick on to every registered character.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterManager : SingletonGameObjectBase<CharacterManager>
{
    #region 서버에서 내려받는 캐릭터 정보
    public int _HeroSeq { get; protected set; }
    public string _HeroSerial { get; protected set; }
    private Dictionary<int, CharacterBase> _characterList = new Dictionary<int, CharacterBase>();
    private Hero _hero;
    /// <summary>
    /// Resolves lazily: the first read after the hero's sequence is registered caches the object.
    /// AddCharacter refreshes that cache when the same sequence is added again, while
    /// RemoveCharacter leaves it as it is.
    /// </summary>
    public Hero _Hero { get { if (_hero == null && IsExistCharacter(_HeroSeq)) { _hero = GetCharacter(_HeroSeq) as Hero; } return _hero; } }
    /// <summary>
    /// This is the last recorded hero world position, and only RefreshPosition writes it, and only
    /// while the MyVillage scene is current.
    /// </summary>
    public Vector3 _heroPos;
    #endregion

    #region 일시적인 정보 공유
    /// <summary>
    /// These are plain shared values; nothing in this class reads or writes them.
    /// </summary>
    public int firstChargeState = 0;
    public int completeOperationState = 0;
    #endregion

    /// <summary>
    /// Indexes _Levels by the enum's integer value, so the array order must match LevelType. It
    /// requires the hero to be registered and resolvable through _Hero.
    /// </summary>
    public static int GetHeroLevel(LevelType levelType)
    {
        return Instance._Hero._Info._Levels[(int)levelType]._Value;
    }
    public static int GetHeroGearScore()
    {
        return Instance._Hero._Info._Gs._Value;
    }
    /// <summary>
    /// Picks the concrete subclass from heroType, fills it from info, and registers it under info's
    /// sequence. An existing entry with that sequence is replaced.
    /// </summary>
    public CharacterBase CreateCharacter(CharacterInfo info, CharacterType heroType)
    {
        CharacterBase newCharacter = null;
        switch (heroType)
        {
            case CharacterType.Hero:
                newCharacter = new Hero();
                break;
            case CharacterType.FakePartyHero:
                newCharacter = new FakePartyHero();
                break;
            case CharacterType.Puppet:
                newCharacter = new Puppet();
                break;
            case CharacterType.P2PPuppet:
                newCharacter = new P2PPuppet();
                break;
            case CharacterType.AsyncPvpHero:
                newCharacter = new AsyncPvpHero();
                break;
            default:
        		break;
        }
        newCharacter.SetInfo(info);
        AddCharacter(newCharacter);
        return newCharacter;
    }

    public void RefreshPosition()
    {
        // Outside MyVillage the stored position keeps its previous value.
        if (SceneManager.Instance._CurrentSceneType != SceneType.MyVillage) return;
        _heroPos = _Hero._ActorRoot.transform.position;
    }
    public Hero CreateHero(CharacterInfo info)
    {
        return CreateCharacter(info, CharacterType.Hero) as Hero;
    }
    public FakePartyHero CreateFakePartyHero(CharacterInfo info, int charSeq, Vector3 position, Vector3 look, 
        int vipLevel, int weaponeForgeLevel, System.Action<FakePartyHero> completeAction)
    {
        FakePartyHero newFakePartyHero = CreateCharacter(info, CharacterType.FakePartyHero) as FakePartyHero;
        weaponeForgeLevel = GameUtil.GetWeaponForgeLevel(info._Sequence);
        newFakePartyHero.SetOtherInfo(vipLevel, weaponeForgeLevel);
        newFakePartyHero.CreateActor(charSeq, position, look, completeAction);
        return newFakePartyHero;
    }
    public Puppet CreatePuppet(CharacterInfo info, bool isOnlyDummy, int userSeq, Vector3 position, Vector3 look, 
        int vipLevel, int weaponeForgeLevel, string guildName, int guildEmblemCode, System.Action<Puppet> completeAction)
    {
        Puppet puppet = CreateCharacter(info, CharacterType.Puppet) as Puppet;
        puppet.SetOtherInfo(vipLevel, weaponeForgeLevel);
        puppet.SetGuildInfo(guildName, guildEmblemCode);
        // CreateActor takes a parameterless callback here, so the lambda captures the new puppet
        // and hands it to completeAction, skipping the call when no action was given.
        puppet.CreateActor(isOnlyDummy, userSeq, position, look, () =>
        {
            if (completeAction != null) completeAction(puppet);
        });
        return puppet;
    }
    public P2PPuppet CreateP2PPuppet(CharacterInfo info, int userSeq, Vector3 position, Vector3 look, 
        int vipLevel, int weaponeForgeLevel, System.Action<P2PPuppet> completeAction)
    {
        P2PPuppet puppet = CreateCharacter(info, CharacterType.P2PPuppet) as P2PPuppet;
        puppet.SetOtherInfo(vipLevel, weaponeForgeLevel);
        puppet.CreateActor(userSeq, position, look, () =>
        {
            if (completeAction != null) completeAction(puppet);
        });
        return puppet;
    }
    public AsyncPvpHero CreateAsyncPvpHero(CharacterInfo info, int userSeq, Vector3 position, Vector3 look, 
        int vipLevel, int weaponeForgeLevel, System.Action<AsyncPvpHero> completeAction)
    {
        AsyncPvpHero asyncPvpHero = CreateCharacter(info, CharacterType.AsyncPvpHero) as AsyncPvpHero;
        asyncPvpHero.SetOtherInfo(vipLevel, weaponeForgeLevel);
        // The callback's own argument is ignored; the captured asyncPvpHero is what gets passed to
        // completeAction.
        asyncPvpHero.CreateActor(userSeq, position, look, (AsyncPvpHero a) =>
        {
            if (completeAction != null) completeAction(asyncPvpHero);
        });
        return asyncPvpHero;
    }

    public bool IsExistCharacter(int charSeq)
    {
        if (_characterList.ContainsKey(charSeq) == false) return false;
        return true;
    }
    public CharacterBase GetCharacter(int charSeq)
    {
        if (IsExistCharacter(charSeq) == false) return null;
        return _characterList[charSeq];
    }
    /// <summary>
    /// Does a linear scan that returns the first character whose info name matches exactly. With
    /// duplicate names, which one is found depends on the dictionary's enumeration order.
    /// </summary>
    public CharacterBase GetCharacter(string name)
    {
        Dictionary<int, CharacterBase>.Enumerator enumerator = _characterList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            CharacterBase cb = enumerator.Current.Value;
            if (cb._Info._Name == name)
                return cb;
        }
        return null;
    }
    public int GetCharacterCount()
    {
        return _characterList.Count;
    }
    /// <summary>
    /// Walks the dictionary's enumeration order up to index, so the position is not tied to
    /// sequence values and the cost grows with index. A negative or out-of-range index returns
    /// null; for example, index 3 with 2 characters falls through the loop.
    /// </summary>
    public CharacterBase GetCharacterByIndex(int index)
    {
        int i = 0;
        Dictionary<int, CharacterBase>.Enumerator enumerator = _characterList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (i == index)
                return enumerator.Current.Value;
            i++;
        }
        return null;
    }
    /// <summary>
    /// Matches on each character's own _Info._Sequence instead of the dictionary key. For entries
    /// added through AddCharacter the two agree, because that is the key used.
    /// </summary>
    public CharacterBase FindCharacter(int seq)
    {
        Dictionary<int, CharacterBase>.Enumerator enumerator = _characterList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            CharacterBase cb = enumerator.Current.Value;             
            if (cb._Info._Sequence == seq)
                return cb;
        }
        return null;
    }
    public void AddCharacter(CharacterBase character)
    {
        // An existing sequence is overwritten in place, because Dictionary.Add would throw on a
        // duplicate key.
        if (IsExistCharacter(character._Info._Sequence))
        {
            _characterList[character._Info._Sequence] = character;
            // Re-caches the hero so _Hero returns the newly added object rather than the one it
            // replaced.
            if(character._Info._Sequence == _HeroSeq)
                _hero = GetCharacter(_HeroSeq) as Hero; // 나의 로그인 주인공은 무조건 여기로 진입
        }
        else
        {
            _characterList.Add(character._Info._Sequence, character);
        }
    }
    public void RemoveCharacter(int charSeq)
    {
        // Removing a sequence that is not registered does nothing.
        if (IsExistCharacter(charSeq) == false) return;

        _characterList.Remove(charSeq);
    }
    void Update()
    {
        // Unity calls this each frame. No character may be added to or removed from the registry
        // during its own Update, because changing a Dictionary while enumerating it makes MoveNext
        // throw.
        Dictionary<int, CharacterBase>.Enumerator enumerator = _characterList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            enumerator.Current.Value.Update();
        };
    }
    public void SetHeroSeq(int charSeq)
    {
        _HeroSeq = charSeq;
    }
    public void SetHeroSerial(string charSerial)
    {
        _HeroSerial = charSerial;
    }
    /// <summary>
    /// Gathers every non-hero sequence first, then calls DestroyActor on each one. The entries
    /// themselves stay in the registry; only their actors are torn down.
    /// </summary>
    public void DestroyOtherCharacters()
    {
        List<int> removeCharacter = new List<int>();
        Dictionary<int, CharacterBase>.Enumerator enumerator = _characterList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value._Info._Sequence != _HeroSeq)
                removeCharacter.Add(enumerator.Current.Value._Info._Sequence);
        }
        for (int i = 0; i < removeCharacter.Count; ++i)
        {
            _characterList[removeCharacter[i]].DestroyActor();
        }
    }
    /// <summary>
    /// An unregistered sequence is silently ignored.
    /// </summary>
    public void CreateActor(int charSeq)
    {
        CharacterBase characterBase = GetCharacter(charSeq);
        if (characterBase == null) return;

        characterBase.CreateActor();
    }
    // 주인공 생성(마을 )
    public void CreateHeroActor(Vector3 position)
    {
        // Builds the hero's actor at position, rotated -45 degrees around the world up axis, with
        // no completion callback.
        if(_hero != null)
            _Hero.CreateActor(position, Quaternion.AngleAxis(-45, Vector3.up), null);
    }
    public bool IsCompleteHeroActorCreate()
    {
        // Returns false until both the hero and its actor root exist, then reports the actor
        // root's creation flag. This lets callers poll it after CreateHeroActor.
        if (_Hero != null && _Hero._ActorRoot != null)
        {
            return _Hero._ActorRoot._IsCompleteCreate;
        }
        return false;
    }
}
