/*
 * Animates a set of stones around _rotCenter. Start copies the parallel arrays into one entry per
 * _obj element, so every other array needs at least that many items. Each frame, each stone is
 * moved up or down and then orbited about the vertical axis through _rotCenter.
 */
using UnityEngine;
using System.Collections.Generic;

public class VillageJemStone : MonoBehaviour
{
	public GameObject[] _obj;	
	public float[] _transY;
	public float[] _transSpeed;
	public float[] _angle;	
	public GameObject _rotCenter;

    List<DirectionStone> _stoneList;
    float _currentTime = 0f;

    class DirectionStone
    {
        public GameObject _obj;
        public float _transY;
        public float _transSpeed;
        public float _angle;
    }

    void Start()
	{
        _stoneList = new List<DirectionStone>();

        DirectionStone directionStone;
        for(int i = 0; i < _obj.Length; i++)
        {
            directionStone = new DirectionStone();
            directionStone._obj = _obj[i];
            directionStone._transY = _transY[i];
            directionStone._transSpeed = _transSpeed[i];
            directionStone._angle = _angle[i];

            _stoneList.Add(directionStone);
        }
	}
	
	void Update () {

        if (_stoneList != null)
        {
            _currentTime = _currentTime + Time.deltaTime;
            foreach (DirectionStone directionStone in _stoneList)
            {
                float sin = Mathf.Sin(_currentTime * directionStone._transSpeed);
                // The sine offset is added to the current position each frame rather than set, and
                // the orbit turns _angle degrees per frame, so both motions follow the frame rate.
                // Example: _transY 0.01 and _transSpeed 2 give a per-frame step of 0.01 × sin(2t).
                directionStone._obj.transform.position = directionStone._obj.transform.position + new Vector3(0, directionStone._transY * sin, 0);
                directionStone._obj.transform.RotateAround(_rotCenter.transform.position, Vector3.up, directionStone._angle);
            }
        }
	}
}
