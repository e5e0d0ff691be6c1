// Stand-in for the game's server: the tutorials (UserProtocol's tutorial list and clear, QuestManager), the
// tutorial field's start (StageProtocol.RequestStartFieldTutorial) and the chapter intros watched
// (StageProtocol.RequestChapterIntroWatched). With the tutorial setting on (--tutorial 1 / GAME_TUTORIAL), a
// new character finds the first tutorial open, which sends the game to the tutorial field; its clear is kept,
// so the next login goes to the village.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameCharacter
    {
        public bool TutorialsGiven;                                         // the tutorials a new character finds are given
        public readonly SortedDictionary<int, int> Tutorials = new SortedDictionary<int, int>(); // code: condition (0 open, 1 cleared)
        public readonly HashSet<int> IntrosWatched = new HashSet<int>();    // the areas whose chapter intro was watched
    }

    public sealed partial class GameService
    {
        public const int FirstTutorial = 500100002;   // QuestConstants._FirstTutorialQuestCode
        public const int TutorialStage = 610010001;   // TutorialFieldScene: the tutorial field's stage
        const int TutorialOpen = 0, TutorialCleared = 1;
        const ServerError TutorialRefused = (ServerError)9266; // not open, or already cleared

        void AddTutorialCommands()
        {
            On(Protocols.User.TutorialList, r => Map("tutorials", new ArrayList(Tutorials(PlayingCharacter(r))
                .Where(t => t.Value == TutorialOpen).Select(t => (object)Map("quest_code", t.Key, "quest_condition", t.Value)).ToList())));
            On(Protocols.User.TutorialClear, r => ClearTutorial(r.LoggedIn, PlayingCharacter(r), r.Int("tutorial")));

            // The tutorial field's stage, played once while the first tutorial is open; it spends no stamina.
            On(Protocols.Stage.StartFieldTutorial, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                int stage = r.Int("stage_code");
                if (stage != TutorialStage || !Tutorials(c).TryGetValue(FirstTutorial, out int condition) || condition != TutorialOpen)
                    throw new CommandError((ServerError)StageLocked, "no tutorial field " + stage + " open for character " + c.Seq);
                DataRow row = StageRow(stage);
                c.PlayingStage = stage;
                c.StageEnterIndex++;
                c.Revives = c.FreeRevives = 0;
                _log.WriteLine("game server: character " + c.Seq + " started the tutorial field " + stage);
                return Map("stage_enter_idx", c.StageEnterIndex, "clear_gold", Int(row, "clear_gold"),
                           "clear_xp", Map("normal", Int(row, "clear_xp")), "gold", c.Gold, "cash", r.LoggedIn.Account.Cash);
            });

            // A chapter's intro (UIQuestChapterStart), watched once: an area of the area table (60).
            On(Protocols.Stage.IntroWatched, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                int area = r.Int("area_code");
                if (_tables.Tables["60"]?.Rows.Find(area) == null || !c.IntrosWatched.Add(area))
                    throw new CommandError(ServerError.BadRequest, "area " + area + " has no intro to watch");
                _log.WriteLine("game server: character " + c.Seq + " watched the intro of area " + area);
                return Map("area_code", area);
            });
        }

        /// <summary> The character's tutorials; a new character is given the first one while the setting is on. </summary>
        SortedDictionary<int, int> Tutorials(GameCharacter c)
        {
            lock (c)
            {
                if (!c.TutorialsGiven && _settings.Tutorial && QuestRow(FirstTutorial) != null) c.Tutorials[FirstTutorial] = TutorialOpen;
                c.TutorialsGiven = true;
                return c.Tutorials;
            }
        }

        /// <summary> The clear of an open tutorial: kept, and its table 50 reward given, as TutorialRewardProtocol reads it. </summary>
        object ClearTutorial(Session session, GameCharacter c, int code)
        {
            lock (c)
            {
                if (!Tutorials(c).TryGetValue(code, out int condition) || condition != TutorialOpen)
                    throw new CommandError(TutorialRefused, "tutorial " + code + " is not open for character " + c.Seq);
                DataRow row = QuestRow(code);
                int exp = Int(row, "get_xp"), gem = Int(row, "get_gem"), gold = Int(row, "get_gold"), coin = Int(row, "get_coin");
                GainExp(c, exp);
                c.Gold += gold;
                c.HeroCoin += coin;
                session.Account.GiveFreeGems(gem);
                c.Tutorials[code] = TutorialCleared;
                if (c.PlayingStage == TutorialStage) c.PlayingStage = 0;
                _log.WriteLine("game server: character " + c.Seq + " cleared tutorial " + code + ": exp " + exp + ", gold " + gold + ", gems " + gem + ", hero coins " + coin);
                return Map("tutorial", code, "exp", exp, "cash", gem, "gold", gold, "hero_coin", coin);
            }
        }
    }
}
