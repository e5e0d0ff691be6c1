using UnityEngine;

/// <summary>
/// A ranked player shown as a statue in the village: the character's info and the figure
/// (StatuePlayer) made for it where the village keeps that class's statue.
/// </summary>
public class Statue : CharacterBase
{
	public void SetCharacterInfo(CharacterInfo info)
	{
		SetInfo(info);
	}

	public void CreateActor(Vector3 position, System.Action completeAction)
	{
		CreateActor(position, Quaternion.identity, completeAction);
	}

	public override void CreateActor(Vector3 respawnPos, Quaternion rotation, System.Action completeAction)
	{
		if (_ActorRoot != null)
			return;

		GameObject figure = new GameObject(_Info._Name);
		figure.transform.position = respawnPos;
		figure.transform.rotation = rotation;

		StatuePlayer statuePlayer = figure.AddComponent<StatuePlayer>();
		_ActorRoot = statuePlayer;
		statuePlayer.Setup(this);

		if (completeAction != null)
			completeAction();
	}

	public override void DestroyActor()
	{
		if (_ActorRoot == null)
			return;

		Object.Destroy(_ActorRoot.gameObject);
		_ActorRoot = null;
	}
}
