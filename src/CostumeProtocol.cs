/*
 * Handles replies by deferring entirely to ProtocolBase.Process and adds no commands of its own.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

public class CostumeProtocol : ProtocolBase 
{
	#region PublicMethod
	public CostumeProtocol()
	{
		
	}

	public override void Process (Dictionary<string, object> receivedData)
	{
		base.Process (receivedData);
	}
	#endregion
}
