/*
 * Holds only an enum of two numeric failure codes for a party process.
 */
using UnityEngine;

public class FriendPartyProcess 
{
    public enum FailedType
    {
        FailedState = 920802003,
        NoClearStage = 920802009,
    }
}
