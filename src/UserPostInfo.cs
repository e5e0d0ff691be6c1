/*
 * Holds the fields of one received note, all set in one step by Init from the seven-argument
 * constructor or from CreateInfo; only the state and attachment values can be changed afterwards.
 */
using UnityEngine;

public class UserPostInfo
{
	private int		_postSeq;				// 쪽지 일련번호
	private int		_state;					// 쪽지 상태
	private int		_attach;				// 쪽지 첨부 여부
	private int		_fromSeq;				// 쪽지 보낸사람 유저 idx
	private string	_fromNick;				// 쪽지 보낸사람 유저 닉
	private string	_text;					// 쪽지 내용
	private string	_date;					// 쪽지 도착시간


    /// <summary>
    /// Leaves the ints at 0 and the strings null until Init is called.
    /// </summary>
    public UserPostInfo() {}
    public UserPostInfo(int postSeq, int state, int attach, int fromSeq, string fromNick, string text, string date)
	{
        Init(postSeq, state, attach, fromSeq, fromNick, text, date);
    }


    public int			PostSeq	{ get { return _postSeq; } }

	public int			State
	{ 
		get { return _state; }
		set { _state = value; }
	}

	public int			Attach
	{ 
		get { return _attach; }
		set { _attach = value; }
	}

	public int			FromSeq		{ get { return _fromSeq; } }
	public string		FromNick	{ get { return _fromNick; } }
	public string		Message		{ get { return _text; } }
	/// <summary>
	/// The arrival time is kept as the string it was given, without parsing.
	/// </summary>
	public string		Date		{ get { return _date; } }


	///////Msg/////////////////////////////////////////////////////////////////////////////////////////////////////////


	public static UserPostInfo CreateInfo(int postSeq, int state, int attach, int fromSeq, string fromNick, string text, string date)
	{
		UserPostInfo newUserPostInfo = new UserPostInfo(postSeq, state, attach, fromSeq, fromNick, text, date);
		return newUserPostInfo;
	}



	/////////Default Method////////////////////////////////////////////////////////////////////////////////////////////////

    
    public void Init(int postSeq, int state, int attach, int fromSeq, string fromNick, string text, string date)
	{
		// Init can be called again on an existing instance, overwriting all seven fields,
		// including those that have no setter.
		_postSeq			= postSeq;
		_state				= state;
		_attach				= attach;
		_fromSeq			= fromSeq;
		_fromNick			= fromNick;
		_text				= text;
		_date				= date;
    }
}
