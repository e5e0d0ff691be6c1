/*
 * Exchanges each peer's player info within a P2P group and loads the assets those peers need. The
 * constructor snapshots the local hero's character info, user sequence, VIP level, equipped skills
 * and pets, plus a random seed. Open resets the remote list and sends the local info to the group
 * as a request through the supplied callback. RecvInfo stores each new remote's info and answers a
 * request with a response sent straight to that remote. RecvLeave marks a peer as left without
 * removing it. LoadAssets prepares skill and pet assets for every stored peer and reports back
 * once two asynchronous loads finish.
 */
using UnityEngine;
using System.Collections.Generic;
using Nettention.Proud;
using OBTARIX;

public class P2PInfoTransfer
{
    /// <summary>
    /// Number of asynchronous loads LoadAssets starts; its callback fires only after this many
    /// completion calls.
    /// </summary>
    private const int closeAsyncLoadCount = 2;

    private HostID _localHostId;
    private int _maxCount;
    private List<P2PUserInfo> _remoteInfos;
    public List<P2PUserInfo> _RemoteInfos { get { return _remoteInfos; } }

    private P2PUserInfo _myInfo;
    public P2PUserInfo _MyInfo { get { return _myInfo; } }

    private System.Action<HostID, P2PUserInfo, bool> _sendInfoCallback;

    public P2PInfoTransfer(HostID localHostId)
    {
        _localHostId = localHostId;

        SetMyInfo();
    }

    private int FindInfoIndex(HostID hostID)
    {
        for (int i=0; i<_remoteInfos.Count; ++i)
        {
            if (_remoteInfos[i]._HostID == hostID)
                return i;
        }
        return -1;
    }

    private void SetMyInfo()
    {
        int heroSequence = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
        // Random.Range with int arguments excludes the maximum, so the seed falls between 1 and
        // 9999.
        _myInfo = new P2PUserInfo
        (
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info,
            SingletonBase<GameInfo>.Instance._userInfo._Sequence,
			SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel,
            SingletonBase<CharacterSkillManager>.Instance.GetEquipSkillCodeList(heroSequence),
            SingletonGameObjectBase<PetManager>.Instance.GetEquipedPetCodes(),
            Random.Range(1, 10000)
        );
    }

    public void Open(int maxCount, HostID p2pGroupID, System.Action<HostID, P2PUserInfo, bool> sendInfoCallback)
    {
        if (sendInfoCallback == null)
        {
            Debug.LogError("must sendInfoCallback");
            return;
        }
        _remoteInfos = new List<P2PUserInfo>();
        _maxCount = maxCount;
        _sendInfoCallback = sendInfoCallback;
        // Passing response false marks this as an opening request, so each peer that receives it
        // replies with its own info.
        _sendInfoCallback(p2pGroupID, _myInfo, false);
    }

    public void LoadAssets(System.Action<List<P2PUserInfo>> callback)
    {
        foreach (var eachInfo in _remoteInfos)
        {
            var skillCodes = eachInfo._SkillCodes;
            for (int i = 0; i < skillCodes.Count; ++i)
            {
                // Codes of zero or less are skipped, but the loop index still counts them. Skill
                // codes {0, 12, 34} therefore give CharacterSkill(1, 12, 1, 1) and
                // CharacterSkill(2, 34, 1, 2).
                if (skillCodes[i] <= 0)
                    continue;
                
                Skill skill = P2PPuppetSkillMaker.MakeSkillByScript(skillCodes[i]);
                skill.SetEffectLevel(skillCodes[i]);
                skill.PrepareAssets();
                CharacterSkill charSkill = new CharacterSkill(i, skillCodes[i], 1, i);
                // Registered under the remote peer's character sequence rather than the local
                // hero's.
                SingletonBase<CharacterSkillManager>.Instance.AddSkill(eachInfo._CharInfo._Sequence, charSkill);
            }

            var petCodes = eachInfo._PetCodes;
            for (int i = 0; i < petCodes.Count; ++i)
            {
                if (petCodes[i] <= 0)
                    continue;
                SingletonGameObjectBase<Assets>.Instance.PreparePlayerPetAssets(petCodes[i]);
            }
        }

        // The counter is captured by one closure that both loads share, so whichever load finishes
        // second triggers the callback. The first call sets it to 1 and returns; the second sets
        // it to 2 and calls back.
        int asyncLoadComplete = 0;
        System.Action checkCallback = () =>
        {
            // data를 모두 다운로드받으면 호출됨
            ++asyncLoadComplete;

            if (asyncLoadComplete != closeAsyncLoadCount)
                return;

            if (callback != null)
                callback(_remoteInfos);
        };

        SingletonGameObjectBase<Assets>.Instance.LoadSharingCombatAssets(checkCallback);
        SingletonGameObjectBase<Assets>.Instance.LoadPlayerPetAssets(checkCallback);
    }

    public bool RecvInfo(HostID remote, P2PUserInfo info, bool response)
    {
        if (remote == _localHostId)
            return false;

        // The check runs before adding, so with _maxCount 4 a list of 4 still accepts a fifth
        // entry, and only a list of 5 rejects the next one.
        if (_maxCount < _remoteInfos.Count)
        {
            Debug.LogError("_maxCount < _remoteInfos.Count");
            return false;
        }

        int findIndex = FindInfoIndex(remote);
        // A host already in the list is ignored, so a repeated copy of its info changes nothing
        // and returns false.
        if (0 <= findIndex)
            return false;
        
        info.SetHostID(remote);
        _remoteInfos.Add(info);

        // Only requests are answered, and the answer carries response true so the receiver does
        // not answer again; this keeps the exchange to one message each way per pair.
        if (!response)
        {
            if (_sendInfoCallback != null)
                _sendInfoCallback(remote, _myInfo, true);
        }
        return true;
    }

    public P2PUserInfo RecvLeave(HostID remote)
    {
        var findIndex = FindInfoIndex(remote);
        if (findIndex < 0)
        {
            Debug.LogError("not contains hostID : " + remote);
            return null;
        }
        // The entry stays in the list with its leave flag set, so FindInfoIndex still finds it and
        // later info from the same host returns false.
        _remoteInfos[findIndex].Leave();
        return _remoteInfos[findIndex];
    }
}
