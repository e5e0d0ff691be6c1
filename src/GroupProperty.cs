/*
 * Shows one icon-and-number group: SetData activates it, writes the value and plays animation
 * animIdx minus one, while Disable hides it.
 */
using UnityEngine;
using OBTARIX;

public class GroupProperty
{
	public Transform _group;
	public UIText _txtValue;
	public PackedSprite _imgIcon;

	public void SetData(int animIdx, int value)
	{
		_group.gameObject.SetActive(true);
		_txtValue.Text = value.ToString();
		_imgIcon.PlayAnim(animIdx - 1);
	}

	public void Disable()
	{
		_group.gameObject.SetActive(false);
	}
}
