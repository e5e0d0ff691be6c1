/*
 * Static relay from player code to handlers for linked skills, MP changes, level-ups, blessings,
 * smooth movement, dash, fever, fury, passive invocation and pet spawns. Handlers are installed
 * through write-only properties, and Clear, which ProxyUtility.ProxyAllClear calls, nulls all ten
 * of them. Every proxy method follows the same guard order: a missing handler, a null player or a
 * puppet player ends the call with no side effect. As a result, only non-puppet players are
 * forwarded. InvokePassive also replaces a null argument list with an empty one before forwarding.
 */
using System.Collections.Generic;
using NetProxy;

namespace NetProxy
{



    internal static class PlayerProxy
    {
        //---Replicate-----------------------------------------------
        #region Replicate
        static System.Action<Player, int>                                       _linkedSkill;
        static System.Action<Player, int>                                       _addMp;
        static System.Action<Player, LevelType>                                 _levelup;
        static System.Action<Player, int, float, int>                           _bless;
        static System.Action<Player>                                            _smoothMove;
        static System.Action<Player>                                            _dash;
        static System.Action<Player>                                            _fever;
        static System.Action<Player, float>                                     _fury;
        /// <summary>
        /// The passive handler receives the player, an auto-invoke key, a code and an integer
        /// argument list. When the call comes through InvokePassive, that list is never null.
        /// </summary>
        static System.Action<Player, P2PAutoInvoke.Key, int, List<int>>         _invokePassive;
        static System.Action<Player, int, int>                                  _spawnPet;


        /// <summary>
        /// Setting a property replaces the previous handler outright. There is no getter and no way
        /// to attach a second subscriber.
        /// </summary>
        public static System.Action<Player, int>                                _LinkedSkill
        {
            set { _linkedSkill = value; }
        }

        public static System.Action<Player, int>                                _AddMp
        {
            set { _addMp = value; }
        }

        public static System.Action<Player, LevelType>                          _Levelup
        {
            set { _levelup = value; }
        }

        public static System.Action<Player, int, float, int>                    _Bless
        {
            set { _bless = value; }
        }

        public static System.Action<Player>                                     _SmoothMove
        {
            set { _smoothMove = value; }
        }
        public static System.Action<Player>                                     _Dash
        {
            set { _dash = value; }
        }

        public static System.Action<Player>                                     _Fever
        {
            set { _fever = value; }
        }

        public static System.Action<Player, float>                              _Fury
        {
            set { _fury = value; }
        }
        
        public static System.Action<Player, P2PAutoInvoke.Key, int, List<int>>  _InvokePassive
        {
            set { _invokePassive = value; }
        }

        public static System.Action<Player, int, int>                           _SpawnPet
        {
            set { _spawnPet = value; }
        }

        /// <summary>
        /// Nulls every handler. After this, each proxy method returns at its first check until the
        /// handlers are set again.
        /// </summary>
        public static void Clear()
        {
            _linkedSkill        = null;
            _addMp              = null;
            _levelup            = null;
            _bless              = null;
            _smoothMove         = null;
            _dash               = null;
            _fever              = null;
            _fury               = null;
            _invokePassive      = null;
            _spawnPet           = null;
        }

        #endregion Replicate

        //---Proxy Methods-------------------------------------------
        #region Proxy Methods

        public static void LinkedSkill(Player player, int skillCode)
        {
            if(_linkedSkill == null) return;
            if(player == null) return;
            // Puppet players are filtered here, as in every method of this class, so calls made
            // for a puppet never reach the handler.
            if(player.IsPuppet()) return;

            _linkedSkill(player, skillCode);
        }

        public static void AddMp(Player player, int delta)
        {
            if (_addMp == null) return;
            if (player == null) return;
            if (player.IsPuppet()) return;

            // delta is passed through unchanged, so a zero or negative value is not filtered.
            _addMp(player, delta);
        }

        public static void LevelUp(Player player, LevelType type)
        {
            if (_levelup == null) return;
            if (player == null) return;
            if (player.IsPuppet()) return;

            _levelup(player, type);
        }

        public static void Bless(Player player, int code, float value, int id)
        {
            if (_bless == null) return;
            if (player == null) return;
            if (player.IsPuppet()) return;

            // code, value and id are forwarded as given, in the same order the handler delegate
            // declares them.
            _bless(player, code, value, id);
        }

        public static void SmoothMove(Player player)
        {
            if (_smoothMove == null) return;
            if (player == null) return;
            if (player.IsPuppet()) return;

            _smoothMove(player);
        }

        public static void Dash(Player player)
        {
            if (_dash == null) return;
            if (player == null) return;
            if (player.IsPuppet()) return;

            _dash(player);
        }

        public static void Fever(Player player)
        {
            if (_fever == null) return;
            if (player == null) return;
            if (player.IsPuppet()) return;

            _fever(player);
        }

        public static void Fury(Player player, float fury)
        {
            if (_fury == null) return;
            if (player == null) return;
            if (player.IsPuppet()) return;

            _fury(player, fury);
        }

        public static void InvokePassive(Player player, P2PAutoInvoke.Key key, int code, List<int> args)
        {
            if (_invokePassive == null) return;
            if (player == null) return;
            if (player.IsPuppet()) return;
            // A null args becomes a new empty list, so the handler can iterate without a null
            // check. A non-null list is passed on as the same instance.
            if ( args == null)  args = new List<int>();

            _invokePassive(player, key, code, args);
        }

        public static void SpawnPet(Player player, int petSeq, int uniqCode)
        {

            if (_spawnPet == null) return;
            if (player == null) return;
            if (player.IsPuppet()) return;

            // petSeq and uniqCode reach the handler in that order, matching the two int parameters
            // of _spawnPet.
            _spawnPet(player, petSeq, uniqCode);
        }


        #endregion Proxy Methods

    }
}
