/*
 * Static relay from object code (spawn, state, HP change, position, direction, damage) to handlers
 * installed through write-only properties. Each method returns quietly when its handler is
 * missing. Most methods also return when the object is null. State, AddHp, Position and Direction
 * additionally skip puppet objects, so those are never reported. TakeDamage wraps the DamageEvent
 * into a NetDamageEvent that carries the applyDamage flag. ProxyUtility.ProxyAllClear calls Clear
 * here along with the other proxies.
 */
using NetProxy;

namespace NetProxy
{



    internal static class ObjectProxy
    {
        //---Replicate-----------------------------------------------
        #region Replicate
        static System.Action<int, ObjectBase, bool>                 _spawn;
        static System.Action<ObjectBase>                            _state;
        static System.Action<ObjectBase, int>                       _addHp;
        static System.Action<ObjectBase>                            _position;
        static System.Action<ObjectBase>                            _direction;
        static System.Action<float, bool, NetDamageEvent>           _takeDamage;

        public static System.Action<ObjectBase>               _State
        {
            set { _state = value; }
        }

        public static System.Action<ObjectBase, int>          _AddHp
        {
            set { _addHp = value; }
        }

        public static System.Action<ObjectBase>               _Position
        {
            set { _position = value; }
        }

        public static System.Action<ObjectBase>               _Direction
        {
            set { _direction = value; }
        }

        public static System.Action<float, bool, NetDamageEvent>  _TakeDamage
        {
            set { _takeDamage = value; }
        }

        
        public static void Clear()
        {
            _spawn          = null;
            _state          = null;
            _addHp          = null;
            _direction      = null;
            _position       = null;
            _takeDamage     = null;
        }

        #endregion Replicate

        ///---Proxy Methods------------------------------------------
        #region Proxy Methods

        public static void Spawn(int pathKey, ObjectBase obj, bool spawnByStageController)
        {
            if (_spawn == null) return;
            if (obj == null) return;

            _spawn(pathKey, obj, spawnByStageController);
        }

        /// <summary>
        /// Besides puppets and pets, a projectile is skipped when its shooting owner is a puppet. A
        /// projectile with no shooting owner still goes through, as does an object whose type says
        /// Projectile but which is not a Projectile instance.
        /// </summary>
        public static void State(ObjectBase obj)
        {
            if (_state == null) return;
            if (obj == null) return;
            if (obj.IsPuppet()) return;
            if (obj.IsPet()) return;

            if(obj._ObjectType == Constants.ObjectType.Projectile)
            {
                var projectile = obj as Projectile;
                if (projectile != null && projectile._ShootingOwner != null)
                {
                    if ( projectile._ShootingOwner.IsPuppet()) return;
                }
            }

            _state(obj);
        }

        public static void AddHp(ObjectBase obj, int delta, bool dontSendToNetwork)
        {
            if (_addHp == null) return;
            if (obj == null) return;
            if (obj.IsPuppet()) return;
            // The dontSendToNetwork flag is checked after the puppet test. When it is true, the
            // delta is dropped even for a non-puppet object.
            if(dontSendToNetwork) return;

            _addHp(obj, delta);
        }

        public static void Position(ObjectBase obj)
        {
            if (_position == null) return;
            if (obj == null) return;
            if (obj.IsPuppet()) return;

            _position(obj);
        }

        public static void Direction(ObjectBase obj)
        {
            if (_direction == null) return;
            if (obj == null) return;
            if (obj.IsPuppet()) return;

            _direction(obj);
        }

        public static void TakeDamage(float damage, bool critical, DamageEvent evt, bool applyDamage = true)
        { 
            if (_takeDamage == null) return;

            // Unlike the other methods, there is no puppet check here. Only a missing handler or a
            // null event stops the call.
            if (evt == null) return;

            var netEvent = new NetDamageEvent(evt);
            // applyDamage defaults to true, so callers that omit it get a NetDamageEvent marked to
            // apply the damage.
            netEvent._ApplyDamage = applyDamage;

            _takeDamage(damage, critical, netEvent);
        }

        #endregion Proxy Methods

    }
}
