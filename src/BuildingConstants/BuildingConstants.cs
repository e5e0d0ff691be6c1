namespace BuildingConstants
{
	public enum BuildingDirection
	{
		Right = 0,
		Down,
		None,
	}
	/// <summary>
	/// Values are building table codes; the names are labels for those rows.
	/// </summary>
	public enum UniqueBuildingCode
	{
		Portal = 200100001,		// 포탈
		Storage = 200100002,   // 보관함
		Mercenary = 200100003,  // 용병회관
		Pub = 200100004,		// 술집
		PostOffice = 200100005, // 우편국
		JewalryShop = 200100006,    // 보석상
		Blacksmith = 200100007, // 대장간
		Blackmarket = 200100008,    // 암시장
		AucionHouse = 200100009,    // 경매장
		Chirch = 200100010, // 교회
		PetShop = 200100011,    // 펫상점
		Colosseum = 200100015,  // 투기장
	}

}
