/*
 * Static relay that lets monster code report spawns, target changes, buffs and super-armor values
 * to whichever handler has been plugged in through the write-only properties. Each proxy method
 * quietly does nothing until its handler is set, so callers never need to check for a listener.
 * Clear drops every handler again. TakeBuff converts a local BuffEvent into a NetBuffEvent before
 * handing it on.
 */
using NetProxy;

namespace NetProxy
{


    /// <summary>
    /// 몬스터에게 전달할 proxy.
    /// </summary>
    public static class MonsterProxy
    {
        //---Replicate-----------------------------------------------
        #region Replicate
        static System.Action<NpcRootBase>           _spawn;
        static System.Action<NpcRootBase>           _target;
        static System.Action<NetBuffEvent>          _takeBuff;
        static System.Action<int, float, float>     _superArmor;



        /// <summary>
        /// Handlers are write-only: setting one replaces the previous handler outright, and callers
        /// can neither read the current handler nor add a second one.
        /// </summary>
        public static System.Action<NpcRootBase> _Spawn
        {
            set { _spawn = value; }
        }

        public static System.Action<NpcRootBase> _Target
        {
            set { _target = value; }
        }

        public static System.Action<NetBuffEvent> _TakeBuff
        {
            set { _takeBuff = value; }
        }

        public static System.Action<int, float, float> _SuperArmor
        {
            set { _superArmor = value; }
        }
        
        
        /// <summary>
        /// Resets every handler to null, after which all four proxy methods return at their first
        /// check until handlers are set again.
        /// </summary>
        public static void Clear()
        {
            _spawn              = null;
            _target             = null;
            _takeBuff           = null;
            _superArmor         = null;
        }

        #endregion Replicate

        ///---Proxy Methods------------------------------------------
        #region Proxy Methods
        public static void Spawn(NpcRootBase mon)
        { 
            if (_spawn == null)   return;
            if (mon == null)      return;

            _spawn(mon);
        }

        public static void Target(NpcRootBase mon)
        {
            if (_target == null) return;
            if (mon == null) return;

            _target(mon);
        }

        public static void TakeBuff(BuffEvent evt)
        { 
            if (_takeBuff == null) return;
            if (evt == null) return;
            // A buff with no target is dropped before conversion, so the handler only receives
            // events that name a target.
            if (evt._Target == null) return;

            var netEvent = new NetBuffEvent(evt);

            _takeBuff(netEvent);
        }

        public static void SuperPower(int targetUniqCode, float downVal, float superArmor)
        {
            if (_superArmor == null) return;

            _superArmor(targetUniqCode, downVal, superArmor);
        }

        #endregion
    }
}
