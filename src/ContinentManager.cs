using System;
using System.Collections;
using UnityEngine;



/// <summary>
/// Singleton that maps the device's two-letter country code to a numeric regional group. The lookup
/// is resolved once and cached.
/// </summary>
public class ContinentManager : SingletonGameObjectBase<ContinentManager>
{
	//";아시아
	//";유럽
	//";북아메리카
	//";아프리카
	//";오세아니아
	//";기타 (AQ : 남극 등)


	private const int Asia = 1;
	private const int Europe = 3;
	private const int NorthAmerica = 2;
	private const int Africa = 3;
	private const int Oceania = 1;
	private const int Etc = 1;

	Hashtable continentMap = new Hashtable();
	/// <summary>
	/// Fills the table once on wake. Hashtable.Add throws ArgumentException on a repeated key, so
	/// every code below must appear only once. Keys are upper-case because the lookup upper-cases
	/// the device code before searching.
	/// </summary>
	protected override void _Awake()
	{
		continentMap.Add( "AF", Asia); //아시아
		continentMap.Add( "AL", Europe); //유럽
		continentMap.Add( "DZ", Africa); //아프리카
		continentMap.Add( "AS", Oceania); //오세아니아
		continentMap.Add( "AD", Europe); //유럽
		continentMap.Add( "AO", Africa); //아프리카
		continentMap.Add( "AI", NorthAmerica); // "북아메리카";
		continentMap.Add( "AQ", Etc); //";기타 (AQ : 남극 등)
		continentMap.Add( "AG", NorthAmerica); //";북아메리카";
		// South American countries, like this one, are filed under NorthAmerica. Their trailing
		// comment names the continent, but the stored group is the NorthAmerica value, 2.
		continentMap.Add( "AR", NorthAmerica); //";남부 아메리카
		continentMap.Add( "AM", Asia); //";아시아
		continentMap.Add( "AW", NorthAmerica); //";북아메리카";
		continentMap.Add( "AU", Oceania); //;";오세아니아
		continentMap.Add( "AT", Europe); //";유럽
		continentMap.Add( "AZ", Asia); //;";아시아
		continentMap.Add( "BS", NorthAmerica); //;";북아메리카";
		continentMap.Add( "BH", Asia); //;";아시아";
		continentMap.Add( "BD", Asia); //;";아시아";
		continentMap.Add( "BB", NorthAmerica); //;";북아메리카";
		continentMap.Add( "BY", Europe); //;";유럽";
		continentMap.Add( "BE", Europe); //;";유럽";
		continentMap.Add( "BZ", NorthAmerica); //;";북아메리카";
		continentMap.Add( "BJ", Africa); //;";아프리카";
		continentMap.Add( "BM", NorthAmerica); //;";북아메리카";
		continentMap.Add( "BT", Asia); //;";아시아";
		continentMap.Add( "BO", NorthAmerica); //;";남부 아메리카";
		continentMap.Add( "BA", Europe); //;";유럽";
		continentMap.Add( "BW", Africa); //;";아프리카";
		continentMap.Add( "BR", NorthAmerica); //;";남부 아메리카";
		continentMap.Add( "IO", Asia); //;";아시아";
		continentMap.Add( "VG", NorthAmerica); //;";북아메리카";
		continentMap.Add( "BN", Asia); //;";아시아";
		continentMap.Add( "BG", Europe); //;";유럽";
		continentMap.Add( "BF", Africa); //;";아프리카";
		continentMap.Add( "BI", Africa); //;";아프리카";
		continentMap.Add( "KH", Asia); //;";아시아";
		continentMap.Add( "CM", Africa); //;";아프리카";
		continentMap.Add( "CA", NorthAmerica); //;";북아메리카";
		continentMap.Add( "CV", Africa); //;";아프리카";
		continentMap.Add( "KY", NorthAmerica); //;";북아메리카";
		continentMap.Add( "CF", Africa); //;";아프리카";
		continentMap.Add( "TD", Africa); //;";아프리카";
		continentMap.Add( "CL", NorthAmerica); //;";남부 아메리카";
		continentMap.Add( "CN", Asia); //;";아시아";
		continentMap.Add( "CX", Asia); //;";아시아";
		continentMap.Add( "CC", Asia); //;";아시아";
		continentMap.Add( "CO", NorthAmerica); //;";남부 아메리카";
		continentMap.Add( "KM", Africa); //;";아프리카";
		continentMap.Add( "CK", Oceania); //;";오세아니아
		continentMap.Add( "CR", NorthAmerica); //;";북아메리카";
		continentMap.Add( "HR", Europe); //;";유럽";
		continentMap.Add( "CU", NorthAmerica); //;";북아메리카";
		continentMap.Add( "CW", NorthAmerica); //;";북아메리카";
		continentMap.Add( "CY", Europe); //;";유럽";
		continentMap.Add( "CZ", Europe); //;";유럽";
		continentMap.Add( "CD", Africa); //;";아프리카";
		continentMap.Add( "DK", Europe); //;";유럽";
		continentMap.Add( "DJ", Africa); //;";아프리카";
		continentMap.Add( "DM", NorthAmerica); //;";북아메리카";
		continentMap.Add( "DO", NorthAmerica); //;";북아메리카";
		continentMap.Add( "TL", Asia); //;";아시아";
		continentMap.Add( "EC", NorthAmerica); //;";남부 아메리카";
		continentMap.Add( "EG", Africa); //;";아프리카";
		continentMap.Add( "SV", NorthAmerica); //;";북아메리카";
		continentMap.Add( "GQ", Africa); //;";아프리카";
		continentMap.Add( "ER", Africa); //;";아프리카";
		continentMap.Add( "EE", Europe); //;";유럽";
		continentMap.Add( "ET", Africa); //;";아프리카";
		continentMap.Add( "FK", NorthAmerica); //;";남부 아메리카";
		continentMap.Add( "FO", Europe); //;";유럽";
		continentMap.Add( "FJ", Oceania); //;";오세아니아
		continentMap.Add( "FI", Europe); //;";유럽";
		continentMap.Add( "FR", Europe); //;";유럽";
		continentMap.Add( "PF", Oceania); //;";오세아니아
		continentMap.Add( "GA", Africa); //;";아프리카";
		continentMap.Add( "GM", Africa); //;";아프리카";
		continentMap.Add( "GE", Asia); //;";아시아";
		continentMap.Add( "DE", Europe); //;";유럽";
		continentMap.Add( "GH", Africa); //;";아프리카";
		continentMap.Add( "GI", Europe); //;";유럽";
		continentMap.Add( "GR", Europe); //;";유럽";
		continentMap.Add( "GL", NorthAmerica); //;";북아메리카";
		continentMap.Add( "GD", NorthAmerica); //;";북아메리카";
		continentMap.Add( "GU", Oceania); //;";오세아니아
		continentMap.Add( "GT", NorthAmerica); //;";북아메리카";
		continentMap.Add( "GG", Europe); //;";유럽";
		continentMap.Add( "GN", Africa); //;";아프리카";
		continentMap.Add( "GW", Africa); //;";아프리카";
		continentMap.Add( "GY", NorthAmerica); //;";남부 아메리카";
		continentMap.Add( "HT", NorthAmerica); //;";북아메리카";
		continentMap.Add( "HN", NorthAmerica); //;";북아메리카";
		continentMap.Add( "HK", Asia); //;";아시아";
		continentMap.Add( "HU", Europe); //;";유럽";
		continentMap.Add( "IS", Europe); //;";유럽";
		continentMap.Add( "IN", Asia); //;";아시아";
		continentMap.Add( "ID", Asia); //;";아시아";
		continentMap.Add( "IR", Asia); //;";아시아";
		continentMap.Add( "IQ", Asia); //;";아시아";
		continentMap.Add( "IE", Europe); //;";유럽";
		continentMap.Add( "IM", Europe); //;";유럽";
		continentMap.Add( "IL", Asia); //;";아시아";
		continentMap.Add( "IT", Europe); //;";유럽";
		continentMap.Add( "CI", Africa); //";아프리카";
		continentMap.Add( "JM", NorthAmerica); //;";북아메리카";
		continentMap.Add( "JP", Asia); //;";아시아";
		continentMap.Add( "JE", Europe); //;";유럽";
		continentMap.Add( "JO", Asia); //;";아시아";
		continentMap.Add( "KZ", Asia); //;";아시아";
		continentMap.Add( "KE", Africa); //;";아프리카";
		continentMap.Add( "KI", Asia); //;";아시아";
		continentMap.Add( "XK", Europe); //;";유럽";
		continentMap.Add( "KW", Asia); //;";아시아";
		continentMap.Add( "KG", Asia); //;";아시아";
		continentMap.Add( "LA", Asia); //;";아시아";
		continentMap.Add( "LV", Europe); //;";유럽";
		continentMap.Add( "LB", Asia); //;";아시아";
		continentMap.Add( "LS", Africa); //;";아프리카";
		continentMap.Add( "LR", Africa); //;";아프리카";
		continentMap.Add( "LY", Africa); //;";아프리카";
		continentMap.Add( "LI", Europe); //;";유럽";
		continentMap.Add( "LT", Europe); //;";유럽";
		continentMap.Add( "LU", Europe); //;";유럽";
		continentMap.Add( "MO", Asia); //;";아시아";
		continentMap.Add( "MK", Europe); //;";유럽";
		continentMap.Add( "MG", Africa); //;";아프리카";
		continentMap.Add( "MW", Africa); //;";아프리카";
		continentMap.Add( "MY", Asia); //;";아시아";
		continentMap.Add( "MV", Asia); //;";아시아";
		continentMap.Add( "ML", Africa); //;";아프리카";
		continentMap.Add( "MT", Europe); //;";유럽";
		continentMap.Add( "MH", Oceania); //;";오세아니아
		continentMap.Add( "MR", Africa); //;";아프리카";
		continentMap.Add( "MU", Africa); //;";아프리카";
		continentMap.Add( "YT", Africa); //;";아프리카";
		continentMap.Add( "MX", NorthAmerica); //;";북아메리카";
		continentMap.Add( "FM", Oceania); //;";오세아니아
		continentMap.Add( "MD", Europe); //;";유럽";
		continentMap.Add( "MC", Europe); //;";유럽";
		continentMap.Add( "MN", Asia); //;";아시아";
		continentMap.Add( "ME", Europe); //;";유럽";
		continentMap.Add( "MS", NorthAmerica); //;";북아메리카";
		continentMap.Add( "MA", Africa); //;";아프리카";
		continentMap.Add( "MZ", Africa); //;";아프리카";
		continentMap.Add( "MM", Asia); //;";아시아";
		continentMap.Add( "NA", Africa); //;";아프리카";
		continentMap.Add( "NR", Oceania); //;";오세아니아
		continentMap.Add( "NP", Asia); //;";아시아";
		continentMap.Add( "NL", Europe); //;";유럽";
		continentMap.Add( "AN", NorthAmerica); //;";북아메리카";
		continentMap.Add( "NC", Oceania); //;";오세아니아
		continentMap.Add( "NZ", Oceania); //;";오세아니아
		continentMap.Add( "NI", NorthAmerica); //;";북아메리카";
		continentMap.Add( "NE", Africa); //;";아프리카";
		continentMap.Add( "NG", Africa); //;";아프리카";
		continentMap.Add( "NU", Oceania); //;";오세아니아
		continentMap.Add( "KP", Asia); //;";아시아";
		continentMap.Add( "MP", Oceania); //;";오세아니아
		continentMap.Add( "NO", Europe); //;";유럽";
		continentMap.Add( "OM", Asia); //;";아시아";
		continentMap.Add( "PK", Asia); //;";아시아";
		continentMap.Add( "PW", Oceania); //;";오세아니아
		continentMap.Add( "PS", Asia); //;";아시아";
		continentMap.Add( "PA", NorthAmerica); //;";북아메리카";
		continentMap.Add( "PG", Oceania); //;";오세아니아
		continentMap.Add( "PY", NorthAmerica); //;";남부 아메리카";
		continentMap.Add( "PE", NorthAmerica); //;";남부 아메리카";
		continentMap.Add( "PH", Asia); //;";아시아";
		continentMap.Add( "PN", Oceania); //;";오세아니아
		continentMap.Add( "PL", Europe); //;";유럽";
		continentMap.Add( "PT", Europe); //;";유럽";
		continentMap.Add( "PR", NorthAmerica); //;";북아메리카";
		continentMap.Add( "QA", Asia); //;";아시아";
		continentMap.Add( "CG", Africa); //;";아프리카";
		continentMap.Add( "RE", Africa); //;";아프리카";
		continentMap.Add( "RO", Europe); //;";유럽";
		continentMap.Add( "RU", Europe); //;";유럽";
		continentMap.Add( "RW", Africa); //;";아프리카";
		continentMap.Add( "BL", NorthAmerica); //;";북아메리카";
		continentMap.Add( "SH", Europe); //;";유럽";
		continentMap.Add( "KN", NorthAmerica); //;";북아메리카";
		continentMap.Add( "LC", NorthAmerica); //;";북아메리카";
		continentMap.Add( "MF", NorthAmerica); //;";북아메리카";
		continentMap.Add( "PM", NorthAmerica); //;";북아메리카";
		continentMap.Add( "VC", NorthAmerica); //;";북아메리카";
		continentMap.Add( "WS", Oceania); //;";오세아니아
		continentMap.Add( "SM", Europe); //;";유럽";
		continentMap.Add( "ST", Europe); //;";유럽";
		continentMap.Add( "SA", Asia); //;";아시아";
		continentMap.Add( "SN", Africa); //;";아프리카";
		continentMap.Add( "RS", Europe); //;";유럽";
		continentMap.Add( "SC", Europe); //;";유럽";
		continentMap.Add( "SL", Africa); //;";아프리카";
		continentMap.Add( "SG", Asia); //;";아시아";
		continentMap.Add( "SX", NorthAmerica); //;";북아메리카";
		continentMap.Add( "SK", Europe); //;";유럽";
		continentMap.Add( "SI", Europe); //;";유럽";
		continentMap.Add( "SB", Oceania); //;";오세아니아
		continentMap.Add( "SO", Africa); //;";아프리카";
		continentMap.Add( "ZA", Africa); //;";아프리카";
		continentMap.Add( "KR", Asia); //;";아시아";
		continentMap.Add( "SS", Africa); //;";아프리카";
		continentMap.Add( "ES", Europe); //;";유럽";
		continentMap.Add( "LK", Asia); //;";아시아";
		continentMap.Add( "SD", Africa); //;";아프리카";
		continentMap.Add( "SR", NorthAmerica); //;";남부 아메리카";
		continentMap.Add( "SJ", Africa); //;";아프리카";
		continentMap.Add( "SZ", Africa); //;";아프리카";
		continentMap.Add( "SE", Europe); //;";유럽";
		continentMap.Add( "CH", Europe); //;";유럽";
		continentMap.Add( "SY", Asia); //;";아시아";
		continentMap.Add( "TW", Asia); //;";아시아";
		continentMap.Add( "TJ", Asia); //;";아시아";
		continentMap.Add( "TZ", Africa); //;";아프리카";
		continentMap.Add( "TH", Asia); //;";아시아";
		continentMap.Add( "TG", Africa); //;";아프리카";
		continentMap.Add( "TK", Oceania); //;";오세아니아
		continentMap.Add( "TO", Oceania); //;";오세아니아
		continentMap.Add( "TT", NorthAmerica); //;";북아메리카";
		continentMap.Add( "TN", Africa); //;";아프리카";
		continentMap.Add( "TR", Asia); //;";아시아";
		continentMap.Add( "TM", Asia); //;";아시아";
		continentMap.Add( "TC", NorthAmerica); //;";북아메리카";
		continentMap.Add( "TV", Oceania); //;";오세아니아
		continentMap.Add( "VI", NorthAmerica); //;";북아메리카";
		continentMap.Add( "UG", Africa); //;";아프리카";
		continentMap.Add( "UA", Europe); //;";유럽";
		continentMap.Add( "AE", Asia); //;";아시아";
		continentMap.Add( "GB", Europe); //;";유럽";
		continentMap.Add( "US", NorthAmerica); //;";북아메리카";
		continentMap.Add( "UY", NorthAmerica); //;";남부 아메리카";
		continentMap.Add( "UZ", Asia); //;";아시아";
		continentMap.Add( "VU", Oceania); //;";오세아니아
		continentMap.Add( "VA", Europe); //;";유럽";
		continentMap.Add( "VE", NorthAmerica); //;";남부 아메리카";
		continentMap.Add( "VN", Asia); //;";아시아";
		continentMap.Add( "WF", Oceania); //;";오세아니아
		continentMap.Add( "EH", Africa); //;";아프리카";
		continentMap.Add( "YE", Asia); //;";아시아";
		continentMap.Add( "ZM", Africa); //;";아프리카";
		continentMap.Add( "ZW", Africa); //;";아프리카";
	}

	/// <summary>
	/// -1 marks "not resolved yet". Every group value above is positive, so a resolved index can
	/// never be mistaken for the sentinel.
	/// </summary>
	int myContinentIndex = -1;
	/// <summary>
	/// Returns the cached group. Only the first call reads the device country, so a country change
	/// later in the session is not picked up.
	/// </summary>
	public int GetMyContinentIndex()
	{
		if (myContinentIndex == -1){

			//로컬 국가
			string nativeCountryCode = SingletonGameObjectBase<NativeManager>.Instance.GetCountry().ToUpper();
			if (continentMap.Contains(nativeCountryCode)){

				myContinentIndex = (int)continentMap[nativeCountryCode];
			}
			else
			{
				//기본은 한국으로 지역구분
				myContinentIndex = (int)continentMap["KR"];
			}

			// The table is emptied after the first resolve because the cached index makes it
			// unnecessary. Any later direct lookup in continentMap will find nothing, so reads
			// must go through the cache.
			continentMap.Clear();
		}

		return myContinentIndex;
	}
}
