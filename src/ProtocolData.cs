using System.Collections.Generic;
using Constants.Networks;

/// <summary>
/// The fields of one request. AddData collects them; MakeProtocolField builds DataContainer, the
/// dictionary that WebCommunicator encodes and posts. A request made after login (isLinked, the
/// default) also carries the link value "c" that the login reply handed out (NetworkManager.C).
/// </summary>
public class ProtocolData
{
	public const string LinkField = "c";

	private readonly bool _isLinked;
	private readonly Dictionary<string, object> _fields = new Dictionary<string, object>();

	public Dictionary<string, object> DataContainer { get; private set; }

	public ProtocolData() : this(true)
	{
	}

	public ProtocolData(bool isLinked)
	{
		_isLinked = isLinked;
	}

	/// <summary> A key added twice keeps the later value. </summary>
	public void AddData(string key, object value)
	{
		_fields[key] = value;
	}

	public void MakeProtocolField()
	{
		DataContainer = new Dictionary<string, object>(_fields);

		if (_isLinked && NetworkManager.instance.C != 0)
		{
			DataContainer[LinkField] = NetworkManager.instance.C;
		}
	}
}
