using UnityEngine;

/// <summary>
/// A ranked player's statue in the village: the player's character (its info set by
/// SetCharacterInfo) built as a StatuePlayer at the statue's place.
/// </summary>
public class Statue : CharacterBase
{
	public void SetCharacterInfo(CharacterInfo info)
	{
		SetInfo(info);
	}

	public void CreateActor(Vector3 position, System.Action completeAction)
	{
		if (_ActorRoot != null)
			return;

		GameObject statueObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(4004) as GameObject;
		if (statueObject == null)
			return;

		_ActorRoot = statueObject.GetComponent<StatuePlayer>();
		if (_ActorRoot == null)
			return;

		SingletonGameObjectBase<ObjectManager>.Instance.AddObject(0, _ActorRoot, false);
		statueObject.name = _info._Name;
		_ActorRoot.SetSpawnTransform(position, Quaternion.identity);
		_ActorRoot.PrepareAssets();
		_ActorRoot.Setup(this);
		_ActorRoot.Spawn();

		if (completeAction != null)
			completeAction();
	}

	public override void DestroyActor()
	{
		if (_ActorRoot == null)
			return;

		SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject(_ActorRoot._UniqueCode);
		_ActorRoot = null;
	}
}
