/*
 * Shows a plain health bar over an enemy actor, scaled by a ratio, and for some object codes adds
 * a name label with a buff prefix. Create names the container after the actor's unique code and
 * calls Setup. Setup runs the base setup, decides whether the label shows and scales the
 * background sprite. Buffed enemies of the labelled kind set _alwaysOn, after which LateUpdate
 * only keeps the bar in position.
 */
using UnityEngine;
using OBTARIX;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UICtnHpBarEnemyNotOutline : UICtnHpBarBase
{
    protected SpriteText                    _uiTextName;

	protected bool _alwaysOn;

    public UICtnHpBarEnemyNotOutline()
    {
    }

    public static string GetDefaultName()
    {
        return "UICtnHpBarEnemyNotOutline";
    }

    protected override void SetFixedVisible()
    {
        _isFixedVisible = false;
    }

    protected override void SetChild()
    {       
        _uiPackedSpriteProgressBarBg = FindChildComponent<PackedSprite>(transform, "UIPackedSpriteEnemyNotOutline");

        _uiTextName = FindChildComponent<SpriteText>(transform, "_uiTextName");
		// The label starts empty and hidden, and only Setup can turn it on.
		_uiTextName.Text = string.Empty;
		_uiTextName.gameObject.SetActive( false );

        _uiProgressBar = FindChildComponent<UIProgressBar>(_uiPackedSpriteProgressBarBg.transform, "UIProgressBarEnemyNotOutline");
    }

	public override void Setup(Actor actor, Vector3 offSet, float ratio)
	{
		base.Setup(actor, offSet);
		
		// The last two digits of the object code pick the kind. For example, a code ending in 13
		// gives 13, which falls in the 10 to 19 range and shows the label.
		int _type		= actor._ObjectCode % 100;
		int _stageType	= System.Convert.ToInt32(actor._ObjectCode * 0.001);		
		
		if( _type >= 10 && _type < 20 )
		{
			_uiTextName.gameObject.SetActive( true );
			
			// Without a default buff the label is shown but keeps its empty text.
			if( actor._DefaultBuffCode > 0 )
			{
				int dataCode = 0;
				
				if( SingletonGameObjectBase<StageManager>.Instance._IsHardMode == true )
				{
					// The name comes from the hard or easy data code depending on the stage mode,
					// with the buff name placed in front.
					dataCode = (int)DataTable.Instance.GetData(actor._ObjectCode, "hard_data_code");
				}
				else
				{
					dataCode = (int)DataTable.Instance.GetData(actor._ObjectCode, "easy_data_code");
				}
					
				string name = LocalizationUtil.FindName( dataCode );
				string buffPrefix = LocalizationUtil.FindName( actor._DefaultBuffCode );
				
				_uiTextName.Text = buffPrefix + " " + name;
				
				_alwaysOn = true;
			}
		}
		
		_uiPackedSpriteProgressBarBg.transform.localScale = Vector3.one * ratio;
        
	}

	public static UICtnHpBarEnemyNotOutline Create(Actor actor, Vector3 offSet, float ratio)
	{
		if (actor == null)
			return null;
		
		string name = GetDefaultName() + actor._UniqueCode;
				
        var uiCotainer = Create< UICtnHpBarEnemyNotOutline >(name, 351090, false, null);
		
		uiCotainer.Setup(actor, offSet, ratio);
		
		return uiCotainer;
	}
	
	#region WASTE
	protected override void LateUpdate()
	{
		// Only buffed enemies in the 10 to 19 range get _alwaysOn. For them base.LateUpdate is
		// skipped and only the position is updated.
		if( _alwaysOn == false )
		{
			base.LateUpdate();
		}
		else
		{
			UpdatePosition();
		}
	}
	#endregion
}
