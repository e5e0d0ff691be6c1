/*
 * Singleton game object for the square, holding a dictionary of player name UI objects keyed by
 * string and a fixed, read-only spawn position for the hero.
 */
using System.Collections.Generic;
using UnityEngine;

//---------------------------------------------------------------
// 광장 관리자
//---------------------------------------------------------------
public class SquareManager : SingletonGameObjectBase<SquareManager>
{
    Dictionary<string, UISquarePlayerNameBase> _uiNickList = new Dictionary<string, UISquarePlayerNameBase>();
    public readonly Vector3 _HeroSpawnPosition = new Vector3(-0.003504263f, 0.02716699f, 0.1554672f);
}
