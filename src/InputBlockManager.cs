/*
 * Shows a full-screen input blocker; the first open creates it with fixed parameters, and later
 * opens and closes only toggle its GameObject.
 */
using UnityEngine;

public class InputBlockManager : SingletonGameObjectBase< InputBlockManager >
{
	public void	InputBlockOpen()
	{
		if( uiBlock == null )
		{
			uiBlock	= UIInputBlockScreen.Create( -11000f, 0.3f, 0.3f, 0.1f );	
		}
		else
		{
			uiBlock.gameObject.SetActive( true );
		}
	}
	public void	InputBlockClose()
	{
		if( uiBlock != null )
		{
			uiBlock.gameObject.SetActive( false );
		}
	}

    private UIInputBlockScreen uiBlock;
}
