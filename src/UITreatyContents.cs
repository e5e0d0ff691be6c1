/*
 * Turns a tree of PolicyContents into nested UIText objects under the child. SetData marks the
 * slot in use, enables the child and limits text width to 85% of the screen width. It then builds
 * the text recursively from depth 1, registers the top text with the item root, syncs the root's
 * outer edge and shifts the child up to line up with the scroll view.
 */
using System;
using UnityEngine;

public class UITreatyContents : UILItemChildContainerBaseEx
{
	private UIScrollListEx _scr;

	private GameObject _parentObj;

	private float _currentHeith;

	private float _baseHeight = 45f;

	private Vector3 _basePos = Vector3.zero;

	private float _maxWidth = 1050f;

	protected override void Initialize()
	{
	}

	protected override GameObject GetChildResource()
	{
		return null;
	}

	protected override int GetChildObjectPathKey()
	{
		return 351383;
	}

	protected override void SetChildObject()
	{
		if (this._child == null)
		{
			return;
		}
		// Places the child 540 to the left and 10 toward the camera.
		this._child.transform.localPosition = new Vector3(-540f, 0f, -10f);
	}

	public void SetData(PolicyContents contents, UIScrollListEx scr)
	{
		this._isInit = true;
		this.EnableChildObject();
		this._uiLitemRoot.RefreshClipedRect();
		this._scr = scr;
		// For example, a screen width of 1280 gives a maximum text width of 1088.
		this._maxWidth = SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth * 0.85f;
		this.SetContents(contents, 1, null, 0f);
		if (this._parentObj != null)
		{
			this._uiLitemRoot.AddChildren(this._parentObj);
		}
		this._uiLitemRoot.SyncOuterEdgeByClippedRect();
		this.RefreshChildPos();
	}

	/// <summary>
	/// Null contents or a null main string skip the entry and its whole subtree. The entry's height
	/// is set to 45 plus the rendered text height. Each sub entry is placed under this entry's text
	/// at minus the value GetTotalHeight returns at that moment.
	/// </summary>
	public void SetContents(PolicyContents contents, int depth, Transform parent = null, float startPosY = 0f)
	{
		if (contents != null && contents._MainString != null)
		{
			UIText uiText = this.CreateUIText();
			this.SetTextOption(uiText, depth, parent);
			uiText.Text = contents._MainString;
			contents.SetHeight(this._baseHeight + uiText.GetTotalHeight());
			this._basePos.y = -startPosY;
			uiText.transform.localPosition = this._basePos;
			if (contents._SubStrings != null)
			{
				int count = contents._SubStrings.Count;
				for (int i = 0; i < count; i++)
				{
					this.SetContents(contents._SubStrings[i], depth + 1, uiText.transform, contents.GetTotalHeight());
				}
			}
		}
	}

	private UIText CreateUIText()
	{
		GameObject textObject = new GameObject("_uiText", new Type[]
		{
			typeof(UIText)
		});
		return textObject.GetComponent<UIText>();
	}

	private void SetTextOption(UIText uiText, int depth, Transform parent)
	{
		// Depth 1 text is 30 in size, sits under the child and is remembered for registration.
		// Deeper text is 25 in size and sits under its parent text.
		if (depth != 1)
		{
			uiText.SetCharacterSize(25f);
			uiText.transform.parent = parent;
		}
		else
		{
			this._parentObj = uiText.gameObject;
			uiText.SetCharacterSize(30f);
			uiText.transform.parent = this._child.transform;
		}
		uiText.gameObject.layer = LayerMask.NameToLayer("UICONCOM");
		uiText.maxWidth = this._maxWidth;
	}

	private void RefreshChildPos()
	{
		Vector3 localPosition = this._child.transform.localPosition;
		// Moves the child up by the container's absolute y plus half the viewable height, e.g. a
		// container y of -200 and a viewable height of 600 add 500.
		localPosition.y += Mathf.Abs(this._uiLitemRoot._ListItemContainer.transform.localPosition.y) + Mathf.Abs(this._scr.viewableArea.y / 2f);
		this._child.transform.localPosition = localPosition;
	}
}
