/*
 * Base for stat formulas, with two ways to hold a value. One is a stored value in a
 * Constants.ProtectedfloatVal, created when first needed, which SetResult overwrites and AddValue
 * adds to. The other is an ObjectBase in _obj, for subclasses whose GetResultToFloat override
 * computes from it. Refresh does nothing here.
 */
using UnityEngine;

namespace FORMULA {
    public class StatusBase {

        protected Constants.ProtectedfloatVal _result;
        protected ObjectBase _obj;


        public StatusBase() {

        }

        public StatusBase( float value ) {

            if ( _result == null ) {
                _result = new Constants.ProtectedfloatVal();
            }

            _result._Value = value;
        }

        public StatusBase( ObjectBase obj ) {
            _obj = obj;
        }

        /// <summary>
        /// Returns the stored value; subclasses that override this method bypass _result.
        /// </summary>
        public virtual float GetResultToFloat() {

            if ( _result == null ) {
                _result = new Constants.ProtectedfloatVal();
            }

            return _result._Value;
        }

        public virtual void SetResult( float result ) {

            if ( _result == null ) {
                _result = new Constants.ProtectedfloatVal();
            }

            _result._Value = result;
        }

        public virtual void Refresh() {
        }

        public virtual void AddValue( float value ) {

            if ( _result == null ) {
                _result = new Constants.ProtectedfloatVal();
            }

            _result._Value += value;
        }

    }
}
