/*
 * Sprite text label whose content comes from localized strings looked up by code. The key field
 * picks the lookup by substring: "description" uses GetMent and "title" uses GetName. Awake loads
 * keyIndex when it is positive, optionally with colour-tag replacement. The Replace methods fill
 * the [NAME] and [DECOLOR] placeholders, and Append and Apply build a text in pieces before
 * assigning it.
 */
using UnityEngine;
using System.Text;

public class UIText : SpriteText {
	enum REPLACE_TYPE {
		NONE = 0,
		COLOR 
	}

	[SerializeField] int keyIndex = 0;
	[SerializeField] REPLACE_TYPE replace = REPLACE_TYPE.NONE;
	StringBuilder _sb;

	[SerializeField] string key = "description";

	protected override void Awake() {
		if( m_awake ) return ;
		base.Awake ();

		// A keyIndex of 0 or below keeps the text as authored.
		if( keyIndex <= 0 ) 
			return;

		if (replace == REPLACE_TYPE.COLOR) {
			ReplaceColor(keyIndex, "[#FFFFFF]");
		} else {
			SetText(keyIndex);
		}
	}

	// 텍스트 설정
	public void SetText(int code) {
		keyIndex = code;
        // "description" is tested first, so a key holding both words uses GetMent. A key with
        // neither word leaves Text unchanged while keyIndex is still updated.
        if (key.Contains("description"))
        {
            Text = LocalizationUtil.GetMent(code);
        }
        else if (key.Contains("title"))
        {
            Text = LocalizationUtil.GetName(code);
        }
	}

    /// <summary>
    /// 컬러 지정하기 옵션부분까지 0~255사이값넣어주기
    /// </summary>
    public void SetFontColor(float r, float g, float b, float a = 255.0f)
    {
        // Example: (255, 128, 0) with the default alpha gives about (1, 0.5, 0, 1).
        this.SetColor(new Color(r/255.0f, g/255.0f, b/255.0f, a / 255.0f));
    }

	public void SetText(int code, string column) {
        key = column;
        SetText(code);
	}

	public void SetTextKey(string column) {
		key = column;
	}

	// 텍스트 교체
	public void ReplaceText(int code, string defColor, params string[] args) {
		keyIndex = code;
		// Reads from the data table with key as the column. [NAME] is replaced first and [DECOLOR]
		// is then handled on the result, and a string without [NAME] still gets [DECOLOR]
		// handling.
		string s = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, key);
		if (s.Contains("[NAME]")) {
			Constants.StringReplace sr = new Constants.StringReplace(s, args);
			if (sr._NewText.Contains("[DECOLOR]")) {
				Constants.FontReplace fr = new Constants.FontReplace(sr._NewText, defColor);
				Text = fr._NewText;
			} else {
				Text = sr._NewText;
			}
		}
		else if (s.Contains("[DECOLOR]")) {
			Constants.FontReplace fr = new Constants.FontReplace(s, defColor);
			Text = fr._NewText;
		}
		else {
			Text = s;
		}
	}

	// 텍스트 교체(인자갯수 상관없이 일정 포맷대로)
	public void ReplaceName(int code, params string[] args) {
		string s = string.Empty;
        if (key.Contains("description"))
        {
            s = LocalizationUtil.GetMent(code);
        }
        else if (key.Contains("title"))
        {
            s = LocalizationUtil.GetName(code);
        }

		// If key contains neither word, s stays empty and the label is cleared.
		if (s.Contains("[NAME]")) {
			Constants.StringReplace sr = new Constants.StringReplace(s, args);
			Text = sr._NewText;
		}
		else 
		{
			Text = s;
		}
	}

	// 텍스트 컬러 교체
	public void ReplaceColor(int code, string defColor) {
		keyIndex = code;
		string s = string.Empty;

        if (key.Contains("description"))
        {
            s = LocalizationUtil.GetMent(code);
        }
        else if (key.Contains("title"))
        {
            s = LocalizationUtil.GetName(code);
        }
		
		if (s.Contains("[DECOLOR]")) {
			Constants.FontReplace fr = new Constants.FontReplace(s, defColor);
			Text = fr._NewText;
		}
		else {
			Text = s;
		}
	}

	public void Append(int code) {
		keyIndex = code;
		if (key.Contains("description")) {
			Append( LocalizationUtil.GetMent(code) );
		}
		else if (key.Contains("title")) {
			Append( LocalizationUtil.GetName(code) );
		}
	}
	public void Append(string str) {
		if( _sb == null )
			_sb	= new StringBuilder();

		_sb.Append(str);
	}
	/// <summary>
	/// Assigns everything appended since the last Apply and empties the buffer. Append must have
	/// run at least once first, since _sb is created there.
	/// </summary>
	public void Apply() {
		Text = _sb.ToString();
		_sb.Length = 0;
	}

}
