using UnityEngine;

/// <summary>
/// A ranked player's statue in the village: the player's character built as a dummy (like a
/// puppet, without a user) standing at the statue's place.
/// </summary>
public class Statue : Puppet
{
	public void SetCharacterInfo(CharacterInfo info)
	{
		SetInfo(info);
	}

	public void CreateActor(Vector3 position, System.Action completeAction)
	{
		CreateActor(true, position, Quaternion.identity, completeAction);
	}
}
