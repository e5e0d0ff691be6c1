/*
 * Root component of the server list row prefab; GetPrefabPathKey gives the key
 * UIServerListSlotBase loads it by, and InitializeResoucre resets its scale to one.
 */
using UnityEngine;


using GameMessage;
using ProtocolEnum;
using static Constants.Networks.Protocols;

using BestHTTP;

using System.Security.Cryptography;
using Constants;

public class UIServerListSlot : UIContainerRoot
{
    public static int GetPrefabPathKey()
    {
        return 980001;
    }

    // override virtual function, must implement.
    public override void InitializeResoucre()
    {
        transform.localScale = Vector3.one;
    }
}
