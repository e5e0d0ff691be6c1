/*
 * Holds a sequence number and a name; the second constructor takes both from another instance.
 */
using StringConstants;
using Constants;
using Constants.Data.UI;

public class CharInfo
{
	public int seq;
	public string name;

	public CharInfo (int seq, string name)
	{
		this.seq = seq;
		this.name = name;
	}

	public CharInfo (CharInfo info)
	{	
		this.seq = info.seq;
		this.name = info.name;
	}
}
