/*
 * Manages one slot in a storage grid. It places itself by index and shows an item's picture and
 * grade; for equipment it also shows an equip-state badge, a required-level cover, evolution
 * markers and a level progress bar. Overlays other than the button, background and item picture
 * are loaded from prefabs only when first needed and parented under _imgBagBg, so each setter
 * checks for null and creates the overlay before use. SetItem is the entry point: it records the
 * item and the open flag, then either SetSlot redraws the overlays or ResetSlot hides them while
 * keeping them for reuse.
 */
using UnityEngine;
using System.Text;

public class UIBtnStorage : UIContainerRoot
{
    //define control
    protected UIButton   _btnBagBg;
    public PackedSprite _imgBagBg;
    protected PackedSprite _imgGrade;
    protected PackedSprite _imgEvolveBg;
    /// <summary>
    /// Three markers found by name inside the evolution overlay; null until CreateImgEvolve runs.
    /// </summary>
    protected PackedSprite[] _imgEvolveGrade;
    protected UIProgressBar _barCompose;
    protected PackedSprite _imgState;
    protected PackedSprite _imgCheck;
    protected PackedSprite _imgDisableBg;
    /// <summary>
    /// Lives inside the disable overlay, so it is null until CreateImgDisable runs.
    /// </summary>
    protected SpriteText _txtLevel;
    protected SimpleSprite _imgItem;
    
    public ItemBase _curItem;
    public UIStorage    _parent;
    /// <summary>
    /// True when the slot is open; it picks the background animation and decides whether tapping an
    /// empty slot plays a sound.
    /// </summary>
    public bool         _isOpenSlot = false;

    /// <summary>
    /// Number of evolution markers the overlay holds.
    /// </summary>
    protected int _evolveCount = 3;
    /// <summary>
    /// Grid columns; indexes wrap to a new row every four slots.
    /// </summary>
    protected int _slotCount = 4;
    /// <summary>
    /// Local position of slot 0; each column moves by _slotPosX and each row by _slotPosY.
    /// </summary>
    protected float _defaultSlotPosX = -130f;
    protected float _defaultSlotPosY = 210f;
    protected float _slotPosX = 89f;
    protected float _slotPosY = -89f;

    //define method
    //static method
    public static string GetDefaultName()
    {
        return "UIBtnStorage";
    }
    
    /// <summary>
    /// Loads the slot prefab and sets it up; parent must carry a UIStorage component, which becomes
    /// _parent.
    /// </summary>
    public static UIBtnStorage Create(int index, Transform target, Transform parent)
    {
        GameObject prefab = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351028);
        UIBtnStorage ret = prefab.GetComponent<UIBtnStorage>();
        ret.Setup( index, target, parent );

        return ret;
    }
    
    //unity event
    void Awake()
    {
        SetChild();
    }
    
    //control method
    protected void SetChild()
    {
        _btnBagBg = AddInputDelegate<UIButton>( transform, "_btnBagBg", OnClickBagBg );
        _imgBagBg = FindChildComponent<PackedSprite>( _btnBagBg.transform, "_imgBagBg" );
        _imgItem = FindChildComponent<SimpleSprite>( _imgBagBg.transform, "_imgItem" );
    }

    public void Setup( int index, Transform target, Transform parent )
    {
        transform.parent = target;
        transform.localScale = new Vector3( 1f, 1f, 1f );
        _parent = parent.GetComponent<UIStorage>();
        

        SetPosition( index );
    }

    public void SetItem( ItemBase items, bool isOpen )
    {
        _isOpenSlot = isOpen;
        _curItem = items;

        // Open slots play background animation 0 and closed ones play 1, whether or not they hold
        // an item.
        _imgBagBg.PlayAnim( isOpen ? "0" : "1" );

        if ( _curItem != null ) {
            SetSlot();
        } else {
            ResetSlot();
        }
    }

    public void SetSlot()
    {
        // The cover and check are hidden first; SetState or SetNeedLevel below may show the cover
        // again for this item.
        if ( _imgDisableBg != null ) {
            _imgDisableBg.gameObject.SetActive( false );
        }

        if ( _imgCheck != null ) {
            _imgCheck.gameObject.SetActive( false );
        }

        SetImg();
        SetGrade();

        // Only equipment gets the state badge, level cover, progress bar and evolution markers;
        // other items hide the badge and the evolution overlay.
        if ( _curItem._ItemTableInfo.IsEquipmentItem ) {
            SetState();
            SetNeedLevel( _curItem._ItemCode );
            // SetCompose runs before SetEvolve: if it has to create the evolution overlay it hides
            // every marker, and SetEvolve then turns on the markers the item has.
            SetCompose( _curItem );
            
            SetEvolve( _curItem._ItemCode );
        } else {
            if ( _imgState != null ) {
                _imgState.gameObject.SetActive( false );
            }

            if ( _imgEvolveBg != null ) {
                _imgEvolveBg.gameObject.SetActive( false );
            }
        }
    }

    public void SetImg()
    {
        int pathKey = UIConstants.UIConst.GetItemImagePathKey( _curItem._ItemCode );

        // A non-positive key leaves the current item sprite unchanged.
        if ( pathKey > 0 ) {
            ChangeSimpleSprite( _imgItem, pathKey, 75, 75 );
        }
    }

    public void SetGrade()
    {
        if ( _imgGrade == null ) {
            CreateImgGrade();
        }

        if ( _imgGrade != null ) {
            _imgGrade.gameObject.SetActive( true );
            // The grade overlay's animation is named by the grade number, e.g. grade 3 plays 3.
            _imgGrade.PlayAnim( _curItem._ItemTableInfo.GradeInt.ToString());
        }
    }

    public void SetState()
    {
        if ( _imgState == null ) {
            CreateImgState();
        }

        // An equipable item is compared with what the hero wears in the same part; any other item
        // gets the cover and no badge.
        if ( _curItem._ItemTableInfo.IsEquipable() == true ) {
            EquipmentItem item = SingletonBase<ItemManager>.Instance.GetEquipParts( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _curItem._ItemTableInfo.EquipParts );

            // Nothing is worn in that part, so the badge plays 0.
            if ( item == null ) {
                _imgState.gameObject.SetActive( true );
                _imgState.transform.localPosition = new Vector3( -30f, 25f, -60f );
                _imgState.PlayAnim( "0" );
            } else {
                EquipmentItem equipItem = _curItem as EquipmentItem;
                int defaultMaxGear = equipItem.GetMaxGearValue();
                int equippedMaxGear = item.GetMaxGearValue();

                // A matching item sequence means this is the worn item itself, shown with badge 2
                // at a slightly different position.
                if( equipItem._ItemSequence == item._ItemSequence ) {
                    _imgState.gameObject.SetActive( true );
                    _imgState.transform.localPosition = new Vector3( -23f, 23f, -60f );
                    _imgState.PlayAnim( "2" );
                } else {
                    // Accessories get no comparison badge when a different one is worn.
                    if ( _curItem._ItemTableInfo.IsAccessory == true ) {
                        _imgState.gameObject.SetActive( false );
                        return;
                    }

                    // Compares GetMaxGearValue of the worn item and of this one. Worn higher plays
                    // 1, this one higher plays 0 (the same badge as an empty part), and equal
                    // values hide the badge; e.g. worn 120 against 100 plays 1.
                    if ( equippedMaxGear > defaultMaxGear ) {
                        _imgState.gameObject.SetActive( true );
                        _imgState.transform.localPosition = new Vector3( -30f, 25f, -60f );
                        _imgState.PlayAnim( "1" );
                    } else if ( equippedMaxGear < defaultMaxGear ) {
                        _imgState.gameObject.SetActive( true );
                        _imgState.transform.localPosition = new Vector3( -30f, 25f, -60f );
                        _imgState.PlayAnim( "0" );
                    } else {
                        _imgState.gameObject.SetActive( false );
                    }
                }
            }
        } else {
            if ( _imgDisableBg == null ) {
                CreateImgDisable();
            }

            _imgDisableBg.gameObject.SetActive( true );
            // The level text is cleared so an unequipable item shows the cover without a level.
            _txtLevel.Text = string.Empty;

            if ( _imgState == null ) {
                CreateImgState();
            }

            _imgState.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Hides every overlay that exists and clears the item sprite; the overlays are kept for the
    /// next SetItem.
    /// </summary>
    public void ResetSlot()
    {
        if ( _imgGrade != null ) {
            _imgGrade.gameObject.SetActive( false );
        }

        if ( _imgEvolveBg != null ) {
            _imgEvolveBg.gameObject.SetActive( false );
        }

        if ( _imgState != null ) {
            _imgState.gameObject.SetActive( false );
        }

        if ( _imgCheck != null ) {
            _imgCheck.gameObject.SetActive( false );
        }

        if ( _imgDisableBg != null ) {
            _imgDisableBg.gameObject.SetActive( false );
        }

        ClearSimpleSprite( _imgItem );
    }

    // stroage에서만 사용한다.
    protected void OnClickBagBg( ref POINTER_INFO ptr )
    {
        // Reacts on press, not tap. A slot with an item plays the select sound, an empty closed
        // slot plays the basic button sound, and an empty open slot stays silent.
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS ) {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );

            if ( _curItem != null ) {
                PlayUISound( UIConstants.UISound.select_item);
            } else if(_isOpenSlot == false) {
                PlayUISound( UIConstants.UISound.button_basic );
            }
        }
    }

    public void SetPosition( int index )
    {
        // For index 6: column 2 and row 1, giving x = 2*89 - 130 = 48 and y = 1*-89 + 210 = 121,
        // with z fixed at -10.
        int x = ( index % _slotCount );
        int y = ( index / _slotCount );

        transform.localPosition = new Vector3( ( x * _slotPosX ) + _defaultSlotPosX, ( y * _slotPosY ) + _defaultSlotPosY, -10f );
    }

    public void SetNeedLevel( int itemCode )
    {
        if ( itemCode > 0 ) {
            int needLevel = ItemTableInfo.GetItemInfo( itemCode ).NeedLevel;

            // Compares the table's required level with the first entry of the hero's level list.
            // Only a higher requirement shows the cover; when the requirement is met, the cover
            // stays as earlier steps left it.
            if ( needLevel > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value ) {
                if ( _imgDisableBg == null ) {
                    CreateImgDisable();
                }

                _imgDisableBg.gameObject.SetActive( true );

                StringBuilder builder = new StringBuilder();
                // The text is the localized prefix followed by the level with group separators,
                // e.g. a requirement of 30 gives the prefix then 30.
                builder.Append( LocalizationUtil.GetMent( 920250011 ) );
                builder.Append( needLevel.ToString( "N0" ) );
                _txtLevel.Text = builder.ToString();
                builder.Length = 0;
            }
        }
    }

    public void SetEvolve( int itemCode )
    {
        // Reads evolution grades from a new ItemTableInfo built for the code, not from the item
        // instance.
        ItemTableInfo itemInfo = new ItemTableInfo( itemCode );
        int maxGrade = itemInfo.MaxEvolutionGrade;

        if ( maxGrade > 0 ) {
            if ( _imgEvolveBg == null ) {
                CreateImgEvolve();
            }

            _imgEvolveBg.gameObject.SetActive( true );
            int curGrade = itemInfo.CurrentEvolutionGrade;

            // Marker i is shown when i is below the maximum grade and lit (animation 1) when i is
            // below the current grade. For example, maximum 2 and current 1 shows two markers with
            // the first lit, and hides the third.
            for ( int i = 0; i < _evolveCount; i++ ) {
                if ( i < maxGrade ) {
                    _imgEvolveGrade[i].gameObject.SetActive( true );
                } else {
                    _imgEvolveGrade[i].gameObject.SetActive( false );
                }

                if(i < curGrade ) {
                    _imgEvolveGrade[i].PlayAnim( "1" );
                } else {
                    _imgEvolveGrade[i].PlayAnim( "0" );
                }
            }

            // Visible markers are centred 18 units apart: one at 0, two at -9 and 9, three at -18,
            // 0 and 18.
            switch ( maxGrade ) {
            case 1 :
                _imgEvolveGrade[0].transform.localPosition = new Vector3( 0f, 15f, -5f );
                break;
            case 2 :
                _imgEvolveGrade[0].transform.localPosition = new Vector3( -9f, 15f, -5f );
                _imgEvolveGrade[1].transform.localPosition = new Vector3( 9f, 15f, -5f );
                break;
            case 3 :
                _imgEvolveGrade[0].transform.localPosition = new Vector3( -18f, 15f, -5f );
                _imgEvolveGrade[1].transform.localPosition = new Vector3( 0f, 15f, -5f );
                _imgEvolveGrade[2].transform.localPosition = new Vector3( 18f, 15f, -5f );
                break;
            }
        } else {
            // Without evolution grades only the markers are hidden; the overlay itself stays as it
            // was, since it also holds the progress bar.
            if ( _imgEvolveBg != null ) {
                for ( int i = 0; i < _evolveCount; i++ ) {
                    _imgEvolveGrade[i].gameObject.SetActive( false );
                }
            }
        }
    }

    public void SetCompose( ItemBase item )
    {
        // The bar appears only for composable equipment; for anything else it is hidden.
        if ( item != null && item._ItemTableInfo.IsEquipmentItem && item._ItemTableInfo.ComposeAble == true ) {
            if ( _imgEvolveBg == null ) {
                CreateImgEvolve();

                for ( int i = 0; i < _imgEvolveGrade.Length; i++ ) {
                    _imgEvolveGrade[i].gameObject.SetActive( false );
                }
                
            } else {
                _imgEvolveBg.gameObject.SetActive(true);
            }
            
            EquipmentItem equipItem = item as EquipmentItem;
            
            if( equipItem != null ) {
                // Progress counts finished levels plus the fraction of the current level, over the
                // levels above 1. For example, level 3 with ratio 0.5 and max level 5 gives 2.5 /
                // 4 = 0.625.
                float curProgressValue = ( equipItem._Level - 1f ) + equipItem._CurrentLevelNeedExpRatio;
                float maxProgressValue = equipItem._ItemTableInfo.MaxLevel - 1f;
                
                if ( _barCompose != null ) {
                    _barCompose.gameObject.SetActive( true );
                    // At max level the bar is filled and recoloured and the division is skipped,
                    // which also covers a max level of 1.
                    if ( equipItem._Level == equipItem._ItemTableInfo.MaxLevel ) {
                        _barCompose.SetColor( new Color( 0.9294f, 0.0745f, 0.3647f ) );
                        _barCompose.Value = 1f;
                    } else {
                        _barCompose.SetColor( new Color( 0.196f, 1f, 0f ) );
                        _barCompose.Value = curProgressValue / maxProgressValue;
                    }
                }
            }
        } else {
            if ( _barCompose != null ) {
                _barCompose.gameObject.SetActive( false );
            }
        }
    }
    
    public void CreateImgCheck()
    {
        GameObject prefab = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351005);
        PackedSprite img = prefab.GetComponent<PackedSprite>();

        if ( img != null ) {
            // Each overlay is parented under the background with unit scale; its z offset (-50
            // here, -40 for the cover, -60 for evolution and state) sets how the overlays stack.
            _imgCheck = img;

            _imgCheck.transform.parent = _imgBagBg.transform;
            _imgCheck.transform.localScale = new Vector3( 1f, 1f, 1f );
            _imgCheck.transform.localPosition = new Vector3( 0f, 0f, -50f );
        }
    }

    public void CreateImgDisable()
    {
        GameObject prefab = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351006);
        PackedSprite img = prefab.GetComponent<PackedSprite>();

        if ( img != null ) {
            _imgDisableBg = img;

            _imgDisableBg.transform.parent = _imgBagBg.transform;
            _imgDisableBg.transform.localScale = new Vector3( 1f, 1f, 1f );
            _imgDisableBg.transform.localPosition = new Vector3( 0f, 0f, -40f );

            // The level text lives inside this overlay, so _txtLevel is only available once the
            // overlay exists.
            _txtLevel = FindChildComponent<SpriteText>( _imgDisableBg.transform, "_txtLevel" );
        }
    }

    public void CreateImgEvolve()
    {
        GameObject prefab = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351007);
        PackedSprite img = prefab.GetComponent<PackedSprite>();

        if ( img != null ) {
            _imgEvolveBg = img;

            _imgEvolveBg.transform.parent = _imgBagBg.transform;
            _imgEvolveBg.transform.localScale = new Vector3( 1f, 1f, 1f );
            _imgEvolveBg.transform.localPosition = new Vector3( 0f, -37f, -60f );

            StringBuilder ImgName = new StringBuilder();
            _imgEvolveGrade = new PackedSprite[_evolveCount];
            // Finds _imgEvolveGrade1, _imgEvolveGrade2 and _imgEvolveGrade3 by name, clearing the
            // builder between names.
            for ( int i = 0; i < _evolveCount; i++ ) {
                ImgName.Append( "_imgEvolveGrade" );
                ImgName.Append( i+1 );

                _imgEvolveGrade[i] = FindChildComponent<PackedSprite>( _imgEvolveBg.transform, ImgName.ToString() );
                ImgName.Length = 0;
            }

            // The progress bar also sits inside the evolution overlay, so it stays null until this
            // runs.
            _barCompose = FindChildComponent<UIProgressBar>( _imgEvolveBg.transform, "_barCompose" );
        }
    }

    public void CreateImgGrade()
    {
        if ( _imgGrade == null ) {
            // CreateChild builds the grade overlay under the background at z -10.
            _imgGrade = CreateChild<PackedSprite>(_imgBagBg.transform, 351008, "UIBtnBagImgGrade", new Vector3( 0f, 0f, -10f ));
        }
    }

    public void CreateImgState()
    {
        GameObject prefab = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351010);
        PackedSprite img = prefab.GetComponent<PackedSprite>();

        if ( img != null ) {
            _imgState = img;

            _imgState.transform.parent = _imgBagBg.transform;
            // No position is set here; SetState places the badge each time it shows it.
            _imgState.transform.localScale = new Vector3( 1f, 1f, 1f );
        }
    }
}
