/*
 * Shows one queued player broadcast as a rolling text line. Setup dequeues a message, writes "name
 * : message", sets _length to the text width plus 480 and opens. If nothing is dequeued, _length
 * stays 0 and the roll never opens.
 */
using System;
using System.Text;
using UnityEngine;

public class UIScreenRool : UIRollBase
{
	public static string GetDefaultName()
	{
		return "UIScreenRool";
	}
	
	public static UIScreenRool Create(System.Action onOver = null)
	{
		UIScreenRool root = Create<UIScreenRool>(GetDefaultName(), 1000008, false);
		root.Setup(onOver);
		return root;
	}
	
	public void Setup(System.Action onOver)
	{
		_onRollOver = onOver;
		
		CalcClippingRect();
		
		ChatInfo info = SingletonGameObjectBase<ChatManager>.Instance._PlayerBroadcast.Dequeue();
		
		if(info == null)
		{
			_length = 0;
			return;
		}
		
		StringBuilder sb = new StringBuilder();
		sb.Append(info._Name);
		sb.Append(" : ");
		
		sb.Append(info._Message);

		
		_txtRoll.Text = sb.ToString();
		
		_length = _txtRoll.Size.x + 480f;
		_txtRoll.ClippingRect = _clippingRect;
		
		Open();
		
		//월드 브로드캐스트 
		ChatUtil.InsertBroadcast(info);
	}
}
