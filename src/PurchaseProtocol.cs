using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PurchaseProtocol : ProtocolBase
{
	public int	_RetryCount	=	0;
	
	System.Action<PurchaseManager.RESULT>		_launchCallback;

	string	_lastAuthRequestProductID	=	string.Empty;

	public PurchaseProtocol()	:
		base()
	{
	}

	public string			GetLastAuthRequestProductID(){	return	_lastAuthRequestProductID;	}
	public void				ClearLastAuthRequestProductID(){	_lastAuthRequestProductID	=	string.Empty;	}
    
	public override void Process (Dictionary<string, object> receivedData)
	{
		Constants.Networks.Protocols.Purchase	protocol	=	(Constants.Networks.Protocols.Purchase)System.Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);
		
		switch(protocol)
		{
		case Constants.Networks.Protocols.Purchase.Authorized:		ReceivedAuthorized(receivedData);	break;
		case Constants.Networks.Protocols.Purchase.SuccessedPurchase:		ReceivedSuccessedPurchase(receivedData);	break;
		case Constants.Networks.Protocols.Purchase.RegisterPurchaseID:		ReceivedRegisterPurchaseID(receivedData);	break;
		case Constants.Networks.Protocols.Purchase.UncompletedPurchaseID:	ReceivedUncompletedPurchaseID(receivedData);	break;
		case Constants.Networks.Protocols.Purchase.DeletePurchaseID:	ReceivedDeletePurchaseID(receivedData);	break;
		case Constants.Networks.Protocols.Purchase.InformPurchaseHistory:	ReceivedInformPurchaseHistory(receivedData);	break;
		case Constants.Networks.Protocols.Purchase.PurchaseItem:	ReceivedPurchaseItem(receivedData);	break;
		case Constants.Networks.Protocols.Purchase.Review:	ReceivedMoveReviewPage(receivedData);	break;
		}
	}

	public void RequestAuthorized(string purchaseID, string productID, double amount, string signedData, string signature, System.Action<bool> afterCallback = null)
	{
		UILoadingIndicator.Show(UILoadingIndicator._showIndicatorTime);
		UISystemFadeOutPopUp.Confirm(920890022);
		_lastAuthRequestProductID	=	productID;

		string	osString	=	string.Empty;
#if ( UNITY_STANDALONE || UNITY_EDITOR ) && ! UNITY_ANDROID && ! UNITY_IPHONE
		osString	=	"mac";
#elif UNITY_ANDROID
		osString	=	"android";
#elif UNITY_IPHONE
		osString	=	"ios";
#endif

		Dictionary<string, object>	Dic	=	ProtocolBase.Dic(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
                                               Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
                                               "NPSN", string.Empty,
                                               "PurchaseID", purchaseID,
                                               "ProductID", productID,
                                               "Amount", amount,
                                               "SignedData", signedData,
                                               "Signature", signature,
                                               "Platform", SingletonGameObjectBase<ClientInfo>.Instance._StoreType,
                                               "OS", osString);
		int	requestID	=	NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Purchase.Authorized, Dic);
		SetProcessAfterEvent(requestID, afterCallback);
	}


	void ReceivedAuthorized (Dictionary<string, object> receivedData)
    {
		UILoadingIndicator.Hide();
		if (receivedData.ContainsKey("PurchaseID") == false)
		{
			Debug.LogError("PurchaseID is not contains");
			return;
		}
		
		if (receivedData.ContainsKey("ProductID") == false)
		{
			Debug.LogError("ProductID is not contains");
			return;
		}

		string			purchaseID			=	System.Convert.ToString(receivedData["PurchaseID"]);
		string			pid					=	System.Convert.ToString(receivedData["ProductID"]);

		if ( string.IsNullOrEmpty(purchaseID) )
		{
			Debug.LogError("purchaseID is null or empty");
			return;
		}
		
		if ( string.IsNullOrEmpty(pid) )
		{
			Debug.LogError("pid is null or empty");
			return;
		}

		SingletonGameObjectBase<PurchaseManager>.Instance.ReceivedAuthorized(purchaseID, pid);

		//최종 결제 금액 받아온다.
		if (receivedData.ContainsKey("Amount") == false)
		{
			Debug.LogError("amount is not contains");
			return;
		}

		long	amount	=	0;
		if ( long.TryParse(receivedData["Amount"].ToString(), out amount) == false )
		{
			Debug.LogError("amount parse failed");
			return;
		}
	}

	public void RequestSuccessedPurchase(string purchaseID, int productCode, System.Action<bool> afterCallback = null)
	{
		UILoadingIndicator.Show(UILoadingIndicator._showIndicatorTime);
		afterCallback	+=	HideLodingIndicator;

		Dictionary<string, object>	Dic	=	ProtocolBase.Dic(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
                                               Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
                                               "PurchaseID", purchaseID,
                                               "ProductCode", productCode);
		int	requestID = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Purchase.SuccessedPurchase, Dic);
		SetProcessAfterEvent(requestID, afterCallback);
	}


    void ReceivedSuccessedPurchase(Dictionary<string, object> receivedData)
    {
		if (receivedData.ContainsKey("money") == false)
		{
			Debug.LogError("Money is not contains");
			return;
		}

		if (receivedData.ContainsKey("TotalCash") == false)
		{
			Debug.LogError("TotalCash is not contains");
			return;
		}

		RequestInformPurchaseHistory();
		SingletonBase<GameInfo>.Instance.SetMoney(receivedData, false);
	}

	public void RequestRegisterPurchaseID(string pid, int productCode, System.Action<PurchaseManager.RESULT> launchCallback, System.Action<bool> afterCallback = null)
	{
		UILoadingIndicator.Show(0);
		afterCallback	+=	HideLodingIndicator;

		_launchCallback	=	launchCallback;

		Dictionary<string, object>	Dic	=	ProtocolBase.Dic(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
                                               "ProductID", pid,
                                               "ProductCode", productCode,
                                               "Platform", SingletonGameObjectBase<ClientInfo>.Instance._StoreType);

		int requestID = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Purchase.RegisterPurchaseID, Dic);
		SetProcessAfterEvent(requestID, afterCallback);
	}

	void ReceivedRegisterPurchaseID (Dictionary<string, object> receivedData)
	{
		if ( receivedData.ContainsKey("ProductID") == false )
		{
			Debug.LogError("ProductID is not contains");
			return;
		}
		
		if ( receivedData.ContainsKey("PurchaseID") == false )
		{
			Debug.LogError("PurchasID is not contains");
			return;
		}

		string	pid			=	System.Convert.ToString(receivedData["ProductID"]);
		string	purchaseId	=	System.Convert.ToString(receivedData["PurchaseID"]);
		int		productCode	=	System.Convert.ToInt32(receivedData["ProductCode"]);

		SingletonGameObjectBase<PurchaseManager>.Instance.LaunchPurchase(pid, purchaseId, productCode, _launchCallback);
	}

	public void RequestUncompletedPurchaseID(System.Action<bool> afterCallback = null)
	{
		UILoadingIndicator.Show(0);
		afterCallback	+=	HideLodingIndicator;

		Dictionary<string, object>	Dic	=	ProtocolBase.Dic(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
                                               "Platform", SingletonGameObjectBase<ClientInfo>.Instance._StoreType);
		
		int	requestID = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Purchase.UncompletedPurchaseID, Dic);
		SetProcessAfterEvent(requestID, afterCallback);
	}

	void ReceivedUncompletedPurchaseID (Dictionary<string, object> receivedData)
	{
		if ( receivedData.ContainsKey("PurchaseID") == false )
		{
			Debug.LogError("PurchaseID is not contains");
			return;
		}

		System.Collections.ArrayList	arrayList	=	receivedData["PurchaseID"] as System.Collections.ArrayList;
		if ( arrayList == null || arrayList.Count <= 0 )
		{
			return;
		}

		System.Collections.ArrayList	arrPurchaseID	=	arrayList[0] as System.Collections.ArrayList;

		if ( arrPurchaseID == null )
		{
			Debug.LogError("arrPurchaseID is null");
			return;
		}

		if ( arrPurchaseID.Count < 3 )
		{
			return;
		}

		string			purchaseID			=	System.Convert.ToString(arrPurchaseID[0]);
		string			pid					=	System.Convert.ToString(arrPurchaseID[1]);
		int				productCode			=	System.Convert.ToInt32(arrPurchaseID[2]);

		if ( string.IsNullOrEmpty(purchaseID) )
		{
			Debug.LogError("purchaseID is null or empty");
			return;
		}

		if ( string.IsNullOrEmpty(pid) )
		{
			Debug.LogError("pid is null or empty");
			return;
		}

		UISystemPopUp.Show(new SystemPopupInfo(920890018, () =>
		                                       {
			RequestSuccessedPurchase(purchaseID, productCode, delegate (bool a)
                                              {
				UISystemFadeOutPopUp.Confirm(920854201);  //결제가 완료되었습니다.
				RequestUncompletedPurchaseID();
			} );
		}, UISystemPopUp.ButtonTextCode.OK), false);

	}

	public void RequestDeletePurchaseID(string[] purchaseID)
	{
		Dictionary<string, object>	Dic	=	ProtocolBase.Dic(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence,
                                              "PurchaseID", purchaseID);
		
		int	requestID = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Purchase.DeletePurchaseID, Dic);
		SetProcessAfterEvent(requestID, null);
	}

	void ReceivedDeletePurchaseID (Dictionary<string, object> receivedData)
	{
	}

	public void RequestInformPurchaseHistory(System.Action<bool> afterCallback = null)
	{
		UILoadingIndicator.Show(0);
		afterCallback	+=	HideLodingIndicator;

		Dictionary<string, object>	Dic	=	new Dictionary<string, object>();
		Dic.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		Dic.Add(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		int requestID = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Purchase.InformPurchaseHistory, Dic);
		SetProcessAfterEvent(requestID, afterCallback);
	}

	void ReceivedInformPurchaseHistory(Dictionary<string, object> receivedData)
	{
		if ( receivedData.ContainsKey("PremiumLevel") == true )
		{
			int			premiumLevel	=	0;
			if ( int.TryParse(receivedData["PremiumLevel"].ToString(), out premiumLevel) == false )
			{
				Debug.LogError ("PremiumLevel int parse error");
			    return;
			}
			SingletonBase<GameInfo>.Instance._userInfo.SetPremiumLevel(premiumLevel);
		}
		
		if ( receivedData.ContainsKey("BuyableEvent") == true )
		{
			int			buyable	=	0;
			if ( int.TryParse(receivedData["BuyableEvent"].ToString(), out buyable) == false )
			{
				Debug.LogError ("buyable int parse error");
			    return;
			}

			SingletonBase<InGamePurchaseManager>.Instance.SetBuyablePurcahseEventPackage(buyable == 1, false);
		}

		if ( receivedData.ContainsKey("BuyableDaily") == true )
		{
			int			buyable	=	0;
			if ( int.TryParse(receivedData["BuyableDaily"].ToString(), out buyable) == false )
			{
				Debug.LogError ("buyable int parse error");
				return;
			}

			SingletonBase<InGamePurchaseManager>.Instance.SetBuyableDailyPackage(buyable == 1, false);
		}

		SingletonBase<InGamePurchaseManager>.Instance.ClearMonthPurchasedCode();

		if ( receivedData.ContainsKey("MonthPurchase") == true)
		{
			System.Collections.ArrayList	monthPurcahse	=	receivedData["MonthPurchase"] as System.Collections.ArrayList;
			if (  monthPurcahse == null )
			{
				Debug.LogError ("monthPurcahse is null ArrayList parse error");
				return;
			}

			if ( 0 < monthPurcahse.Count )
			{
				for (int i = 0; i < monthPurcahse.Count; ++i)
				{
					System.Collections.ArrayList	aTamapPurchase	=	monthPurcahse[i] as System.Collections.ArrayList;
					
					int		purchase;
					if ( int.TryParse(aTamapPurchase[0].ToString(), out purchase) == false )
					{
						Debug.LogError ("monthPurcahse[0] int parse error");
						continue;
					}

					int		purchased;
					if ( int.TryParse(aTamapPurchase[1].ToString(), out purchased) == false )
					{
						Debug.LogError ("monthPurcahse[1] int parse error");
						continue;
					}

					if ( 0 < purchased )
					{
						SingletonBase<InGamePurchaseManager>.Instance.AddMonthPurchasedCode(purchase);
					}
				}
			}
		}

		SingletonBase<InGamePurchaseManager>.Instance.SetBuyablesMonthEvent(new Dictionary<int, bool>());

		if ( receivedData.ContainsKey("HeroPurchase") == true )
		{
			System.Collections.ArrayList	monthEvents	=	receivedData["HeroPurchase"] as System.Collections.ArrayList;
			if (  monthEvents == null )
			{
				Debug.LogError ("monthEvents is null ArrayList parse error");
				return;
			}

			if ( 0 < monthEvents.Count )
			{
				for (int i = 0; i < monthEvents.Count; ++i)
				{
					System.Collections.ArrayList	monthEvent	=	monthEvents[i] as System.Collections.ArrayList;
					
					int		monthCode;
					if ( int.TryParse(monthEvent[0].ToString(), out monthCode) == false )
					{
						Debug.LogError ("monthEvent[0] int parse error");
						continue;
					}

					int		tryPurcahsed;
					if ( int.TryParse(monthEvent[1].ToString(), out tryPurcahsed) == false )
					{
						Debug.LogError ("monthEvent[1] int parse error");
						continue;
					}

					if ( 0 < tryPurcahsed )
					{
						SingletonBase<InGamePurchaseManager>.Instance.SetBuyablesMonthEvent(monthCode, false);
					}
				}
			}
		}

		if ( receivedData.ContainsKey("SpecialPurchase") == true )
		{
			System.Collections.ArrayList	specialPurchase	=	receivedData["SpecialPurchase"] as System.Collections.ArrayList;
			if (  specialPurchase == null )
			{
				Debug.LogError ("specialPurchase is null ArrayList parse error");
				return;
			}

			if ( 0 < specialPurchase.Count )
			{
				bool	buyable	=	true;
				for (int i = 0; i < specialPurchase.Count; ++i)
				{
					System.Collections.ArrayList	monthEvent	=	specialPurchase[i] as System.Collections.ArrayList;
					
					int		purchaseCode;
					if ( int.TryParse(monthEvent[0].ToString(), out purchaseCode) == false )
					{
						Debug.LogError ("specialPurchase[0] int parse error");
						continue;
					}

					int		purchaseFlag;
					if ( int.TryParse(monthEvent[1].ToString(), out purchaseFlag) == false )
					{
						Debug.LogError ("specialPurchase[1] int parse error");
						continue;
					}

					if ( 0 < purchaseFlag )
					{
						int		levelupPack	=	SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLevel(LevelType.Normal);
						
						if ( 10 < levelupPack )
						{
							int		idAdd			=	levelupPack/10;
							int		packageCode		=	140510101 + idAdd;
							if ( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(packageCode) == false )
							{
								buyable	=	false;
								break;
							}

							if ( purchaseCode == packageCode )
							{
								buyable	=	false;
								break;
							}
						}
					}
				}

				SingletonBase<InGamePurchaseManager>.Instance.SetBuyableLevelUpPackage(buyable);
			}
		}

		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()) == true)
		{
			SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()).Refresh();
		}
	}

	public void RequestPurchaseItem(int code, System.Action<bool> afterCallback)
	{
		Dictionary<string, object> Dic = new Dictionary<string, object>();

		Dic.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		Dic.Add(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		Dic.Add("ObjectCode", code);

		int requestID = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Purchase.PurchaseItem, Dic);
		SetProcessAfterEvent(requestID, afterCallback);
	}

	void ReceivedPurchaseItem (Dictionary<string, object> receivedData)
	{
		SingletonBase<GameInfo>.Instance.SetMoney(receivedData, false);
	}

	// 스토어 결제하기 버튼 또는 리뷰 입력 요청
	public void RequestMoveReviewPage(int result)
	{
		if (result == 1)
			UILoadingIndicator.Show(0);

		Dictionary<string, object> Dic = new Dictionary<string, object>();

		Dic.Add(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		Dic.Add("ShopState", result);

		NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Purchase.Review, Dic);
	}

	// 리뷰 작성으로 이동하기 버튼 또는 스토어 결제하기 결과 받기
	void ReceivedMoveReviewPage (Dictionary<string, object> receivedData)
	{
		HideLodingIndicator(true);

		SingletonBase<GameInfo>.Instance._userInfo.SetShopState(System.Convert.ToInt32(receivedData["ShopState"]));
		if (string.IsNullOrEmpty(System.Convert.ToString(receivedData["ShopUrl"])) == false) Application.OpenURL(System.Convert.ToString(receivedData["ShopUrl"]));
	}
}
