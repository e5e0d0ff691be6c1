// The party dungeon's commands (job 7): where the party server is (ChannelUrl.PartyServer), and whether a
// friend may be invited to a stage (Stage.TargetValid), and the partner shown in the waiting room
// (Mode.InformPVPUser, also async PvP's opponent), and a friend's AI taken into a stage in place of a partner
// (Mode.InformRandomAIPlayer; the stage's start spends one of the day's AI invites, StageCommands). The invite
// itself goes through the channel server (ChannelServer: RequestPartyFriendInvite and its response), and the two
// players meet on the party server (PartyServer), whose relay carries their play.
using System.Collections;
using System.Data;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameService
    {
        public const int NotAFriend = 9301, NotPartyStage = 9302;
        const string FriendAIInvites = "friend_ai"; // the day's AI invites, counted among the mode tickets (ModeCommands.TicketsUsed)
        const int FriendAIInvitesCode = 800700401;  // table 80: AI invites a day

        void AddPartyCommands()
        {
            On(Protocols.ChannelUrl.PartyServer, r => { Playing(r); return Map("ip", "127.0.0.1", "port", _settings.PartyRelayPort); });

            // StageProtocol.RequestTargetValid(target_seq, stage_code): the partner is a friend, the stage takes a
            // party (table 61 party_able) and is open to both.
            On(Protocols.Stage.TargetValid, r =>
            {
                GameCharacter me = PlayingCharacter(r);
                int stage = r.Int("stage_code");
                GameCharacter target = FriendOf(me, r.Int("target_seq"));
                DataRow row = StageRow(stage);
                if (Int(row, "party_able") <= 0)
                    throw new CommandError((ServerError)NotPartyStage, "stage " + stage + " takes no party");
                if (!IsOpen(me, stage) || !IsOpen(target, stage))
                    throw new CommandError((ServerError)StageLocked, "stage " + stage + " is not open to " + me.Name + " and " + target.Name);
                _log.WriteLine("game server: " + me.Name + " may invite " + target.Name + " to stage " + stage);
                return Map();
            });

            // ModeProtocol.RequestInformPVPUser(character_seq = the partner's, or async PvP's opponent's): the character
            // and its fighting gear as the server keeps it: worn gear and costumes, runes in their sockets, summoned pets, skills.
            On(Protocols.Mode.InformPVPUser, r =>
            {
                Playing(r);
                GameCharacter c = _state.Character(r.Int(ProtocolKey.CharacterSeq))
                    ?? throw new CommandError(ServerError.NoSuchCharacter, "no character " + r.Int(ProtocolKey.CharacterSeq));
                lock (c)
                    return Map("character", CharacterData(c), "equip", WornItems(c),
                        "costume", WornCostumes(c),
                        "runes", new ArrayList(c.Runes.Where(x => x.Equipped).Select(x => (object)RuneData(c, x)).ToList()),
                        "pet", SummonedPets(c),
                        "skill", SkillsData(c));
            });

            // ModeProtocol.RequestInformRandomAIPlayer(target_seq): a friend's character, to be the stage's AI partner
            // (UIStagePrepare.SetAIPlayer): the character, its user's VIP code, its worn gear and costumes, its summoned pets.
            On(Protocols.Mode.InformRandomAIPlayer, r =>
            {
                GameCharacter me = PlayingCharacter(r);
                GameCharacter friend = FriendOf(me, r.Int("target_seq"));
                var (used, limit) = AIInvitesToday(me);
                _log.WriteLine("game server: " + me.Name + " takes " + friend.Name + "'s AI along, AI invites used today " + used + " of " + limit);
                lock (friend)
                    return Map("character", PlayerData(friend), "user", Map("vip_code", VipCode(_state.AccountOfUser(friend.UserSeq))),
                        "equip", WornItems(friend), "costume", WornCostumes(friend), "pet", Map("equips", SummonedPets(friend)));
            });
        }

        /// <summary> A friend of the character, by its number; any other character is refused. </summary>
        GameCharacter FriendOf(GameCharacter me, int seq)
        {
            GameCharacter friend = _state.Character(seq);
            if (friend == null || !me.Friends.Contains(friend.Seq))
                throw new CommandError((ServerError)NotAFriend, "character " + seq + " is not a friend of " + me.Name);
            return friend;
        }

        /// <summary> The AI invites the character used today, and the day's (table 80). </summary>
        (int Used, int Limit) AIInvitesToday(GameCharacter c) => (TicketsUsed(c, FriendAIInvites), (int)Setting(FriendAIInvitesCode));

        static ArrayList SummonedPets(GameCharacter c) => new ArrayList(c.Pets.Where(p => p.Grade > 0).Select(p => (object)PetData(p)).ToList());
    }
}
