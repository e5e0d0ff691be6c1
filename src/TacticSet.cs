using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Component of a tactic prefab (loaded by NpcRootBase.SetTactic): the list of tactics that a
/// monster copies and initialises with itself.
/// </summary>
public class TacticSet : MonoBehaviour
{
	public List<NpcTactic> monsterTactic = new List<NpcTactic>();
}
