/*
 * Shows a fixed consumer-rights notice about refunds and purchases made by minors. Create builds
 * the container and calls Setup, which fills the title and two sections with Korean text when the
 * language is kr and English text otherwise, then opens it. The close button and the back key both
 * close it, and CloseProccess then destroys the container by its name.
 */
using UnityEngine;

public class UIConsumerPopup : UIContainerBase
{
	private BTButton _btnbg;
	private UIButton _btnClose;

	private SpriteText _txtTitle;

	private SpriteText _txtSubTitle_1;
	private SpriteText _txtSubContents_1;

	private SpriteText _txtSubTitle_2;
	private SpriteText _txtSubContents_2;

	public static string GetDefaultName() { return "UIConsumerPopup"; }

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		// Back input is enabled above, so the back key closes the popup just as the close button
		// does.
		Close();
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public static UIConsumerPopup Create()
	{
		UIConsumerPopup ui = Create<UIConsumerPopup>(GetDefaultName(), 1000203);
		ui.Setup();

		return ui;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_btnbg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnbg");
		_btnClose = UIContainerRoot.AddInputDelegate<UIButton>(_btnbg.transform, "_btnClose", OnClickClose);
		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnbg.transform, "_txtTitle");
		_txtSubTitle_1 = UIContainerRoot.FindChildComponent<SpriteText>(_btnbg.transform, "_txtSubTitle_1");
		// Each section's body is looked up under its own title, not under the background.
		_txtSubContents_1 = UIContainerRoot.FindChildComponent<SpriteText>(_txtSubTitle_1.transform, "_txtSubContents_1");
		_txtSubTitle_2 = UIContainerRoot.FindChildComponent<SpriteText>(_btnbg.transform, "_txtSubTitle_2");
		_txtSubContents_2 = UIContainerRoot.FindChildComponent<SpriteText>(_txtSubTitle_2.transform, "_txtSubContents_2");
	}

	public void Setup()
	{
		// Any language other than kr, including unrecognized values, gets the English text.
		if (LocalizationUtil.GetLanguage() != LocalizationUtil.e_Language.kr.ToString())
		{
			SetDefualtPopup();
		}
		else
		{
			SetKoreaPopup();
		}
		
		Open();
	}

	private void SetKoreaPopup()
	{
		_txtTitle.Text = "청약철회 및 미성년자 결제 안내";
		_txtSubTitle_1.Text = "1.청약 철회 안내";
		_txtSubContents_1.Text = "게임 내 유료 아이템의 구매와 관련하여 고객님의 변심으로 환불을 원하실 경우 전자상거래 등에서의 소비자보호에 관한 법률 제17조(청약철회등)에 따라 결제 후 7일 이내에 소비자가 청약철회의 의사표시를 발송한 경우에는 결제 취소가 가능합니다.\n청약철회를 원하실 경우 고객센터를 통하여 문의 부탁드리며, 고객님께서 이미 구매하신 아이템이 고객님의 사용이나 일부소비 등으로 인하여 그 가치가 현저하게 감소 되었을 경우에는 청약 철회가 되지 않습니다.";
		_txtSubTitle_2.Text = "2. 미성년자가 법정대리인의 동의 없이 진행한 유료 아이템 결제의 취소";
		// The second section has a heading only; its body is left empty in both languages.
		_txtSubContents_2.Text = "";
	}

	private void SetDefualtPopup()
	{
		_txtTitle.Text = "Consumer Right of Defens and Minor refund";
		_txtSubTitle_1.Text = "1. Consumer right of defens";
		_txtSubContents_1.Text = "Product which was bought in cash can be refunded within 7 days in case unused.If you want to raise consumer defence, please contact us via Customer Service.Some product can't be refunded due to it will loss in value right after buying.";
		_txtSubTitle_2.Text = "2. Product which was bought by minor without any agreement from protector can be cancelled.";
		_txtSubContents_2.Text = string.Empty;
	}
	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		// Only the release event closes; unlike the reward popup, no click effect or sound plays.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;
		Close();
	}
}
