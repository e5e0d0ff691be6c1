/*
 * Sets up a panel of four input rows under a canvas. Create gets resource 4024 from
 * ResourceManager, takes this component from it and calls Setup. Setup reparents the panel, points
 * the canvas at the UI camera and resets the scale. Awake runs SetChild, which caches the canvas
 * that Setup needs, along with each row's background, input field and text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUIDirectLogin : UIContainerRoot {

	private Canvas _canvas;
	private CanvasScaler _scaler;
	/// <summary>
	/// Holds 4 rows; the loop in SetChild writes (int)InputKind.Size entries, so that count must
	/// stay within 4.
	/// </summary>
	private StringUI[] _ui = new StringUI[4];
	public class StringUI{
		public Image _imgBg;
		public InputField _field;
		public Text _txt;
	}

	public static string GetDefaultName(){
		return "UGUIDirectLogin";
	}
	public static UGUIDirectLogin Create(Transform parent){
		GameObject resource = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(4024, null, true) as GameObject;
		UGUIDirectLogin container = resource.GetComponent<UGUIDirectLogin>();
		container.Setup(parent);
		return container;
	}
	// Use this for initialization
	protected void Awake(){
		SetChild();
	}
	protected void SetChild(){
		_canvas = transform.GetComponent<Canvas>();
		// Each pass fills one row, looking up the background by its own child name.
		for(int i = 0; i < (int)InputKind.Size; ++i){
			_ui[i] = new StringUI();
			switch(i){
			case (int)InputKind.MemType:
				_ui[i]._imgBg = FindChildComponent<Image>(transform,"_imgMemTypeBg");
				break;
			case (int)InputKind.SubscriberID:
				_ui[i]._imgBg = FindChildComponent<Image>(transform, "_imgSubIdBg");
				break;
			case (int)InputKind.Npsntoken:
				_ui[i]._imgBg = FindChildComponent<Image>(transform, "_imgNpTokenBg");
				break;
			case (int)InputKind.Npsnid:
				_ui[i]._imgBg = FindChildComponent<Image>(transform, "_imgNpsnBg");
				break;
			}
			// The field is searched under the row's background and the text under the field, so a
			// kind with no case leaves _imgBg null and this line throws.
			_ui[i]._field = FindChildComponent<InputField>(_ui[i]._imgBg.transform, "InputField");
			_ui[i]._txt = FindChildComponent<Text>(_ui[i]._field.transform, "Text");
		}
	}
	public void Setup(Transform parent){
		RectTransform rt = this.transform.GetComponent<RectTransform>();
		// worldPositionStays true keeps the world position across the reparent; the local scale is
		// then forced back to 1.
		rt.SetParent(parent, true);
		_canvas.worldCamera = SingletonGameObjectBase<UIControlManager>.Instance._uiCamera;
		rt.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	public void OnClickInput(){
	}
}
