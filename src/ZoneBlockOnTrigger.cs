/*
 * When a Player body enters this trigger for the first time, records the player and adds each
 * configured nav mesh layer to its agent's walkable mask. Later entries by the same unique code
 * change nothing.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ZoneBlockOnTrigger : MonoBehaviour
{
    /// <summary>
    /// Entries are never removed in this class, so each player is handled at most once for the
    /// trigger's lifetime.
    /// </summary>
    protected List<Player> _enteredPlayers= new List<Player>();

    public Constants.NavMeshLayers[] _OnLayers;

    protected bool _isCallTriggerOn = false;

    protected void OnTriggerEnter(Collider col)
    {
        // A collider without an attached Rigidbody is looked up on its own GameObject.
        Player player = GameUtil.GetBodyObject(col).GetComponent<Player>();
        if (player == null)
            return;

        bool exist = false;
        for(int i=0; i<_enteredPlayers.Count; ++i)
        {
            // Entries that compare equal to null are skipped rather than removed.
            if(_enteredPlayers[i] == null)
                continue;

            if(_enteredPlayers[i]._UniqueCode != player._UniqueCode)
                continue;
            
            exist = true;
            break;
        }

        // A player already matched by unique code returns before the layer loop, so its mask is
        // not changed again.
        if(exist)
            return;

        _enteredPlayers.Add(player);

        if (_OnLayers == null)
            return;

        // Passes true to SetMarkedShift for each listed layer, the opposite flag to the false that
        // ZoneBlockTrigger passes to take layers away.
        for (int i=0; i<_OnLayers.Length; ++i)
	        player._NavAgentController.walkableMask = GameUtil.SetMarkedShift(player._NavAgentController.walkableMask, (int)_OnLayers[i], true);
    }
}
