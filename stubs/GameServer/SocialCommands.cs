// Stand-in for the game's server: the social part's commands, mail (PostCommands.cs), friends
// (FriendCommands.cs) and guilds (GuildCommands.cs).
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
        }
    }
}
