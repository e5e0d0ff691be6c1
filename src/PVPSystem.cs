/*
 * Keeps the client's PvP state in one singleton manager and exposes it through static shortcut
 * properties on the outer class. The parser classes turn string-keyed server response dictionaries
 * into the info objects. They write into the instance passed in and return that same instance, so
 * a caller can hand them the manager's objects and update them in place. EnteringState checks the
 * local clock against the entry and settlement windows it holds. The friend PvP receiver sends a
 * friendly-PvP inform request first; only in that request's callback does it record the target,
 * open the wait room and, for the inviter, send the PvP request with the stored server address.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PVPSystem
{
    public static string enterPvpTimeStamp;

    /// <summary>
    /// Every static accessor below goes through PVPManager.Instance, so they all read and write the
    /// one manager object. The list setters replace the manager's list reference with the one
    /// given.
    /// </summary>
    public static PVPSystem.PVPManager Manager
    {
        get { return PVPSystem.PVPManager.Instance; }
    }

    public static PVPSystem.Info.Self Self
    {
        get { return Manager.Self; }
    }

    public static PVPSystem.Info.EnteringState EnteringState
    {
        get { return Manager.EnteringState; }
    }

    public static List<PVPSystem.Info.Ranker> RankerList
    {
        get { return Manager.RankerList; }
        set { Manager.RankerList = value; }
    }

    public static List<PVPSystem.Info.Ranker> FriendList
    {
        get { return Manager.FriendList; }
        set { Manager.FriendList = value; }
    }

    public static List<PVPSystem.Info.SpecialRanker> SpecialRankerList
    {
        get { return Manager.SpecialRankerList; }
        set { Manager.SpecialRankerList = value; }
    }

    public static PVPSystem.Info.Season Season
    {
        get { return Manager.Season; }
    }

    public static PVPSystem.Info.Server Server
    {
        get { return Manager.Server; }
    }

    /// <summary>
    /// Returns the receiver object that the manager's EventReceiver creates in its field
    /// initializer.
    /// </summary>
    public static PVPSystem.EventReceiver.FriendPVPReceiver FriendPVPReceiver
    {
        get { return Manager.EventReceiver._friendPvpReceiver; }
    }

    public class Info
    {
        /// <summary>
        /// _gradeRewardDic stays null until assigned, and it has the same shape that
        /// RankerParser.RewardDicParse returns: grade mapped to a flag.
        /// </summary>
        public class Self
        {
            public int _elo = 0;
            public int _rank = 0;
            public int _win = 0;
            public int _lose = 0;
            public int _totalPlayCount = 0;
            public int _winnings = 0;
            public int _matchingPoint = 0;
            public Dictionary<int, bool> _gradeRewardDic = null;
        }

        /// <summary>
        /// Until EnteringStateParser.Parse sets them, the DateTime fields hold DateTime.MinValue.
        /// With both ends of a window at MinValue, now &gt;= start is true but now &lt;= end is
        /// false, so that window check returns false.
        /// </summary>
        public class EnteringState
        {
            public int _maxEnterCount = 0;
            public int _remainEnterCount = 0;
            public DateTime _settlementStartTime;
            public DateTime _settlementEndTime;
            public DateTime _availableStartTime;
            public DateTime _availableEndTime;

            /// <summary>
            /// Formats only the hour and minute with zero padding and drops the date. For example,
            /// 9:05 gives "09:05".
            /// </summary>
            public string _settlementStartTimeStr
            {
                get { return string.Format("{0:D2}:{1:D2}", _settlementStartTime.Hour, _settlementStartTime.Minute); }
            }
            public string _settlementEndTimeStr
            {
                get { return string.Format("{0:D2}:{1:D2}", _settlementEndTime.Hour, _settlementEndTime.Minute); }
            }
            public string _availableStartTimeStr
            {
                get { return string.Format("{0:D2}:{1:D2}", _availableStartTime.Hour, _availableStartTime.Minute); }
            }
            public string _availableEndTimeStr
            {
                get { return string.Format("{0:D2}:{1:D2}", _availableEndTime.Hour, _availableEndTime.Minute); }
            }

            /// <summary>
            /// Both bounds are inclusive. Times are compared with DateTime.Now, the local clock,
            /// against the values Parse produced through GameUtil.ServerTimeStamp2LocalDateTime.
            /// </summary>
            public bool IsSettlementTime()
            {
                var now = DateTime.Now;
                return now >= _settlementStartTime && now <= _settlementEndTime;
            }

            public bool IsAvailableTime()
            {
                var now = DateTime.Now;
                return (now >= _availableStartTime && now <= _availableEndTime);
            }

            /// <summary>
            /// Settlement wins over availability. A moment inside both windows counts as not
            /// playable.
            /// </summary>
            public bool IsPlayableTime()
            {
                return (!IsSettlementTime() && IsAvailableTime());
            }
        }

        /// <summary>
        /// The same type serves both the ranking list and the friend list in the manager.
        /// </summary>
        public class Ranker
        {
            public int _userSeq = 0;
            public int _charSeq = 0;
            public int _charCode = 0;
            public string _name = null;
            public int _levelCode = 0;
            public int _paragonLevelCode = 0;
            public int _vipCode = 0;
            public int _score = 0;
            public int _rank = 0;

            /// <summary>
            /// Overwrites every field, so one instance can be refilled from a new response without
            /// keeping old values.
            /// </summary>
            public void Initialize(int userSeq, int charSeq, int charCode, string name, int levelCode, int paragonLevelCode, int vipCode, int score, int rank)
            {
                _userSeq = userSeq;
                _charSeq = charSeq;
                _charCode = charCode;
                _name = name;
                _levelCode = levelCode;
                _paragonLevelCode = paragonLevelCode;
                _vipCode = vipCode;
                _score = score;
                _rank = rank;
            }
        }

        /// <summary>
        /// _rankingRewardCode stays 0 when SpecialRankType2RewardCode does not recognise the type
        /// string.
        /// </summary>
        public class SpecialRanker : PVPSystem.Info.Ranker
        {
            public int _rankingRewardCode = 0;
        }

        public class Season
        {
            public int _totalUserCount = 0;
            public int _remainDay = 0;
        }

        /// <summary>
        /// Until something assigns them, _ip is empty and _port is 0. OnPVPInvite reads both when
        /// its callback runs, not when the invite starts.
        /// </summary>
        public class Server
        {
            public ushort _port = 0;
            public string _ip = string.Empty;
        }
    }

    public class EventReceiver
    {
        public PVPSystem.EventReceiver.FriendPVPReceiver _friendPvpReceiver = new PVPSystem.EventReceiver.FriendPVPReceiver();
        public class FriendPVPReceiver
        {
            /// <summary>
            /// Inviter side. When the inform request answers, the callback does nothing if there is
            /// no hero. Otherwise it stores the target sequence for matching, opens a Target-type
            /// wait room showing the target's name, and then sends the PvP request over the channel
            /// client.
            /// </summary>
            public void OnPVPInvite(string targetName, int targetSeq)
            {
                ProtocolManager.Instance.modeProtocol.RequestInformFriendlyPVP((bool isSuccessFriendlyPVP) =>
                    {
                        // This check guards the _Hero._Info dereference below. Without it, a
                        // callback that arrives after the hero is gone would throw.
                        if (CharacterManager.Instance._Hero == null)
                        {
                            return;
                        }

                        var _charInfo = CharacterManager.Instance._Hero._Info;
                        PVPNetManager.Instance.matchingTargetSeq = targetSeq;
                        var uiModePvpWaitRoom = UIModePvpWaitRoom.Create(PVPNetManager.PlayType.Target);
                        uiModePvpWaitRoom.SetWaitTarget(targetName);
                        // Arguments are positional, so their order must match RequestPVP. Levels
                        // index 0 and 1 are sent as two separate level values, followed by the
                        // class code, the _Gs value, the character sequence, the PvP server
                        // address and the account sequence.
                        ChannelNetClient.Instance.RequestPVP(targetName,
                            _charInfo._Name,
                            _charInfo._Levels[0]._Value,
                            _charInfo._Levels[1]._Value,
                            _charInfo._CharacterClassCode,
                            _charInfo._Gs._Value,
                            _charInfo._Sequence,
                            PVPSystem.Server._ip,
                            PVPSystem.Server._port,
							GameInfo.Instance._userInfo._Sequence
                        );
                    }
                );
            }
            /// <summary>
            /// Invited side. It does the same as the inviter's callback up to the wait room and
            /// sends no PvP request of its own.
            /// </summary>
            public void OnPVPInvited(string targetName, int targetSeq)
            {
                ProtocolManager.Instance.modeProtocol.RequestInformFriendlyPVP((bool isSuccessFriendlyPVP) =>
                    {
                        var _charInfo = CharacterManager.Instance._Hero._Info;
                        PVPNetManager.Instance.matchingTargetSeq = targetSeq;
                        var uiModePvpWaitRoom = UIModePvpWaitRoom.Create(PVPNetManager.PlayType.Target);
                        uiModePvpWaitRoom.SetWaitTarget(targetName);
                    }
                );
            }
        }
    }

    /// <summary>
    /// Each info object is created once in a field initializer. The Self and EnteringState setters
    /// are private, and the Season, Server and EventReceiver setters have empty bodies. Those
    /// instances therefore stay for the manager's lifetime, and callers update their fields rather
    /// than assigning new objects. Only the three lists can be swapped through their setters.
    /// </summary>
    public class PVPManager : SingletonBase<PVPSystem.PVPManager>
    {
        private PVPSystem.Info.Self _self = new PVPSystem.Info.Self();
        public PVPSystem.Info.Self Self
        {
            get { return _self; }
            private set { }
        }

        private PVPSystem.Info.EnteringState _enteringState = new PVPSystem.Info.EnteringState();
        public PVPSystem.Info.EnteringState EnteringState
        {
            get { return _enteringState; }
            private set { }
        }

        /// <summary>
        /// Assigning RankerList stores the caller's list itself. Later changes to that list show up
        /// here.
        /// </summary>
        private List<PVPSystem.Info.Ranker> _rankerList = new List<PVPSystem.Info.Ranker>();
        public List<PVPSystem.Info.Ranker> RankerList
        {
            get { return _rankerList; }
            set { _rankerList = value; }
        }

        private List<PVPSystem.Info.Ranker> _friendList = new List<PVPSystem.Info.Ranker>();
        public List<PVPSystem.Info.Ranker> FriendList
        {
            get { return _friendList; }
            set { _friendList = value; }
        }

        private List<PVPSystem.Info.SpecialRanker> _specialRankerList = new List<PVPSystem.Info.SpecialRanker>();
        public List<PVPSystem.Info.SpecialRanker> SpecialRankerList
        {
            get { return _specialRankerList; }
            set { _specialRankerList = value; }
        }

        private PVPSystem.Info.Season _season = new PVPSystem.Info.Season();
        public PVPSystem.Info.Season Season
        {
            get { return _season; }
            set { }
        }

        private PVPSystem.Info.Server _server = new PVPSystem.Info.Server();
        public PVPSystem.Info.Server Server
        {
            get { return _server; }
            set { }
        }

        private PVPSystem.EventReceiver _eventReceiver = new PVPSystem.EventReceiver();
        public PVPSystem.EventReceiver EventReceiver
        {
            get { return _eventReceiver; }
            set { }
        }
    }

    public class EnteringStateParser
    {
        /// <summary>
        /// A missing "ticket" or "ticket_limit" counts as 0. The remaining count is limit minus
        /// ticket: ticket 3 and limit 5 give 2, and a missing ticket gives the full limit. A ticket
        /// above the limit gives a negative count. Each time window is only overwritten when its
        /// key is present, so an absent key leaves the earlier values in place.
        /// </summary>
        public static PVPSystem.Info.EnteringState Parse(PVPSystem.Info.EnteringState enteringStateInfo, Dictionary<string, object> data)
        {
            int entredCount = 0;
            if (data.ContainsKey("ticket"))
            {
                // Convert.ToInt32 accepts any boxed numeric or numeric string, so the value's
                // runtime type does not need to be int.
                entredCount = Convert.ToInt32(data["ticket"]);
            }

            int maxEnterCount = 0;
            if (data.ContainsKey("ticket_limit"))
            {
                maxEnterCount = Convert.ToInt32(data["ticket_limit"]);
            }

            enteringStateInfo._remainEnterCount = maxEnterCount - entredCount;
            enteringStateInfo._maxEnterCount = maxEnterCount;

            if (data.ContainsKey("settlement_time"))
            {
            	// Once the outer key exists, the nested dictionary must hold both "start" and
            	// "end". The indexer throws KeyNotFoundException on either one missing.
            	var settlementDic = data["settlement_time"] as Dictionary<string, object>;
            	enteringStateInfo._settlementStartTime = GameUtil.ServerTimeStamp2LocalDateTime(Convert.ToInt64(settlementDic["start"]));
                enteringStateInfo._settlementEndTime = GameUtil.ServerTimeStamp2LocalDateTime(Convert.ToInt64(settlementDic["end"]));
            }

            if (data.ContainsKey("available_time"))
            {
            	var availableDic = data["available_time"] as Dictionary<string, object>;
            	enteringStateInfo._availableStartTime = GameUtil.ServerTimeStamp2LocalDateTime(Convert.ToInt64(availableDic["start"]));
            	enteringStateInfo._availableEndTime = GameUtil.ServerTimeStamp2LocalDateTime(Convert.ToInt64(availableDic["end"]));
            }

            return enteringStateInfo;
        }
    }

    public class RankerParser
    {
        /// <summary>
        /// Unlike EnteringStateParser, every key here is required. A missing key throws
        /// KeyNotFoundException before Initialize runs, so rankerInfo is left unchanged.
        /// </summary>
        public static PVPSystem.Info.Ranker Parse(PVPSystem.Info.Ranker rankerInfo, Dictionary<string, object> data)
        {
            rankerInfo.Initialize(
                userSeq: Convert.ToInt32(data[Constants.Networks.ProtocolKey.UserSeq]),
                charSeq: Convert.ToInt32(data[Constants.Networks.ProtocolKey.CharacterSeq]),
                charCode: Convert.ToInt32(data["character_code"]),
                name: (string)data["character_name"],
                levelCode: Convert.ToInt32(data["character_level_code"]),
                paragonLevelCode: Convert.ToInt32(data["character_paragon_code"]),
                vipCode: Convert.ToInt32(data["vip_code"]),
                score: Convert.ToInt32(data["point"]),
                rank: Convert.ToInt32(data["rank"])
            );
            return rankerInfo;
        }

        private static Dictionary<string, int> rewardCodeDic;
        /// <summary>
        /// Maps the server's special-rank type string to a reward code. Any other string, including
        /// an empty one, returns 0.
        /// </summary>
        public static int SpecialRankType2RewardCode(string specialRankType)
        {
            switch (specialRankType)
            {
                case "victory":
                    {
                        return 780102001;
                    }
                case "defeat":
                    {
                        return 780102002;
                    }
                case "max_victory":
                    {
                        return 780102003;
                    }
                default:
                    {
                        return 0;
                    }
            }
        }

        /// <summary>
        /// Fills the shared ranker fields first, then sets the reward code from the type string.
        /// The same instance is returned.
        /// </summary>
        public static PVPSystem.Info.SpecialRanker SpecialParse(PVPSystem.Info.SpecialRanker rankerInfo, string specialRankType, Dictionary<string, object> data)
        {
            RankerParser.Parse(rankerInfo, data);
            rankerInfo._rankingRewardCode = RankerParser.SpecialRankType2RewardCode(specialRankType);
            return rankerInfo;
        }

        /// <summary>
        /// Returns null for null data, or when "advance" is null or not a string-to-object
        /// dictionary. A missing "advance" key throws instead. Keys become int grades, and a value
        /// of 1 gives true while any other number gives false, so {"3":1,"4":0} gives {3:true,
        /// 4:false}. Keys that parse to the same int, such as "3" and "03", make Add throw
        /// ArgumentException.
        /// </summary>
        public static Dictionary<int, bool> RewardDicParse(Dictionary<string, object> data)
        {
            if(data == null)
            {
                return null;
            }

            Dictionary<string, object> advance = data["advance"] as Dictionary<string, object>; ;
            if(advance == null)
            {
                return null;
            }

            var result = new Dictionary<int, bool>();
            foreach(var kv in advance)
            {
                int grade = Convert.ToInt32(kv.Key);
                bool isRated = Convert.ToInt32(kv.Value) == 1;
                result.Add(grade, isRated);
            }

            return result;
        }
    }
}
