/*
 * Holds what a system popup needs before display: title, message, button labels, callbacks,
 * picture index and timeout. Each constructor ends in one of three Init overloads. The code-based
 * one resolves title and message text, then hands off to the button-code overload, which looks up
 * labels; the string overload copies labels as given. Both final overloads apply placeholder
 * replacement to title and message. OtherPlayerRequestPopupInfo adds requester details through
 * SetInfo and uses its own _PathKey.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using StringConstants;


public class SystemPopupInfo : GamePopupInfoBase
{
    public int _uniqueCode;

    public string _title;
    public string _ment;
    /// <summary>
    /// Labels stay empty when a button code is None.
    /// </summary>
    public string _okButonText = string.Empty;
    public string _cancelButtonText = string.Empty;
    public int _mentCode;

    public Action _okEnvent;
    public Action _cancelEvent;
    public Action _timedoutEvent;

    public int _pictureSequence = -1;

    public int _timedout = 0;
    public bool _isDynamicFont = false;

    public SystemPopupInfo(int mentCode, Action okEvent = null, UISystemPopUp.ButtonTextCode okTextCode = UISystemPopUp.ButtonTextCode.OK, string[] texts = null)
    {
        Init(mentCode, okEvent, null, okTextCode, UISystemPopUp.ButtonTextCode.None, null, texts);
    }
    public SystemPopupInfo(int mentCode, Action okEvent, UISystemPopUp.ButtonTextCode okTextCode, int timeOut)
    {
        // okEvent is also passed as the timed-out event, so expiry runs the same action as OK.
        Init(mentCode, okEvent, null, okTextCode, UISystemPopUp.ButtonTextCode.None, null, null, -1, timeOut, okEvent);
    }

    public SystemPopupInfo(int mentCode, Action okEvent, UISystemPopUp.ButtonTextCode okTextCode, string[] titleTextReplaces, string[] mentTextReplaces)
    {
        Init(mentCode, okEvent, null, okTextCode, UISystemPopUp.ButtonTextCode.None, titleTextReplaces, mentTextReplaces);
    }

    public SystemPopupInfo(int mentCode, Action okEvent, Action cancelEvent,
                           UISystemPopUp.ButtonTextCode okTextCode = UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode cancelTextCode = UISystemPopUp.ButtonTextCode.None,
                           string[] titleTextReplace = null, string[] mentTextReplace = null)
    {
        Init(mentCode, okEvent, cancelEvent, okTextCode, cancelTextCode, titleTextReplace, mentTextReplace);
    }

    public SystemPopupInfo(string title, string ment, Action okEvent, Action cancelEvent = null,
                           UISystemPopUp.ButtonTextCode okTextCode = UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode cancelTextCode = UISystemPopUp.ButtonTextCode.None,
                           string[] titleTextReplace = null, string[] mentTextReplace = null, 
                           int pictureSequence = -1, int timedout = 0, Action timedoutEvent = null)
    {
        Init(title, ment, okEvent, cancelEvent, okTextCode, cancelTextCode, titleTextReplace, mentTextReplace, pictureSequence, timedout, timedoutEvent);
    }

    public SystemPopupInfo(string title, string ment, Action okEvent, Action cancelEvent, string okText, string cancelText = "",
                           string[] titleTextReplace = null, string[] mentTextReplace = null, 
                           int pictureSequence = -1, int timedout = 0, Action timedoutEvent = null)
    {
        Init(title, ment, okEvent, cancelEvent, okText, cancelText, titleTextReplace, mentTextReplace, pictureSequence, timedout, timedoutEvent);
    }

    void Init(int mentCode, Action okEvent, Action cancelEvent,
              UISystemPopUp.ButtonTextCode okTextCode, UISystemPopUp.ButtonTextCode cancelTextCode,
              string[] titleTextReplaces, string[] mentTextReplaces, int pictureSequence = -1, int timedout = 0, Action timedoutEvent = null)
    {
        _PathKey = 351193;
       
        _mentCode = mentCode;

        string subTitle, mentText;
        // Positive codes take their title and message from LocalizationUtil. Zero or negative
        // codes use StringConst, with index 1 for the title and 0 for the message.
        if (mentCode > 0)
        {
            subTitle = LocalizationUtil.GetSubTitle(mentCode);
            mentText = LocalizationUtil.GetMent(mentCode);
        }
        else
        {
            // StringConst 우선
            subTitle = StringConst.GetSystemText(mentCode, 1);
            mentText = StringConst.GetSystemText(mentCode, 0);
        }

        Init(subTitle, mentText, okEvent, cancelEvent, okTextCode, cancelTextCode, titleTextReplaces, mentTextReplaces, pictureSequence, timedout, timedoutEvent);

    }

    void Init(string title, string ment, Action okEvent, Action cancelEvent,
                  UISystemPopUp.ButtonTextCode okTextCode, UISystemPopUp.ButtonTextCode cancelTextCode, 
                  string[] titleTextReplaces = null, string[] mentTextReplaces = null, 
                  int pictureSequence = -1, int timedout = 0, Action timedoutEvent = null)
    {
        _PathKey = 351193;
        _title = title;
        _ment = ment;
        _pictureSequence = pictureSequence;
        _timedout = timedout;
        // The timed-out callback is kept only for a positive timeout; with 0 it stays unset on a
        // new object.
        if (_timedout > 0)
        {
            _timedoutEvent = timedoutEvent;
        }
        _okEnvent = okEvent;
        _cancelEvent = cancelEvent;

        if (okTextCode != UISystemPopUp.ButtonTextCode.None)
        {
            // A label is the StringConst text for the enum's integer value, falling back to the
            // enum name when that text is null or empty; e.g. an empty lookup for OK yields "OK".
            _okButonText = StringConst.GetSystemText((int)okTextCode, 0);
            if (string.IsNullOrEmpty(_okButonText))
            {
                _okButonText = okTextCode.ToString();
            }
        }
        if (cancelTextCode != UISystemPopUp.ButtonTextCode.None)
        {
            _cancelButtonText = StringConst.GetSystemText((int)cancelTextCode, 0);
            if (string.IsNullOrEmpty(_cancelButtonText))
            {
                _cancelButtonText = cancelTextCode.ToString();
            }
        }

        // Replacement runs only for a non-empty array, and the title becomes StringReplace's
        // _NewText.
        if (titleTextReplaces != null && titleTextReplaces.Length > 0)
        {
            Constants.StringReplace titleReplace = new Constants.StringReplace(_title, titleTextReplaces);
            _title = titleReplace._NewText;
        }
        if (mentTextReplaces != null && mentTextReplaces.Length > 0)
        {
            Constants.StringReplace mentReplace = new Constants.StringReplace(_ment, mentTextReplaces);
            _ment = mentReplace._NewText;
        }
    }
    /// <summary>
    /// Labels are stored as given, and the timed-out callback is stored whatever the timeout is.
    /// </summary>
    void Init(string title, string ment, Action okEvent, Action cancelEvent,
              string okText, string cancelText, 
              string[] titleTextReplaces = null, string[] mentTextReplaces = null,
              int pictureSequence = -1, int timedout = 0, Action timedoutEvent = null)
    {
        _PathKey = 351193;
        _title = title;
        _ment = ment;
        _pictureSequence = pictureSequence;
        _timedout = timedout;
        _timedoutEvent = timedoutEvent;
        _okEnvent = okEvent;
        _cancelEvent = cancelEvent;
        _okButonText = okText;
        _cancelButtonText = cancelText;

        if (titleTextReplaces != null && titleTextReplaces.Length > 0)
        {
            Constants.StringReplace titleReplace = new Constants.StringReplace(_title, titleTextReplaces);
            _title = titleReplace._NewText;
        }
        if (mentTextReplaces != null && mentTextReplaces.Length > 0)
        {
            Constants.StringReplace mentReplace = new Constants.StringReplace(_ment, mentTextReplaces);
            _ment = mentReplace._NewText;
        }
    }
}

/// <summary>
/// After the base constructor has run its Init, this type sets its own _PathKey.
/// </summary>
public class OtherPlayerRequestPopupInfo : SystemPopupInfo
{
    public string  _name;
    public int     _classCode;
    public int[]   _levels = new int[2];
    public int     _hs;

    public OtherPlayerRequestPopupInfo(string title, string ment, Action okEvent, Action cancelEvent,
                           UISystemPopUp.ButtonTextCode okTextCode, UISystemPopUp.ButtonTextCode cancelTextCode = UISystemPopUp.ButtonTextCode.None,
                           string[] titleTextReplace = null, string[] mentTextReplace = null,
                           int pictureSequence = -1, int timedout = 0, Action timedoutEvent = null)
        : base (title, ment, okEvent, cancelEvent, okTextCode, cancelTextCode, titleTextReplace, mentTextReplace, pictureSequence, timedout, timedoutEvent)
    {
        _PathKey = 351240;
    }

    public void SetInfo(string name, int classCode, int[] levels, int hs)
    {
        _name        = name;
        _classCode   = classCode;
        // Stores the caller's array reference in place of the default two-slot array.
        _levels      = levels;
        _hs          = hs;
    }

}
