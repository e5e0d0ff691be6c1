// Stand-in for the game's server: the commands of the start, from the version check to the login of
// a character (IntroState's steps and the character select scene).
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameService
    {
        public const int ServerStateOpen = 1;       // IntroState's Maintenance step needs a server in state 1
        public const int MaxNameLength = 12;
        public const int GooglePlatform = 1, GameCenterPlatform = 3; // LoginConstants.LoginType: the social sign-ins

        void AddStartCommands()
        {
            On(Protocols.Version.CheckVersion, r => Map(
                // VersionInfo.SetConnect: [state, market URL, notice (URL-escaped)]; the market URL (a forced update,
                // LoadTableState) only for a client whose version is not the one this server serves.
                "connect", List((int)ConnectState.Connect, r.Text("app_ver") == _settings.AppVersion ? string.Empty : _settings.MarketUrl,
                    Uri.EscapeDataString(_settings.Notice)),
                "access", List(OwnUrl(string.Empty), OwnUrl(string.Empty), OwnUrl(HttpServer.CdnPath.TrimStart('/'))),
                "version", _settings.AppVersion));

            On(Protocols.User.UserInfo, r =>
            {
                // A social platform (LoginConstants.LoginType Google, Facebook, GameCenter) would come with
                // its sign-in's token; the sign-in stand-ins sign no one in and issue none, so none passes.
                int platform = r.Int("platform_type");
                if (platform >= GooglePlatform && platform <= GameCenterPlatform)
                    throw new CommandError(ServerError.NotLoggedIn, "platform " + platform + " without a token a sign-in issued");
                Account account = _state.AccountOf(r.Text("uid"));
                var reply = Map(
                    ProtocolKey.ZenvalorID, account.ZenvalorID,
                    "delete_time", account.DeleteTime,
                    "server_list", List(Map(
                        "server_config_idx", GameState.ServerID,
                        "server_state", _settings.ServerState,
                        "recommend", _settings.ServerState == ServerStateOpen ? 1 : 0,
                        "reg_date", _state.Started.ToString("yyyy-MM-dd HH:mm:ss"))),
                    "last_login_server", account.LastServer == 0 ? GameState.ServerID : account.LastServer);
                // An account waiting to be deleted logs in no further: its session's link names it to the dropout cancel.
                if (account.DeleteTime != 0) reply[LinkField] = _state.Login(account, account.LastServer).Link;
                return reply;
            });

            On(Protocols.User.Login, r =>
            {
                Account account = _state.AccountByZenvalorID(r.Text(ProtocolKey.ZenvalorID))
                    ?? throw new CommandError(ServerError.NotLoggedIn, "no such account");
                int serverID = r.Has(ProtocolKey.ServerID) ? r.Int(ProtocolKey.ServerID) : GameState.ServerID;
                Session session = _state.Login(account, serverID);
                GiveStartGems(account);
                return Map(
                    "mac_address", session.MacAddress,
                    "user", Map(
                        ProtocolKey.ZenvalorID, account.ZenvalorID,
                        ProtocolKey.UserSeq, account.UserSeq,
                        LinkField, session.Link,
                        "cash", account.Cash,
                        "vip_code", VipCode(account),
                        "login_date", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")));
            });

            On(Protocols.Character.InformCharacters, r =>
            {
                Session session = r.LoggedIn;
                var characters = _state.CharactersOf(session.Account.UserSeq, session.ServerID);
                return Map(
                    "char_data", new ArrayList(characters.Select(c => (object)CharacterData(c)).ToList()),
                    "char_item", new ArrayList(characters.Select(c => (object)WornItems(c)).ToList()),
                    "char_costume", new ArrayList(characters.Select(c => (object)new ArrayList()).ToList()));
            });

            On(Protocols.Character.CreateCharacter, r =>
            {
                Session session = r.LoggedIn;
                string name = CheckedName(r.Text("character_name"));
                GameCharacter character = _state.CreateCharacter(session.Account.UserSeq, session.ServerID, CheckedClass(r.Int("character_code")), name);
                foreach (int code in StartItems(character.ClassCode)) _state.GiveItem(character, code, 1, true);
                GiveStartSet(character);
                GiveStartRunes(character);
                GainExp(character, _settings.StartExp);
                GiveStartStars(character);
                JoinStartGuild(character);
                _log.WriteLine("game server: created character " + character.Seq + " '" + character.Name + "' class " + character.ClassCode
                               + " for user " + session.Account.UserSeq);
                return Map("char_data", CharacterData(character), "char_item", WornItems(character));
            });

            On(Protocols.Character.InformLoginCharacter, r =>
            {
                Session session = r.LoggedIn;
                GameCharacter character = OwnCharacter(session, r.Int(ProtocolKey.CharacterSeq));
                session.CharacterSeq = character.Seq;
                var data = CharacterData(character);
                data["character_exp"] = character.Exp;
                foreach (var currency in Property(session, character)) data[currency.Key] = currency.Value;
                data["character_paragonexp"] = character.ParagonExp;
                data["character_gs"] = 0;
                data["item_enchant_mileage"] = character.EnchantMileage;
                data["friend_ai_limit_count"] = AIInvitesToday(character).Used;
                data["create_date"] = character.Created.ToString("yyyy-MM-dd HH:mm:ss");
                AddInventoryPages(character, data);
                // The rune pages bought (RuneManager.SetRunePageUnLocked reads a list of numbers: sent only when there is one).
                if (character.RunePages.Count > 0) data["rune_inven_unlocked"] = RunePagesUnlocked(character);
                // The instant tickets (InstantStageTicket): InstantCommands.cs.
                var reply = SkipInfo(character, r.LoggedIn.Account);
                reply["char_data"] = data;
                reply["char_skill"] = new ArrayList();
                reply["guild"] = LoginGuild(character);
                return reply;
            });

            On(Protocols.Character.LogoutCharacter, r => { r.LoggedIn.CharacterSeq = 0; return Map(); });
        }

        static System.Collections.Generic.Dictionary<string, object> CharacterData(GameCharacter c) => Map(
            ProtocolKey.CharacterSeq, c.Seq,
            "character_code", c.ClassCode,
            "character_name", c.Name,
            "character_level_code", c.LevelCode,
            "character_paragon_code", c.ParagonCode);

        /// <summary> The gear a character wears, as character select shows it on the character. </summary>
        static ArrayList WornItems(GameCharacter c) => new ArrayList(c.Items.Where(i => i.Equipped).Select(i => (object)ItemData(i)).ToList());

        /// <summary> A name the server takes: not empty, not too long, not in use. </summary>
        string CheckedName(string name)
        {
            name = (name ?? string.Empty).Trim();
            if (name.Length == 0 || name.Length > MaxNameLength)
                throw new CommandError(ServerError.NameRefused, "name '" + name + "' is empty or too long");
            if (_state.NameTaken(name))
                throw new CommandError(ServerError.NameRefused, "name '" + name + "' is taken");
            return name;
        }

        /// <summary> A class a new character can take: a row of the class table (30) with make_able 1. </summary>
        int CheckedClass(int classCode)
        {
            System.Data.DataRow row = _tables.Tables["30"]?.Rows.Find(classCode);
            if (row == null || Convert.ToInt32(row["make_able"]) != 1)
                throw new CommandError(ServerError.NoSuchClass, "class " + classCode + " cannot be made");
            return classCode;
        }

        /// <summary> The gear a new character of a class wears: the item codes of the class's start set
        /// (table 30 start_item_group_code, a table 14 row of item1_code..item10_code). </summary>
        List<int> StartItems(int classCode)
        {
            var items = new List<int>();
            System.Data.DataRow set = _tables.Tables["14"]?.Rows.Find(Convert.ToInt32(_tables.Tables["30"].Rows.Find(classCode)["start_item_group_code"]));
            for (int i = 1; set != null && i <= 10; i++)
                if (set.Table.Columns.Contains("item" + i + "_code") && !(set["item" + i + "_code"] is DBNull) && Convert.ToInt32(set["item" + i + "_code"]) > 0)
                    items.Add(Convert.ToInt32(set["item" + i + "_code"]));
            return items;
        }

        GameCharacter OwnCharacter(Session session, int seq)
        {
            GameCharacter character = _state.Character(seq);
            if (character == null || character.UserSeq != session.Account.UserSeq)
                throw new CommandError(ServerError.NoSuchCharacter, "no character " + seq);
            return character;
        }
    }
}
