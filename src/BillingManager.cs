/*
 * Drives in-app purchases through the native billing plugin for Android product IDs and keeps a
 * purchase on disk until it is sent to the server. InitCurrencyCode requests one fixed product to
 * learn the store currency. PurchaseItem blocks input, stores the callback and table code, and
 * requests the product. Its handler buys the first returned product, and the purchase handler
 * builds a receipt dictionary, saves it to PlayerPrefs on success and hands it to the callback.
 * SendPayShopItem forwards a successful receipt to the shop server, and CheckUnfinishPurchase
 * replays a saved one. _billingProduct, _completeAction and curTableCode hold one purchase at a
 * time.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using System.Collections.Generic;
using System;
using PlatformID = VoxelBusters.NativePlugins.PlatformID;

public class BillingManager : SingletonGameObjectBase<BillingManager>
{
	public string _CurrencyCode { get; protected set; }
    
	public void InitCurrencyCode()
	{
		// Stays usd unless the product request succeeds and returns at least one product.
		_CurrencyCode = "usd";

		BillingProduct regProduct = null;

		string pid = ShopItemDataTable.GetData(_initTableCode).GetPid;

		// Setup product
		var skuOtherUnique     = pid;
		// Only an Android ID is registered for the product.
		var skuOtherPlatformID = new PlatformID[] {PlatformID.Android(skuOtherUnique)};

		regProduct = BillingProduct.Create(LocalizationUtil.FindName(_initTableCode),
		                                   true, 				// Should the product be marked as consumable ?
		                                   skuOtherPlatformID);
		
		BillingProduct[] regProducts = new BillingProduct[1];
		regProducts[0] = regProduct;
		
		// Setup event listener
		Billing.DidFinishRequestForBillingProductsEvent += OnInitRequest;
		
		// The handler is attached before the request and removes itself on its first call.
		NPBinding.Billing.RequestForBillingProducts(regProducts);
	}
	
	/// <summary>
	/// Shop table row used only to query the store currency.
	/// </summary>
	int _initTableCode = 250210001;
	
	public void PurchaseItem(int tableCode, Action<Dictionary<string, object>> completeAction)
	{
		SingletonGameObjectBase<InputBlockManager>.Instance.InputBlockOpen();
		
		string pid = ShopItemDataTable.GetData(tableCode).GetPid;
		string itemName = LocalizationUtil.FindName(tableCode);
		
		// Replaces any previous callback, so if a second purchase starts before the first
		// finishes, only the newer callback is called.
		_completeAction = null;
		_completeAction = completeAction;

		curTableCode = tableCode;

		// Setup product
		var skuOtherUnique     = pid;
		
		var skuOtherPlatformID = new PlatformID[] {PlatformID.Android(skuOtherUnique)};
		
		BillingProduct regProduct = null;
		
		regProduct = BillingProduct.Create(itemName, 					// Name
		                                   true, 						// Should the product be marked as consumable ?
		                                   skuOtherPlatformID);
		
		BillingProduct[] regProducts = new BillingProduct[1];
		regProducts[0] = regProduct;
		
		Billing.DidFinishRequestForBillingProductsEvent += OnDidFinishProductsRequest;
		NPBinding.Billing.RequestForBillingProducts(regProducts);
	}
	
	void OnDidFinishProductsRequest (BillingProduct[] _regProductsList, string _error)
	{
		// Unsubscribed first so each request is handled once.
		Billing.DidFinishRequestForBillingProductsEvent -= OnDidFinishProductsRequest;
		
		if (_error == null)
		{
			_billingProduct = null;
			if (_regProductsList == null)
			{
				// On a null list, an empty list or an error, input is released but the stored
				// callback is not called.
				SingletonGameObjectBase<InputBlockManager>.Instance.InputBlockClose();
				return;
			}
			
			if (_regProductsList.Length == 0)
			{
				SingletonGameObjectBase<InputBlockManager>.Instance.InputBlockClose();
				return;
			}
			
			_billingProduct = _regProductsList[0];

			BuyItem();
		}
		else
		{
			SingletonGameObjectBase<InputBlockManager>.Instance.InputBlockClose();
		}
	}
	
	void OnInitRequest (BillingProduct[] _regProductsList, string _error)
	{
		Billing.DidFinishRequestForBillingProductsEvent -= OnInitRequest;
		
		if (_error == null)
		{
			if (_regProductsList == null)
			{
				return;
			}
			
			if (_regProductsList.Length == 0)
			{
				return;
			}

		
			// The code is lowercased, then EUR-area codes fold into eur before validation. Any
			// code IsValidCurrencyCode rejects falls back to usd.
			string codeStr = _regProductsList[0].CurrencyCode.ToLower();

			if(LocalizationUtil.IsEURCurrency(codeStr))
			{
				codeStr = "eur";
			}

			 if(LocalizationUtil.IsValidCurrencyCode(codeStr) == false)
			{
				codeStr = "usd";
			}

			_CurrencyCode = codeStr;
		}
	}
	
	BillingProduct _billingProduct;
	
	public void BuyItem()
	{
		// An already purchased product releases input and returns without subscribing or calling
		// the stored callback.
		if (NPBinding.Billing.IsProductPurchased(_billingProduct.ProductIdentifier))
		{
			SingletonGameObjectBase<InputBlockManager>.Instance.InputBlockClose();

			return;
		}
		
		Billing.DidFinishProductPurchaseEvent += OnDidFinishProductsPurchase;
		NPBinding.Billing.BuyProduct(_billingProduct);
	}
	
	void OnDidFinishProductsPurchase (BillingTransaction _transaction)
	{
		Billing.DidFinishProductPurchaseEvent -= OnDidFinishProductsPurchase;

		var receiptDic = new Dictionary<string, object>();

		// There are three outcomes. Verified and purchased gives a full receipt that is also
		// saved. Verified but not purchased leaves the dictionary empty, which SendPayShopItem
		// treats as a failure because isSuccess is missing. Otherwise isSuccess is false.
		if(_transaction != null && _transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS)
		{
			if(_transaction.TransactionState == eBillingTransactionState.PURCHASED)
			{
				receiptDic.Add("isSuccess", true);
				receiptDic.Add("productId", _transaction.ProductIdentifier);
				receiptDic.Add("purchaseToken", _transaction.TransactionIdentifier);
				receiptDic.Add("receipt", _transaction.TransactionReceipt);
				receiptDic.Add("identifier", _transaction.RawPurchaseData);
				// The price comes from the requested product, not from the transaction.
				receiptDic.Add("Price", _billingProduct.Price);

				SavePurchaseInfo(curTableCode, _transaction.ProductIdentifier, _transaction.TransactionIdentifier, _transaction.TransactionReceipt, _transaction.RawPurchaseData, _billingProduct.Price);
			}
			else
			{
				SingletonGameObjectBase<InputBlockManager>.Instance.InputBlockClose();
			}
		}
		else
		{
			receiptDic.Add("isSuccess", false);

			SingletonGameObjectBase<InputBlockManager>.Instance.InputBlockClose();
		}

		curTableCode = 0;

		// The callback is called once and cleared; input is released here only when there is no
		// callback, so on success with a callback input stays blocked after this method.
		if (null != _completeAction)
		{
			_completeAction(receiptDic);
			_completeAction = null;
		}
		else
		{
			SingletonGameObjectBase<InputBlockManager>.Instance.InputBlockClose();
		}
	}
	
	
	
	
	Action<Dictionary<string, object>> _completeAction;
	
	// 테이블 코드
	int curTableCode = 0;

	// 구매 정보 저장
	string TableCode 		= "TableCode";
	/// <summary>
	/// PlayerPrefs key names, together with TableCode above, under which the pending purchase is
	/// saved.
	/// </summary>
	string ProductId 		= "ProductId";
	string PurchaseToken	= "PurchaseToken";
	string PurchaseReceipt	= "PurchaseReceipt";
	string PurchaseIdentifier= "PurchaseIdentifier";
	string ProductPrice		= "ProductPrice";

	/// <summary>
	/// 상점 아이템 구매요청
	/// </summary>
	public void SendPayShopItem(int tableCode, Dictionary<string, object> receiptDic = null, System.Action<bool> afterAction = null)
	{
		bool isSuccess = false;
		// A null dictionary or a missing isSuccess key counts as failure.
		if(receiptDic != null && receiptDic.ContainsKey("isSuccess"))
		{
			isSuccess = Convert.ToBoolean(receiptDic["isSuccess"]);
		}
		
		if(isSuccess == true)
		{
			// Missing receipt fields are sent as empty strings and a missing price as 0.
			string productId = string.Empty;
			if(receiptDic.ContainsKey("productId"))
			{
				productId = receiptDic["productId"].ToString();
			}
			
			string purchaseToken = string.Empty;
			if(receiptDic.ContainsKey("purchaseToken"))
			{
				purchaseToken = receiptDic["purchaseToken"].ToString();
			}
			
			string receipt = string.Empty;
			if(receiptDic.ContainsKey("receipt"))
			{
				receipt = receiptDic["receipt"].ToString();
			}
			
			string identifier = string.Empty;
			if(receiptDic.ContainsKey("identifier"))
			{
				identifier = receiptDic["identifier"].ToString();
			}
			
			float price = 0;
			if(receiptDic.ContainsKey("Price"))
			{
				price = Convert.ToSingle(receiptDic["Price"]);
			}
			
			SingletonGameObjectBase<ProtocolManager>.Instance.shopProtocol.RequestPayShopItem(tableCode, productId, purchaseToken, receipt, identifier, price, afterAction);
		}
		else
		{
			// 구매 실패시 입력 풀어준다
			SingletonGameObjectBase<InputBlockManager>.Instance.InputBlockClose();
		}
	}
	
	/// <summary>
	/// 지불 정보 저장
	/// </summary>
	void SavePurchaseInfo(int tableCode, string productID, string purchaseToken, string receipt, string identifier, float price)
	{
		// Clearing first removes every key of an earlier record before the new one is written.
		ClearPurchaseInfo();

		PlayerPrefs.SetInt(TableCode, tableCode);
		PlayerPrefs.SetString(ProductId, productID);
		PlayerPrefs.SetString(PurchaseToken, purchaseToken);
		PlayerPrefs.SetString(PurchaseReceipt, receipt);
		PlayerPrefs.SetString(PurchaseIdentifier, identifier);
		PlayerPrefs.SetFloat(ProductPrice, price);
		// Written to disk right away, so the record outlasts a restart until ClearPurchaseInfo
		// removes it.
		PlayerPrefs.Save();
		
		SingletonGameObjectBase<IgaworksManager>.Instance.CheckPurchase(tableCode);
	}
	
	/// <summary>
	/// 지불 정보 삭제
	/// </summary>
	public void ClearPurchaseInfo()
	{
		PlayerPrefs.DeleteKey(TableCode);
		PlayerPrefs.DeleteKey(ProductId);
		PlayerPrefs.DeleteKey(PurchaseToken);
		PlayerPrefs.DeleteKey(PurchaseReceipt);
		PlayerPrefs.DeleteKey(PurchaseIdentifier);
		PlayerPrefs.DeleteKey(ProductPrice);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// 구매 확인
	/// </summary>
	void CheckUnfinishPurchase(Action<bool> action = null)
	{
		if(IsExistUnfinishPurchase() == true)
		{			
			// Rebuilds the same receipt shape that OnDidFinishProductsPurchase produces, so
			// SendPayShopItem handles it like a live purchase; input is blocked after the request
			// is issued.
			var receiptDic = new Dictionary<string, object>();
			
			receiptDic.Add("isSuccess", true);
			receiptDic.Add("productId", PlayerPrefs.GetString(ProductId));
			receiptDic.Add("purchaseToken", PlayerPrefs.GetString(PurchaseToken));
			receiptDic.Add("receipt", PlayerPrefs.GetString(PurchaseReceipt));
			receiptDic.Add("identifier", PlayerPrefs.GetString(PurchaseIdentifier));
			receiptDic.Add("Price", PlayerPrefs.GetFloat(ProductPrice));
			
			int tableCode = PlayerPrefs.GetInt(TableCode);
			SendPayShopItem(tableCode, receiptDic, action);
			
			// 구매 확인과 입력 제한을 건다.
			SingletonGameObjectBase<InputBlockManager>.Instance.InputBlockOpen();
		}
		else
		{
			if(action != null)
			{
				// With no saved record the action is told false immediately.
				action.Invoke(false);
			}
		}
	}

	/// <summary>
	/// 미완료된 구매가 있는지 확인
	/// </summary>
	bool IsExistUnfinishPurchase()
	{
		// All six keys must exist; a partial record is deleted and reported as absent.
		if( false == PlayerPrefs.HasKey(TableCode) || false == PlayerPrefs.HasKey(ProductId) || false == PlayerPrefs.HasKey(PurchaseToken) ||
			false == PlayerPrefs.HasKey(PurchaseReceipt) || false == PlayerPrefs.HasKey(PurchaseIdentifier) || false == PlayerPrefs.HasKey(ProductPrice) )
		{
			ClearPurchaseInfo();
			return false;
		}

		return true;
	}
}
