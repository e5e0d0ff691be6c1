/*
 * Shows a reward popup in one of two layouts. The first holds a single item, pet or rune in one
 * slot under a particle effect. The second reveals a list of them one by one across two scroll
 * lists. Create reuses the container if UIControlManager already holds one by the default name, or
 * builds a new one; either way Setup sets the OK label and opens it. The caller then picks a
 * SetData overload. List overloads run a named coroutine that hides OK, clears both lists and adds
 * each entry after a 0.2 second pause. Every entry, single or listed, plays a rank-based sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIRewardResultPopup : UIContainerBase
{
	#region Members
	private PackedSprite _imgBg = null;

	private UIButton _btnBg = null;
  
	private BTButton _rewardOneItem = null;

	private UIScrollList _pos = null;

	private BTButton _rewardMultiItem = null;
  
	private SpriteText _txtTitle = null;

	private UIScrollList _scrList1 = null;

	private UIScrollList _scrList2 = null;

	private UIButton _btnOK = null;

	private SpriteText _txtOK = null;
	
	private UIParticleController _particle = null;
	#endregion  // Members

	#region Sounds
	private OBTARIX.Audio _normalAudio = null;
	private OBTARIX.Audio _legendAudio = null;
	#endregion  // Sounds

	#region Functions

	public UIRewardResultPopup ()
	{
	}
	
	public static string GetDefaultName ()
	{
		return "UIRewardResultPopup";
	}

	protected override void SetActivatedInputBack ()
	{
		// Back input is enabled, so OnInputBack closes the popup just as the OK button does.
		_IsActivatedInputBack = true;
	}
	
	public override void OnInputBack ()
	{
		Close();
	}

	protected override void CloseProccess ()
	{
		base.CloseProccess ();

		// After the base close steps, the manager destroys this container by name rather than
		// keeping it for later reuse.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer (_name);
	}

	public static UIRewardResultPopup Create ()
	{
		UIRewardResultPopup popup;

		// When a container with the default name already exists, Setup still runs on it, so the OK
		// text is set again and Open is called again.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer (UIRewardResultPopup.GetDefaultName ()))
		{
			popup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase (UIRewardResultPopup.GetDefaultName ())
						as UIRewardResultPopup;
            popup.Setup();
			return popup;
		}

		popup = UIContainerBase.Create<UIRewardResultPopup> (UIRewardResultPopup.GetDefaultName (), 351460);
        popup.Setup();
		return popup;
	}

	protected override void SetChild ()
	{
		base.SetChild ();

		// Lookups are chained: _imgBg must be found first because the buttons and both panels are
		// searched under its transform, and the title and lists under the multi-item panel.
		this._imgBg = UIContainerRoot.FindChildComponent <PackedSprite> (transform, "_imgBg");

		this._btnBg = UIContainerRoot.FindChildComponent <UIButton> (_imgBg.transform, "_btnBg");

		this._rewardOneItem = UIContainerRoot.FindChildComponent <BTButton> (_imgBg.transform, "_rewardOneItem");
		this._pos = UIContainerRoot.FindChildComponent <UIScrollList> (_rewardOneItem.transform, "_pos");

		this._rewardMultiItem = UIContainerRoot.FindChildComponent <BTButton> (_imgBg.transform, "_rewardMultiItem");

		this._txtTitle = UIContainerRoot.FindChildComponent <SpriteText> (_rewardMultiItem.transform, "_txtTitle");
		this._scrList1 = UIContainerRoot.FindChildComponent <UIScrollList> (_rewardMultiItem.transform, "_scrList1");
		this._scrList2 = UIContainerRoot.FindChildComponent <UIScrollList> (_rewardMultiItem.transform, "_scrList2");

		// AddInputDelegate both finds the OK button and hooks OnClickOK to it; _txtOK is then
		// searched under that button.
		this._btnOK = UIContainerRoot.AddInputDelegate <UIButton> (_imgBg.transform, "_btnOK", new EZInputDelegate(OnClickOK));
		this._txtOK = UIContainerRoot.FindChildComponent <SpriteText> (_btnOK.transform, "_txtOK");
	}
    
    public void Setup()
    {
        this.SetText();
        this.Open();
    }

    private void SetText()
    {
        this._txtOK.Text = LocalizationUtil.GetMent(920800001);
    }

    public void SetData(ItemBase item)
    {
        // Single-entry overloads hide the multi panel and show the single one, put the slot into
        // _pos and create the effect 20 units along z under it.
        this._rewardMultiItem.gameObject.SetActive(false);
        this._rewardOneItem.gameObject.SetActive(true);
        this.InsertSlot(item, this._pos);
		this.CreateEffect (this._pos.transform, 20.0f);
    }

    public void SetData(PetInfo pet)
    {
        this._rewardMultiItem.gameObject.SetActive(false);
        this._rewardOneItem.gameObject.SetActive(true);
        this.InsertSlot(pet, this._pos);
		this.CreateEffect (this._pos.transform, 20.0f);
    }

    public void SetData(Rune rune)
    {
        this._rewardMultiItem.gameObject.SetActive(false);
        this._rewardOneItem.gameObject.SetActive(true);
        this.InsertSlot(rune, this._pos);
		this.CreateEffect (this._pos.transform, 20.0f);
    }

    public void SetData(List<ItemBase> itemList)
    {
        this._rewardOneItem.gameObject.SetActive(false);
        this._rewardMultiItem.gameObject.SetActive(true);

        // The title text comes from a different name code per list kind: items, pets and runes
        // each have their own.
        this._txtTitle.Text = LocalizationUtil.GetName(920254802);
        // The string overload of StopCoroutine only stops coroutines started by name. This one is
        // started by name, so an earlier run is stopped.
        this.StopCoroutine("InsertEquipSlots");
        this.StartCoroutine("InsertEquipSlots", itemList);
    }

    public void SetData(List<PetInfo> petList)
    {
        this._rewardOneItem.gameObject.SetActive(false);
        this._rewardMultiItem.gameObject.SetActive(true);

        this._txtTitle.Text = LocalizationUtil.GetName(920254803);
        // Only an earlier pet run is stopped here; runs started by the item or rune list overloads
        // keep going.
        this.StopCoroutine("InsertPetSlots");
        this.StartCoroutine("InsertPetSlots", petList);
    }

    public void SetData(List<Rune> runeList)
    {
        this._rewardOneItem.gameObject.SetActive(false);
        this._rewardMultiItem.gameObject.SetActive(true);

        this._txtTitle.Text = LocalizationUtil.GetName(920254801);
        this.StopCoroutine("InsertRuneSlots");
        this.StartCoroutine("InsertRuneSlots", runeList);
    }

    private void InsertSlot(ItemBase item, UIScrollList scrList)
    {
        // A null entry closes the popup and adds no slot or sound.
        if (item == null)
        {
            this.Close();
            return;
        }

        this.PlaySound(item);

        // Each call creates a fresh root in the given list and fills that root's empty slot, so
        // every entry gets its own root.
        UIResultBuyItemRoot root = UIResultBuyItemRoot.Create(scrList);
        UIResultBuyItemBase slot = root.GetEmptySlot();
        slot.InsertResultItemSlot(item);
    }
    
    private void InsertSlot(PetInfo pet, UIScrollList scrList)
    {
        if (pet == null)
        {
            this.Close();
            return;
        }

        this.PlaySound(pet);

        UIResultBuyItemRoot root = UIResultBuyItemRoot.Create(scrList);
        UIResultBuyItemBase slot = root.GetEmptySlot();
        slot.InsertResultItemSlot(pet);
    }

    private void InsertSlot(Rune rune, UIScrollList scrList)
    {
        if (rune == null)
        {
            this.Close();
            return;
        }

        this.PlaySound(rune);

        // Runes use their own root and slot types and insert through InsertResultRuneSlot.
        UIResultBuyRuneRoot root = UIResultBuyRuneRoot.Create(scrList);
        UIResultBuyRuneBase slot = root.GetEmptySlot();
        slot.InsertResultRuneSlot(rune);
    }

    private IEnumerator InsertEquipSlots(List<ItemBase> itemList)
    {
        this._btnOK.gameObject.SetActive(false);
        // Both lists are emptied before anything is added, and one frame passes before the first
        // slot goes in.
        this._scrList1.ClearList(true);
        this._scrList2.ClearList(true);
        yield return null;

        for (int idx = 0; idx < itemList.Count; idx++)
        {
            // The first five entries fill _scrList1 and the rest _scrList2; with 7 items, indices
            // 0 to 4 go to the first list and 5 and 6 to the second, and with the 0.2 second wait
            // after each insert OK reappears about 1.4 seconds later.
            if (idx < 5)
                this.InsertSlot(itemList[idx], this._scrList1);
            else
                this.InsertSlot(itemList[idx], this._scrList2);

            yield return new WaitForSeconds(0.2f);
        }

        // With an empty list the loop never runs, so OK comes back right after the one-frame wait.
        this._btnOK.gameObject.SetActive(true);
    }

    private IEnumerator InsertPetSlots(List<PetInfo> petList)
    {
        this._btnOK.gameObject.SetActive(false);
        this._scrList1.ClearList(true);
        this._scrList2.ClearList(true);
        yield return null;

        for (int idx = 0; idx < petList.Count; idx++)
        {
            // Same five-per-list split and 0.2 second pacing as the item coroutine.
            if (idx < 5)
                this.InsertSlot(petList[idx], this._scrList1);
            else
                this.InsertSlot(petList[idx], this._scrList2);

            yield return new WaitForSeconds(0.2f);
        }

        this._btnOK.gameObject.SetActive(true);
    }

    private IEnumerator InsertRuneSlots(List<Rune> runeList)
    {
        this._btnOK.gameObject.SetActive(false);
        this._scrList1.ClearList(true);
        this._scrList2.ClearList(true);
        yield return null;

        for (int idx = 0; idx < runeList.Count; idx++)
        {
            // Same split and pacing again, but each insert goes through the rune slot path.
            if (idx < 5)
                this.InsertSlot(runeList[idx], this._scrList1);
            else
                this.InsertSlot(runeList[idx], this._scrList2);

            yield return new WaitForSeconds(0.2f);
        }

        this._btnOK.gameObject.SetActive(true);
    }

    /// <summary>
    /// An item whose rank value is above 3 plays effect_legend; any other item, including one with
    /// a null rank, plays effect_normal, after stopping the matching stored audio if one is set.
    /// </summary>
    private void PlaySound(ItemBase item)
    {
        // 전설
        if (item._ItemTableInfo.GetRank != null && (int)item._ItemTableInfo.GetRank.RankValue > 3)
        {
            if (_legendAudio != null)
            {
                OBTARIX.SoundManager.Instance.Stop(_legendAudio);
            }

            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend, 1.0f, false);
        }
        else
        {
            if (_normalAudio != null)
            {
                OBTARIX.SoundManager.Instance.Stop(_normalAudio);
            }

            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal, 1.0f, false);
        }
    }
    
    /// <summary>
    /// Pets use the same two sounds, with _petRank above 3 as the cutoff.
    /// </summary>
    private void PlaySound(PetInfo item)
    {
        // 전설
        if (item._petRank > 3)
        {
            if (_legendAudio != null)
            {
                OBTARIX.SoundManager.Instance.Stop(_legendAudio);
            }

            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend, 1.0f, false);
        }
        else
        {
            if (_normalAudio != null)
            {
                OBTARIX.SoundManager.Instance.Stop(_normalAudio);
            }

            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal, 1.0f, false);
        }
    }

    /// <summary>
    /// Runes cast their rank type to int and compare with 4 or more, the same integer cutoff as
    /// above 3.
    /// </summary>
    private void PlaySound(Rune rune)
    {
        // 전설
        if ((int)rune.GetTableInfo().GetRankType() >= 4)
        {
            if (_legendAudio != null)
            {
                OBTARIX.SoundManager.Instance.Stop(_legendAudio);
            }

            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend, 1.0f, false);
        }
        else
        {
            if (_normalAudio != null)
            {
                OBTARIX.SoundManager.Instance.Stop(_normalAudio);
            }

            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal, 1.0f, false);
        }
    }
	
	private void CreateEffect(Transform tr, float position_z) {
        // The effect is built and played only once per popup instance; later SetData calls on a
        // reused popup leave the first particle in place and do not replay it.
        if (this._particle == null)
        {
			// The effect sits 10 units up and position_z along z relative to tr, at unit scale and
			// turned -90 degrees about y.
			this._particle = UIContainerRoot.CreateChild <UIParticleController>(tr, 567734, "UIRuneComposeResultEffect", new Vector3(0f, 10.0f, position_z));
		    this._particle.transform.localScale = new UnityEngine.Vector3 (1, 1, 1);
		    this._particle.transform.localEulerAngles = new UnityEngine.Vector3 (0, -90.0f, 0);
			
			// 파티클 3Dtext의 렌더큐 직접 조절
			this._particle.transform.FindChild("particle_flash_combine").renderer.material.renderQueue = 30000;
			
            this._particle.gameObject.SetActive (true);
            this._particle.Play();
        }
	}

	protected void OnClickOK(ref POINTER_INFO ptr)
	{
		// Only the release event closes the popup; presses and other events are ignored.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
			return;

		Close();
	}
	#endregion  // Functions
}
