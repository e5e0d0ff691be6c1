using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Special balls of a mode: while the mode plays, a ball of the set code appears every few seconds
/// at a free spawn point under "BallSpawnPosition"; each ball the hero picks up calls the eat
/// callback. End removes the balls left.
/// </summary>
public class ModeSpeicalBallManager : MonoBehaviour
{
	private int _ballCode;
	private Action _eatCallback;

	private List<Transform> _spawnTrans = new List<Transform>();
	private List<SpecialObject> _balls = new List<SpecialObject>();

	private bool _isPlaying = false;
	private float _spawnTime;
	private float _spawnTimeMin;
	private float _spawnTimeMax;

	public void Setup(int ballCode, Action eatCallback)
	{
		_ballCode = ballCode;
		_eatCallback = eatCallback;

		_spawnTimeMin = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303001, "value");
		_spawnTimeMax = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303002, "value");

		GameObject spawnPosition = GameObject.Find("BallSpawnPosition");
		if (spawnPosition != null)
			GameUtil.FindTransformsByName(spawnPosition.transform, "specialSpawnPosition", _spawnTrans);
	}

	public void Enter()
	{
		_isPlaying = true;
		_spawnTime = UnityEngine.Random.Range(_spawnTimeMin, _spawnTimeMax);
	}

	public void End()
	{
		_isPlaying = false;

		for (int i = 0; i < _balls.Count; ++i)
		{
			if (_balls[i] != null)
				SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject(_balls[i]._UniqueCode);
		}
		_balls.Clear();
	}

	private void Update()
	{
		if (!_isPlaying)
			return;

		// 먹었거나 사라진 공은 뺀다.
		_balls.RemoveAll(ball => ball == null || ball._IsUsed);

		_spawnTime -= Time.deltaTime;
		if (_spawnTime > 0f)
			return;

		_spawnTime = UnityEngine.Random.Range(_spawnTimeMin, _spawnTimeMax);
		SpawnBall();
	}

	private void SpawnBall()
	{
		List<Transform> freeTrans = new List<Transform>();
		for (int i = 0; i < _spawnTrans.Count; ++i)
		{
			if (!_balls.Exists(spawned => spawned.transform.position == _spawnTrans[i].position))
				freeTrans.Add(_spawnTrans[i]);
		}

		if (freeTrans.Count == 0)
			return;

		Vector3 position = freeTrans[UnityEngine.Random.Range(0, freeTrans.Count)].position;
		SpecialObject ball = SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, _ballCode, position, Quaternion.identity) as SpecialObject;
		if (ball == null)
			return;

		ball.AttachApplyAction((SpecialObject obj, int playerCode) =>
		{
			if (_eatCallback != null)
				_eatCallback();
		});
		_balls.Add(ball);
	}
}
