using LitJson;

/// <summary>
/// Turns the player's nearby announcement into the JSON text sent to the devices around, and
/// the text received back into a NearbyUserData.
/// </summary>
public class NearbyJsonManager : SingletonBase<NearbyJsonManager>
{
	public NearbyUserData InitNearbyJsonData(int userSeq, int charSeq, int level, int paragonLevel, string name, int classCode, int friendCount, int hs, uint vip)
	{
		return new NearbyUserData(userSeq, charSeq, level, paragonLevel, name, classCode, friendCount, hs, vip);
	}

	public string NearbyToJson(NearbyUserData data)
	{
		return JsonMapper.ToJson(data);
	}

	public NearbyUserData JsonToNearby(string json)
	{
		return JsonMapper.ToObject<NearbyUserData>(json);
	}
}
