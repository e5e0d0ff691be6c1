/*
 * Wraps the ReplayKit screen-recording plugin and passes its iOS callbacks on to one registered
 * UIRecord. UIRecord.Create registers itself through SetUI, StartRec and StopRec forward to the
 * plugin, and each success or failure callback flips the record buttons to match.
 */
using System.Collections.Generic;
using ReplayKitPlugin;

public class RecordManager : SingletonGameObjectBase<RecordManager>
{
	/// <summary>
	/// Static, so every instance shares one registered UI; each callback returns early while it is
	/// null.
	/// </summary>
	private static UIRecord	_uiRec;

	public void		SetUI( UIRecord ui )		{ _uiRec = ui; }

	protected override void _Awake()			{}

	public bool IsRecording()
	{
		return ReplayKit.IsRecording();
	}

	public void StartRec( bool withMic )
	{
		// A finished recording still held for preview is discarded before a new recording starts.
		if ( ReplayKit.IsAvailablePreview() )
		{
			ReplayKit.DiscardRecord();
		}
		ReplayKit.StartRec( withMic );
	}

	public void StopRec()
	{
		ReplayKit.StopRec();
	}

	#region Callback functions

	#region PluginCallback

	public void iOSCallbackStartRecSuccess()
	{
		if ( _uiRec == null )
		{
			return;
		}
		_uiRec.ChangeBtnState( true );
	}

	public void iOSCallbackStartRecFailed( string msg )
	{
		if ( _uiRec == null )
		{
			return;
		}
		_uiRec.ChangeBtnState( false );
	}

	public void iOSCallbackStopRecSuccess()
	{
		if ( _uiRec == null )
		{
			return;
		}
		_uiRec.ChangeBtnState( false );
		// After a successful stop, the preview opens only when the plugin reports one is
		// available.
		if ( ReplayKit.IsAvailablePreview() )
		{
			ReplayKit.ShowPreview();
		}
	}

	public void iOSCallbackStopRecFailed( string msg )
	{
		if ( _uiRec == null )
		{
			return;
		}
		_uiRec.ChangeBtnState( true );
	}

	public void iOSCallbackPreviewDidAppear()
	{
		
	}

	public void iOSCallbackPreviewDidDisAppear( Dictionary< string, string > msg )
	{
		foreach ( KeyValuePair< string, string > it in msg )
		{
		}
	}

	public void iOSCallbackDiscard()
	{

	}

	#endregion

	#endregion
}
