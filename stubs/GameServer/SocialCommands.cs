// Stand-in for the game's server: the social part's commands, mail (PostCommands.cs), friends
// (FriendCommands.cs) and guilds (GuildCommands.cs), registered after the village's, whose empty answers
// to the post, friend and guild lists they replace.
using System;
using System.Collections;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameService
    {
        void AddSocialCommands()
        {
            AddPostCommands();
            AddFriendCommands();
            AddGuildCommands();
            // Asked on the social screens' way and served here only until the part that owns them does (added
            // where no handler is registered yet; that part's own On(...) replaces them): the server's time, which the friend screen asks
            // before it shows the time left to give stamina; and no training assignments, whose
            // unanswered request the village menu repeats without end, each failure queueing an error
            // popup in front of the screens' own.
            _handlers.TryAdd((int)Protocols.Coupon.SysServerTime, r => { _ = r.LoggedIn; return Map("time", (long)(DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds); });
            _handlers.TryAdd((int)Protocols.Quest.TrainingInforms, r => { Playing(r); return Map("training", List(new ArrayList()), "remain", 0, "daily", 0); });
        }
    }
}
