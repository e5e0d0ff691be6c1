/*
 * Counts completion signals and runs one callback once the expected number has arrived; a count of
 * zero or less runs it straight away in the constructor.
 */
using UnityEngine;

namespace OBTARIX
{
    public class AssetLoadAsync
    {
        private int _maxLoadCount;
        private int _curLoadCount;
        private System.Action _cmdComplete;

        public AssetLoadAsync(int completeCount, System.Action complete)
        {
            _maxLoadCount = completeCount;
            _cmdComplete = complete;      

            if (_maxLoadCount <= 0 && null != complete)
                complete();
        }

        public void Complete()
        {
            _curLoadCount++;
            // With a target of 3, the third call and every later call reach the callback.
            if (_curLoadCount < _maxLoadCount)
                return;
            if (null == _cmdComplete)
                return;

            _cmdComplete();
        }
    }
}
