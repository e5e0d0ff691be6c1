/*
 * Spawns an object code again and again on a timer with a percentage chance. Update counts time up
 * to _SpawnTime and then makes a spawn attempt, which resets the timer. After _SpawnCnt attempts
 * the entry marks itself ended, unless the count is -1. A spawn either reconfigures and triggers a
 * given SpawnObject, or asks ObjectManager to create the object at a position picked at random
 * from the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Constants;

public class ObjectSpawnInfo
{
    #region Variables

    // -------------------------------------
    public int _ObjectCode;
    /// <summary>
    /// A value of -1 means the entry never ends. The count covers attempts, including ones that
    /// fail the rate roll.
    /// </summary>
    public int _SpawnCnt;
    public float _SpawnTime;
    /// <summary>
    /// Percent chance from 0 to 100 that an attempt really spawns, compared against a roll from 0
    /// to 100 inclusive.
    /// </summary>
    public int _SpawnRate;
    public List<Vector3> _spawnPosition;
    public SpawnObject _Changer;

    // 가변 값
    public int _curSpawnCnt;
    /// <summary>
    /// Time gathered since the last attempt; SpawnMonster resets it to 0.
    /// </summary>
    public float _curTime;

    private GameObject _SpawnObjectEffect;

    /// <summary>
    /// An effect is loaded only when this key is above 0, so the default of -1 means no effect.
    /// </summary>
    public int _SpawnObjectEffectPathKey = -1;

    #endregion // Variables

    #region Functions

    // -------------------------------------
    public ObjectSpawnInfo ( int code, int count, int time, int SpawnRate, List<Vector3> pos, SpawnObject changeTarget = null, int effectPathKey = -1)
    {
        _ObjectCode = code;
        _SpawnCnt = count;
        _SpawnRate = SpawnRate;
        _SpawnTime = time;
        _spawnPosition = pos;
        _Changer = changeTarget;
        _SpawnObjectEffectPathKey = effectPathKey;

        _curSpawnCnt = 0;
        _curTime = 0.0f;
    }


    // -------------------------------------
    public bool _IsSpawnEnd
    {
        get;
        protected set;
    }

    // -------------------------------------
    public void Update()
    {
        if (_IsSpawnEnd == true)
        {
            return;
        }

        // A frame that spawns adds no deltaTime. With _SpawnTime 2, time builds up over frames
        // until it reaches 2, and the attempt happens on the next Update.
        if (_curTime >= _SpawnTime)
        {
            SpawnMonster();
        }
        else
        {
            _curTime += Time.deltaTime;
        }

        // This check runs after the spawn, so the entry ends in the same frame as its last
        // attempt. For example, with count 3, the third attempt sets _IsSpawnEnd.
        if (_curSpawnCnt >= _SpawnCnt && _SpawnCnt != -1)
        {
            _IsSpawnEnd = true;
        }
    }

    // -------------------------------------
    private void SpawnMonster()
    {
        // The timer and count advance before the roll, so a failed roll still uses up an attempt.
        _curTime = 0.0f;
        ++_curSpawnCnt;

        // Spawn Logic...
        int randomRatio = UnityEngine.Random.Range(0, 101);

        // Random.Range(0,101) returns 0 to 100. A rate of 30 passes on 31 of the 101 values, and a
        // rate of 100 always passes.
        if (randomRatio <= _SpawnRate)
        {
            // The changer path reuses an existing SpawnObject: it sets that object's code and
            // local position, with no jitter, effect or lucky flag.
            if (_Changer != null)
            {
                _Changer._ObjectCode = _ObjectCode;
                _Changer.transform.localPosition = GetSpawnPosition();
                _Changer.Spawn();  
            }
            else
            {
                Vector3 spawnPos = GetSpawnPosition();
                // Adds a random horizontal offset of at most 0.00001 on x and z, so repeated
                // spawns at the same listed point get slightly different positions.
                spawnPos = spawnPos + new Vector3( UnityEngine.Random.Range(-0.00001f, 0.00001f), 0.0f, UnityEngine.Random.Range(-0.00001f, 0.00001f));

                ObjectBase createObject = SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, _ObjectCode, spawnPos, Quaternion.identity);
                // The effect is parented to the new object and raised slightly above its origin.
                if (createObject != null && _SpawnObjectEffectPathKey > 0)
                {
                    _SpawnObjectEffect = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(_SpawnObjectEffectPathKey) as GameObject;
                    _SpawnObjectEffect.transform.parent = createObject.transform;
                    _SpawnObjectEffect.transform.localPosition = new Vector3(0.0f, 0.005f, 0.0f);
                }

                // Only objects derived from StageObjectBase get the lucky-day flag.
                if(createObject is StageObjectBase)
                {
                    StageObjectBase kStageObject = createObject as StageObjectBase;
                    kStageObject._isLuckyDayProp = true;
                }
            }
        }
    }

    // -------------------------------------
    private Vector3 GetSpawnPosition()
    {
        // A null position list places the spawn at the origin.
        if (_spawnPosition == null)
        {
            return Vector3.zero;
        }

        // The integer Range excludes its maximum, so the index falls between 0 and Count-1.
        int randomIndex = UnityEngine.Random.Range(0, _spawnPosition.Count);
        return _spawnPosition[randomIndex];
    }

    #endregion // Functions
}
