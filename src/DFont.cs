/*
 * Wraps a DynamicFont so it can be used as a SpriteFont, and measures text by asking the wrapped
 * Unity font for each character's glyph at the stored size and style, then multiplying by the
 * stored scale. Each glyph's width is its vert.width, or its advance width when vert.width is
 * zero. The first measured character is never multiplied by spacingCoef; every later one is.
 * Characters the font cannot supply add nothing. RemoveUnsupportedCharacters filters text against
 * the inherited charMap.
 */
using System.Text;
using UnityEngine;

public class DFont : SpriteFont {
	/// <summary>
	/// Every measurement reads this object's dynamicFont, dynamicfontSize, dynamicFontStyle and
	/// scale, so changes to it show up in later results.
	/// </summary>
	DynamicFont _dynamicFont;
	public DFont( DynamicFont dynamicFont )
	{
		_dynamicFont = dynamicFont;
	}

 	public override int BaseHeight
 	{
 		get{ return _dynamicFont.BaseFontSize; }
 	}
	
	public override int PixelSize
	{
 		get { return _dynamicFont.pixelSize; }
	}
	
	public override int LineHeight
	{
 		get { return _dynamicFont.LineHeight; }
	}
	
	public override float GetWidth( string str )
	{
		return GetWidth( str, 1.0f );
	}

	/// <summary>
	/// Example with scale 0.5 and spacingCoef 2 for "AB", where the glyph widths are 10 and 12:
	/// 10*0.5 = 5, then 5 + 12*0.5*2 = 17. An empty string returns 0 before any lookup.
	/// </summary>
	public override float GetWidth( string str ,float spacingCoef)
	{
		UnityEngine.CharacterInfo charInfo;
		float w = 0.0f;
		if( str.Length < 1 )
			return 0.0f;
		if( _dynamicFont.dynamicFont.GetCharacterInfo( str[0], out charInfo, _dynamicFont.dynamicfontSize , _dynamicFont.dynamicFontStyle ) )
		{
			if( charInfo.vert.width == 0.0f )
			{
				w = charInfo.width * _dynamicFont.scale;
			}
			else
			{
				w = charInfo.vert.width * _dynamicFont.scale;
			}
		}
		
		for( int i = 1; i < str.Length; ++i )
		{
			if( _dynamicFont.dynamicFont.GetCharacterInfo( str[i], out charInfo, _dynamicFont.dynamicfontSize , _dynamicFont.dynamicFontStyle ) )
			{
				if( charInfo.vert.width == 0.0f )
				{
					w += charInfo.width * _dynamicFont.scale * spacingCoef;
				}
				else
				{
					w += charInfo.vert.width * _dynamicFont.scale * spacingCoef;
				}
			}
		}	
		return w;
	}

	public override float GetWidth( string str, int start, int end )
	{
		return GetWidth(str,start,end,1f);
	}
	
	/// <summary>
	/// Measures str[start..end] inclusive. A start past the end of the string, or an end before
	/// start, gives 0; an end past the last index is clamped, so "hello" with start 1 and end 99
	/// measures "ello".
	/// </summary>
	public override float GetWidth( string str, int start, int end , float spacingCoef)
	{
		UnityEngine.CharacterInfo charInfo;
		float w = 0.0f;
		if( start >= str.Length || end < start )
			return 0.0f;
		end = Mathf.Clamp(end,0,str.Length-1);

		if( _dynamicFont.dynamicFont.GetCharacterInfo( str[start], out charInfo, _dynamicFont.dynamicfontSize , _dynamicFont.dynamicFontStyle ) )
		{
			if( charInfo.vert.width == 0.0f )
			{
				w = charInfo.width * _dynamicFont.scale;
			}
			else
			{
				w = charInfo.vert.width * _dynamicFont.scale;
			}
		}
		for( int i = start+1; i <= end; ++i )
		{
			if( _dynamicFont.dynamicFont.GetCharacterInfo( str[i], out charInfo, _dynamicFont.dynamicfontSize , _dynamicFont.dynamicFontStyle ) )
				if( charInfo.vert.width == 0.0f )
				{
					w += charInfo.width * _dynamicFont.scale * spacingCoef;
				}
				else
				{
					w += charInfo.vert.width * _dynamicFont.scale * spacingCoef;
				}
		}	
		return w;
	}
	
	public override float GetWidth( StringBuilder sb, int start, int end )
	{
		return GetWidth(sb,start,end,1f);
	}
	
	/// <summary>
	/// Same rules as the string range overload, reading characters from the StringBuilder.
	/// </summary>
	public override float GetWidth( StringBuilder sb, int start, int end,float spacingCoef )
	{
		UnityEngine.CharacterInfo charInfo;
		float w = 0.0f;
		if( start >= sb.Length || end < start )
			return 0.0f;
		end = Mathf.Clamp(end,0,sb.Length-1);
		if( _dynamicFont.dynamicFont.GetCharacterInfo( sb[start], out charInfo, _dynamicFont.dynamicfontSize , _dynamicFont.dynamicFontStyle ) )
		{
			if( charInfo.vert.width == 0.0f )
			{
				w = charInfo.width * _dynamicFont.scale;
			}
			else
			{
				w = charInfo.vert.width * _dynamicFont.scale;
			}
		}		
		for( int i = start+1; i <= end; ++i )
		{
			if( _dynamicFont.dynamicFont.GetCharacterInfo( sb[i], out charInfo, _dynamicFont.dynamicfontSize , _dynamicFont.dynamicFontStyle ) )
			{
				if( charInfo.vert.width == 0.0f )
				{
					w += charInfo.width * _dynamicFont.scale * spacingCoef;
				}
				else
				{
					w += charInfo.vert.width * _dynamicFont.scale * spacingCoef;
				}
			}
		}	
		return w;
	}
	
	/// <summary>
	/// prevChar does not change the result; only c is measured, with no spacingCoef.
	/// </summary>
	public override float GetWidth( int prevChar, int c )
	{
		UnityEngine.CharacterInfo charInfo;
		if( _dynamicFont.dynamicFont.GetCharacterInfo( (char)c, out charInfo, _dynamicFont.dynamicfontSize , _dynamicFont.dynamicFontStyle ) )
		{
			if( charInfo.vert.width == 0.0f )
			{
				return charInfo.width * _dynamicFont.scale;
			}
			return charInfo.vert.width * _dynamicFont.scale;
		}
		return 0.0f;
	}
	
	/// <summary>
	/// Unlike GetWidth, this always uses the glyph's width field and never vert.width.
	/// </summary>
	public override float GetAdvance(int c)
	{
		UnityEngine.CharacterInfo charInfo;
		if( _dynamicFont.dynamicFont.GetCharacterInfo( (char)c, out charInfo,  _dynamicFont.dynamicfontSize , _dynamicFont.dynamicFontStyle ) )
		{
			return charInfo.width * _dynamicFont.scale;
		}
		return 0.0f;
	}
	
	/// <summary>
	/// Keeps characters in charMap plus newline, tab and the characters # [ ] ( ) , in their
	/// original order; all others are dropped.
	/// </summary>
	public override string RemoveUnsupportedCharacters(string str)
	{
		StringBuilder returnString = new StringBuilder();
		
		for( int i = 0; i < str.Length; ++i )
		{
			if( charMap.ContainsKey( str[i] ) || 
				str[i] == '\n' || str[i] == '\t' ||
				str[i] == '#' || str[i] == '[' || str[i] == ']' || str[i] == '(' || str[i] == ')' || str[i] == ',' )
			{
				returnString.Append(str[i]);
			}	
		}
		
		return returnString.ToString();		
	}
}
