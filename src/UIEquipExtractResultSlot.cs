/*
 * Shows extraction results in a row. Each entry of the data list is a dictionary with item_code
 * and item_count, and it becomes an item icon at 0.8 scale under _slotStartPos with a disassembly
 * particle effect. SetData stores the list and enables the child object, and Initialize lays the
 * icons out from the stored list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIEquipExtractResultSlot : UILItemChildContainerBaseEx
{
	private System.Collections.ArrayList _data;
	private Transform _slotStartPos;
	private UIScrollListEx _scr;

	private readonly int SLOT_GAP_X = 5;
	private readonly int SLOT_SIZE = 78;

	protected override GameObject GetChildResource ()
	{
		return null;
	}

	protected override int GetChildObjectPathKey ()
	{
		return 568325;
	}  

	protected override void SetChildObject ()
	{
		if (_child == null) {
			return;
		}

		_slotStartPos = UIContainerRoot.FindChildComponent<Transform> (_child.transform, "_slotStartPos");
	}

	public void SetData (System.Collections.ArrayList data, UIScrollListEx scr)
	{
		_data = data;
		_scr = scr;
		_isInit = true;

		EnableChildObject ();

		_uiLitemRoot.RefreshClipedRect ();
	}

	protected override void Initialize ()
	{
		int cnt = _data.Count;
		float x = 0;
		int type;
		int cnt2;
		UIItem it = null;
		for (int i = 0; i < cnt; i++) {
			// Columns are 83 units apart (5 + 78) and repeat every five entries. For example, i =
			// 6 gives (6 % 5) * 83 = 83, the same x as i = 1; y is always 0.
			x = (i % 5) * (SLOT_GAP_X + SLOT_SIZE);
			it = UIItem.Create (_slotStartPos, new Vector2 (x, 0.0f), 0.8f);
			// An entry that is not a string-keyed dictionary gets no data, no row registration and
			// no effect.
			Dictionary<string, object> d = _data [i] as Dictionary<string, object>;
			if (d == null) {
				continue;
			}
			_uiLitemRoot.AddChildren (it.gameObject);

			type = System.Convert.ToInt32 (d ["item_code"]);
			cnt2 = System.Convert.ToInt32 (d ["item_count"]);

			it.SetData (type, cnt2);

			CreateEffect (it.transform);
		}
	}

	protected void CreateEffect (Transform tr)
	{
		// The effect is parented to the icon, placed 20 units along z and turned -90 degrees about
		// y before it plays.
		UIParticleController connEffect = UIContainerRoot.CreateChild<UIParticleController> (tr, 890006, "UIResult_tEffect_disassembly_01", new Vector3 (0, 0, 20));
		connEffect.transform.localScale = new Vector3 (1, 1, 1);
		connEffect.transform.localEulerAngles = new Vector3 (0, -90f, 0f);
		connEffect.gameObject.SetActive (true);
		connEffect.Play ();
	}
}
