/*
 * Sets up a pet shop building. After its mesh loads, it finds two particle children and hides
 * both. It owns an optional pet preview model, which it destroys on refresh and on Destroy, and
 * its one action opens the pet window.
 */
using UnityEngine;
using Constants;
using Protocol;

public class PetShop : BuildingBase
{
    /// <summary>
    /// These are the child transforms named particle_on and particle_off under the building mesh;
    /// they stay null until InitMeshObjectComponent finds them.
    /// </summary>
    private Transform		_summonOnEffect;
	private Transform		_summonOffEffect;

	/// <summary>
	/// Settable only by this class or its subclasses; DestroyPetPreviewModel checks it for null
	/// before use.
	/// </summary>
	public PetPreviewModel _petPreviewModel { get; protected set; }

	public PetShop()
	{
	}

	protected override void InitNpcController()
	{
        int npcTableCode = (int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "npc_code");
		_NpcController = BuildingNpcController.Create(this, npcTableCode, new Vector3(0.014f, 0.0f, 0.05f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
	}

	public override void InitStateMachine()
	{
		PetShopActiveState activeState = new PetShopActiveState(this);
		_StateMachine.AddState(ObjectState.BuildingActive, activeState);
		ChangeState(ObjectState.BuildingActive);
	}


	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// The effects are looked up only when a mesh exists, and both start hidden.
		if(_PartsController._MeshObject != null)
		{
			{
				_summonOnEffect = _PartsController._MeshObject.transform.FindChild("particle_on");
				_summonOffEffect = _PartsController._MeshObject.transform.FindChild("particle_off");
				_summonOnEffect.gameObject.SetActive(false);
				_summonOffEffect.gameObject.SetActive(false);
			}
		}
	}

	public void RefreshPetPreviewModel()
	{
		// Refresh acts only while the building is in its active state, and then it removes the
		// current preview.
		if (_StateMachine._CurrentKey != ObjectState.BuildingActive)
			return;

		DestroyPetPreviewModel();
	}

	private void PlaySummonEffect(bool isSummon)
	{
		// Shows one effect and hides the other: true shows particle_on and hides particle_off.
		_summonOnEffect.gameObject.SetActive(isSummon);
		_summonOffEffect.gameObject.SetActive(!isSummon);
	}

	public void DestroyPetPreviewModel()
	{
		// The model's own Destroy runs before its game object is released through ResourceManager.
		if (null != _petPreviewModel)
		{
			_petPreviewModel.Destroy();
			ResourceManager.Instance.DestroyObject(_petPreviewModel.gameObject);
		}
	}

	public override void Destroy()
	{
		// This override does not call base.Destroy; it only removes the preview.
		DestroyPetPreviewModel();
	}

	protected override void BuildingAction1()
	{
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PetWindow);
	}
}
