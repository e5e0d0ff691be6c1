/*
 * Shows one crafting material: its item icon and an owned/needed count for the current hero.
 * SetResource positions the widget by its index among the recipe's materials, stores the code and
 * amount, then draws the icon and the count. Refresh redraws both so the count follows changes to
 * the inventory.
 */
using UnityEngine;
using System.Text;

public class UIBtnEquipCraftResource : UIContainerRoot
{
	#region Variables
	protected	PackedSprite		_img;
    private     SpriteText  		_txtCount;

	protected	Transform			_slotItem;
    private 	UIItem        		_uiItem;

    protected   int             	_itemCode;
    protected   int             	_amount;

   	protected	float				_startY = -60f;
	protected	float				_deltaY = 50f;
	protected	float				_deltaX = 60f;
	#endregion Variables

	#region Functrion
	public static UIBtnEquipCraftResource Create(Transform parent)
    {
		return CreateChild<UIBtnEquipCraftResource>( 
							parent, 4321, "UIBtnEquipCraftResource"
							, new Vector3(0f, 0f, 0f)
							);
    }
    	
	void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		_img  	  = FindChildComponent<PackedSprite>(transform, "_img");
		_txtCount = FindChildComponent<SpriteText>(_img.transform, "_txtCount");
     	_slotItem = FindChildComponent<Transform>(_img.transform, "_slotItem");
		_uiItem	  = UIItem.Create(_slotItem, Vector2.zero, 0.6f );
	}

	public void SetResource(int index, int totalCount, int itemCode, int amount)
    {
		transform.localPosition = GetPosition(index, totalCount);

        _itemCode = itemCode;
        _amount   = amount;

		SetImage();
        CheckAmount();
    }
    
    public void SetImage()
    {
		_uiItem.SetData(_itemCode,0 );
    }
    
    public void CheckAmount()
    {    
        StringBuilder sb = new StringBuilder();
        ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _itemCode);
        if( item != null )
        {
            // If the hero owns fewer than needed, a red colour tag is added first; otherwise the
            // tag is white. "N0" adds group separators, so owning 1500 of 2000 shows a red
            // "1,500/2,000".
            if( item._Amount < _amount )
                sb.Append( "[#FF3430]" );
            else
                sb.Append( "[#FFFFFF]" );

            sb.Append( item._Amount.ToString("N0") );
            sb.Append( "/" );
            sb.Append( _amount.ToString("N0"));
        }
        else
        {
            // A material the hero does not own at all counts as zero and is always shown in red.
            sb.Append( "[#FF3430]0/" );
            sb.Append( _amount.ToString("N0") );
        }
        _txtCount.Text = sb.ToString();
        sb.Length = 0;
        // The length includes the nine-character colour tag. So "[#FFFFFF]5/10" (13 characters)
        // keeps size 23, while "[#FFFFFF]1,500/2,000" (20 characters) shrinks to size 17.
        if (_txtCount.Text.Length > 16)
        	_txtCount.SetCharacterSize(17f);
        else
        	_txtCount.SetCharacterSize(23f);

    }
    
	protected Vector3 GetPosition(int index, int totalCount)
	{
		// There are layouts for one to four materials. One or two sit in a row at y -60, and three
		// or four form two rows at y -10 and -110 with x at ±60. For example, three materials go
		// to (-60,-10), (60,-10) and (0,-110).
		switch(totalCount)
		{
		case 1:
			{
				switch(index)
				{
				case 0:
					return new Vector3(0f, _startY, -10f);
				default:
					return new Vector3(0f, 0f, -10f);
				}
			}
		case 2:
			{
				switch(index)
				{
				case 0:
					return new Vector3(-_deltaX, _startY, -10f);
				case 1:
					return new Vector3(_deltaX, _startY, -10f);
				default:
					return new Vector3(0f, 0f, -10f);
				}
			}
		case 3:
			{
				switch(index)
				{
				case 0:
					return new Vector3(-_deltaX, _startY+_deltaY, -10f);
				case 1:
					return new Vector3(_deltaX, _startY+_deltaY, -10f);
				case 2:
					return new Vector3(0f, _startY-_deltaY, -10f);
				default:
					return new Vector3(0f, 0f, -10f);
				}
			}
		case 4:
			{
				switch(index)
				{
				case 0:
					return new Vector3(-_deltaX, _startY+_deltaY, -10f);
				case 1:
					return new Vector3(_deltaX, _startY+_deltaY, -10f);
				case 2:
					return new Vector3(-_deltaX, _startY-_deltaY, -10f);
				case 3:
					return new Vector3(_deltaX, _startY-_deltaY, -10f);
				default:
					return new Vector3(0f, 0f, -10f);
				}
			}
		}
		// An index outside its layout falls back to (0,0,-10), and a material count outside 1 to 4
		// falls back to the origin with z 0.
		return new Vector3(0f, 0f, 0f);
	}

	public override void Refresh()
	{
		SetImage();
		CheckAmount();
	}
	#endregion Functrion
}
