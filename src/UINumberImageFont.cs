/*
 * Shows a number of up to three digits with one sprite per digit place, each loaded from the same
 * resource code. Create loads and parents the three sprites once, then records the ones sprite's
 * width as the digit spacing and the parent's z as the depth. SetNumber splits a value into
 * hundreds, tens and ones, then places and animates the sprites it needs, and Reset hides all
 * three. Create must run before the other methods, because they index the dictionary directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class UINumberImageFont {	
	public enum NumberPosition
	{
		One,
		Ten,
		Hundred,
		PositionMax,
	}
	
	private Dictionary<NumberPosition, PackedSprite> _Numbers;
	
	private float _fontWidth			= 0.0f;
	private float _fontDepth			= 0.0f;

    public UINumberImageFont()
    {
        
    }
	
	public void Create(Transform parent, int loadResourceCode)
	{
		if( parent == null )
		{
			return;
		}
		
		// Init
		if( _Numbers == null )
		{
			_Numbers = new Dictionary<NumberPosition, PackedSprite>();
			
			// Each place loads its own template, so every digit gets a separate sprite. A null
			// load ends setup with the remaining places unfilled.
			for( NumberPosition position = NumberPosition.One; position < NumberPosition.PositionMax; position++ )
			{
                GameObject template = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(loadResourceCode);
				if( template == null )
				{
	                return;
				}

				PackedSprite sprite = template.GetComponent<PackedSprite>();
				if( sprite != null )
				{
	                sprite.transform.parent = parent.transform;
					// The sprite is rotated 270 degrees about z, which is why SetNumber spaces the
					// digits along local y.
					sprite.transform.localRotation = Quaternion.Euler(new Vector3(0,0,1) * 270);
	                sprite.transform.localScale		= Vector3.one;
	
					_Numbers.Add(position, sprite);
				}
			}
			if( _Numbers[NumberPosition.One] != null )
			{
				_fontWidth = _Numbers[NumberPosition.One].width;
			}
			
			_fontDepth = parent.transform.localPosition.z;
		}
	}
	
	public void Reset()
	{
		for( NumberPosition position = NumberPosition.One; position < NumberPosition.PositionMax; position++ )
		{
			_Numbers[position].gameObject.SetActive(false);
		}
	}
	
	
	public void SetNumber(float fNumber)
	{
		if( fNumber > 0.0f )
		{
			// Positive values gain one before truncation, so 4.3 becomes 5.3 and shows 5. A value
			// of 0 or less hides every digit.
			fNumber ++;
		}
		else
		{
			Reset();
			return;
		}
		int iNumber		= (int)fNumber;

		int iMax		= 1;
		for( NumberPosition position = NumberPosition.One; position < NumberPosition.PositionMax; position++ )
		{
			iMax *= 10;
		}
		
		// iMax is 10 raised to the number of places, which is 1000, so any value that reaches 1000
		// here shows 999.
		int iOverNumber	= (int)fNumber / iMax;
		
		int iHundred	= iNumber / 100;
		int iTen		= ( iNumber - (iHundred * 100) ) / 10;
		int iOne		= iNumber - (iHundred * 100 ) - ( iTen * 10 );
		if( iOverNumber > 0 )
		{
			int iMaxive = 9;
			iOne		= iMaxive;
			iTen		= iMaxive;
			iHundred	= iMaxive;
		}
		
		// Digits are centred on the parent. Three digits sit at +w, 0 and -w, two sit at +w/2 and
		// -w/2, and one sits at 0, where w is _fontWidth.
		if( iNumber >= 100 )
		{
			SetShowNumber(new Vector3(0.0f, _fontWidth, _fontDepth), iHundred, NumberPosition.Hundred);
			SetShowNumber(new Vector3(0.0f, 0.0f, _fontDepth), iTen, NumberPosition.Ten);
			SetShowNumber(new Vector3(0.0f, -_fontWidth, _fontDepth), iOne, NumberPosition.One);
		}
		else if( iNumber >= 10 )
		{
			SetShowNumber(new Vector3(0.0f, _fontWidth/2.0f, _fontDepth), iTen, NumberPosition.Ten);
			SetShowNumber(new Vector3(0.0f, -_fontWidth/2.0f, _fontDepth), iOne, NumberPosition.One);
		}
		else
		{
			SetShowNumber(new Vector3(0.0f, 0.0f, _fontDepth), iOne, NumberPosition.One);
		}
	}
	
	private void SetShowNumber(Vector3 pos, int Num, NumberPosition positionalNumber)
	{
		_Numbers[positionalNumber].gameObject.SetActive(true);
		
		_Numbers[positionalNumber].transform.localPosition = pos;
		
		// PlayAnim receives the digit value itself as its index.
		_Numbers[positionalNumber].PlayAnim(Num);
	}
}
