/*
 * Plain holder for a special attendance entry: its type (none, new or comeback), a count, and
 * start and end dates kept as strings. Each value is set through its own setter and is read-only
 * from outside.
 */
using UnityEngine;

public class SpecialAttend {

	public enum AttendType
	{
		None = 0,
		New = 1,
		Comeback = 2,
	}

	public AttendType _AttendType { get; protected set; }
	public int _Count { get; protected set; }
	public string _StartDate { get; protected set; }
	public string _EndDate { get; protected set; }

	public void SetAttendType( AttendType attendType )
	{
		_AttendType = attendType;
	}
	public void SetCount( int count )
	{
		_Count = count;
	}
	public void SetStartDate(string date)
	{
		_StartDate = date;
	}
	public void SetEndDate(string date)
	{
		_EndDate = date;
	}
}
