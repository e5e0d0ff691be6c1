using System.Collections.Generic;
using UnityEngine;

namespace Constants.Networks
{
	public class ProtocolUtil
	{
		/// <summary>
		/// The reply's data field as a dictionary, or null (and errorLog logged) when it is missing
		/// or not a dictionary.
		/// </summary>
		public static Dictionary<string, object> GetProtocolDataField(Dictionary<string, object> receivedData, string errorLog)
		{
			Dictionary<string, object> dataField = null;
			if (receivedData != null && receivedData.ContainsKey(ProtocolKey.DataField))
			{
				dataField = receivedData[ProtocolKey.DataField] as Dictionary<string, object>;
			}

			if (dataField == null)
			{
				Debug.LogError(errorLog);
			}
			return dataField;
		}
	}
}
