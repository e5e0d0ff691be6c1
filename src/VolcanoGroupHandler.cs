using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the volcano queen boss and holds the volcanoes of its stage (each volcano adds itself).
/// WakeUp(-1) makes every volcano erupt; WakeUp(n) leaves n of them, chosen at random, awake and
/// puts the others to sleep.
/// </summary>
public class VolcanoGroupHandler : MonoBehaviour
{
	protected List<VolcanoLoop_Kaius> _volcanoes = new List<VolcanoLoop_Kaius>();

	public void AddGroup(VolcanoLoop_Kaius volcano)
	{
		if (volcano != null && !_volcanoes.Contains(volcano))
		{
			_volcanoes.Add(volcano);
		}
	}

	public int GetCount()
	{
		// 파괴된 화산은 뺀다.
		_volcanoes.RemoveAll(volcano => volcano == null);
		return _volcanoes.Count;
	}

	public void WakeUp(int activeCount)
	{
		int count = GetCount();
		if (activeCount < 0 || activeCount >= count)
		{
			for (int i = 0; i < count; i++)
			{
				_volcanoes[i].WakeUp();
			}
			return;
		}

		List<VolcanoLoop_Kaius> sleeping = new List<VolcanoLoop_Kaius>(_volcanoes);
		for (int i = 0; i < activeCount; i++)
		{
			int index = Random.Range(0, sleeping.Count);
			sleeping[index].WakeUp();
			sleeping.RemoveAt(index);
		}

		for (int i = 0; i < sleeping.Count; i++)
		{
			sleeping[i].Sleep();
		}
	}
}
