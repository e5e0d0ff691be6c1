using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseManager : SingletonGameObjectBase<PurchaseManager>
{
	struct ProductInfo
    {
		public int _tableCode;
		public string _pid;
		public double _price;

		public ProductInfo(int tableCode, string pid, double price)
        {
			_tableCode = tableCode;
			_pid = pid;
			_price = price;
        }
    }

	private const string FAILURE = "failure";
	private const string SUCCESS = "success";
	private const string CANCEL = "cancel";

	private const string OK_CODE = "0000";
	private const string DUPLICATE_CODE = "3211";

	private const string PRODUCT_ID = "productId";
	private const string CURRENCY	= "kr";

	private const string OK = "ok";
	private const string PRODUCT_CODE = "productCode";
	private const string SIGNATURE = "signature";
	private const string SIGNED_DATA = "signedData";

	private List<ProductInfo> _products;
	private string _purchaseID;
	private int _productCode;
	private Action<RESULT> _nativeResultCallback;
	private Action<RESULT> _completedCallback;

	private bool _flagOnUncompletedPurchase;
	private string _paramOnUncompletedPurchase;
	private bool _flagOnLaunchFinished;
	private string _paramOnLaunchFinished;
	private bool _flagOnConsumeFinished;
	private string _paramOnConsumeFinished;

    protected override void _Awake()
    {
        base._Awake();

		_products = new List<ProductInfo>();

		string column_used = "purchase_enable";
		string column_price = string.Empty;
		string column_pid = string.Empty;

	#if UNITY_EDITOR
		column_price = "price_cash_win";
		column_pid = "pid";
	#elif UNITY_ANDROID
		column_price = "price_cash_aos";
		column_pid = "pid_google";
	#elif UNITY_IOS
		column_price = "price_cash_iso";
		column_pid = "pid_ios";
	#else
		column_price = "price_cash_win";
		column_pid = "pid";
	#endif

		List<int> codes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(
			GameUtil.GetCategoryCode (Constants.CodeTableCategory.ShopItem));
		for(int i=0, max=codes.Count; i<max; ++i)
		{
			// is not enable item
			int used = 1;
			if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData (codes[i], column_used))
				used = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (codes[i], column_used);
			if(used == 0)
				continue;

			// is not in-app-purchase item
			float price = (float) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (codes[i], column_price);
			string pid  = (string) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData (codes[i], column_pid);
			if(string.IsNullOrEmpty(pid))
				continue;
			if(pid.Equals("0"))
				continue;

			ProductInfo info = new ProductInfo(codes[i], pid, price);
			_products.Add (info);
		}
    }

	#region ---------- QueryPurchases ----------
	public void QueryPurchaseFinished()
    {
	}
    #endregion

	public double GetPrice(string pid)
    {
        for (int i = 0, length = _products.Count; i < length; i++)
        {
			if(_products[i]._pid.Equals(pid))
            {
				return _products[i]._price;
            }
        }

		Debug.LogError("GetPrice:: pid is not contains : " + pid);
		return -1;
	}

	public double GetPrice(int code)
    {
		for(int i=0, length=_products.Count; i<length; ++i)
        {
			if (_products[i]._tableCode == code)
				return _products[i]._price;
        }

		Debug.LogError("GetPrice:: code is not contains : " + code);
		return -1;
	}

	public string GetPID(int code)
    {
		for (int i = 0, length = _products.Count; i < length; i++)
		{
			if (_products[i]._tableCode == code)
            {
				return _products[i]._pid;
			}
		}

		return string.Empty;
	}

	public int GetTableCode(string pid)
	{
		for (int i = 0, length = _products.Count; i < length; i++)
		{
			if (_products[i]._pid.Equals(pid))
			{
				return _products[i]._tableCode;
            }
        }

		Debug.LogError("GetTableCode:: pid is not contains : " + pid);
		return -1;
    }

	#region ---------- 이어서 진행하지 못한 구매 처리 ----------
	public void OnUncompletedPurchase(string finishedData)
    {
		_flagOnUncompletedPurchase = true;
		_paramOnUncompletedPurchase = finishedData;
    }

	private void UncompletedPurchase(string finishedData)
    {
		UILoadingIndicator.Hide();

		// 서버에 자동으로 인증 요청
		if (string.Equals (finishedData, FAILURE))		// 실패
        {
			Debug.LogError("OnUncompletedPurchase failed");
			return;
        }
		else if(string.Equals(finishedData, OK))		// 성취 상품이 없음
        {
			return;
        }

		SystemPopupInfo info = new SystemPopupInfo(920890018, () =>
		{
			GameServerAutho(finishedData);
		}, UISystemPopUp.ButtonTextCode.OK);

		UISystemPopUp.Show(info, false);
    }
	#endregion

	public void OnLaunchFinished(string finishedData)
    {
		_flagOnLaunchFinished = true;
		_paramOnLaunchFinished = finishedData;
    }

	private void LaunchFinished(string finishedData)
    {
		if (finishedData.Equals(FAILURE))
		{
			UILoadingIndicator.AllHide();
			Debug.LogError("OnLaunchFinished failed");

			NativeResultCallback(RESULT.LAUNCH_FAILED);
		}
		else if(finishedData.Equals(CANCEL))
        {
			UILoadingIndicator.AllHide();
			_nativeResultCallback = null;
			_completedCallback = null;
			_purchaseID = null;
			_productCode = 0;
		}
        else
        {
			GameServerAutho(finishedData);
        }
	}

	#region ---------- 인앱상품구매 처리 완료 ----------
	public void OnConsumeFinished(string result)
    {
		_flagOnConsumeFinished = true;
		_paramOnConsumeFinished = result;
    }

	private void ConsumeFinished(string result)
    {
		if (string.Equals(result, FAILURE))
		{
			UILoadingIndicator.Hide();

			Debug.LogError("OnConsumeFinished failed");
			NativeResultCallback(RESULT.CONSUME_FAILED);
			return;
		}

		NativeResultCallback(RESULT.SUCCESS);
	}
    #endregion

    void Update()
    {
		if (_flagOnUncompletedPurchase)
        {
			UncompletedPurchase(_paramOnUncompletedPurchase);
			_flagOnUncompletedPurchase = false;
			_paramOnUncompletedPurchase = null;
		}

		if(_flagOnLaunchFinished)
        {
			LaunchFinished(_paramOnLaunchFinished);
			_flagOnLaunchFinished = false;
			_paramOnLaunchFinished = null;
		}

		if(_flagOnConsumeFinished)
        {
			ConsumeFinished(_paramOnConsumeFinished);
			_flagOnConsumeFinished = false;
			_paramOnConsumeFinished = null;
		}
    }

    public void ConsumePurchase(string pid)
    {
		if(string.IsNullOrEmpty(pid))
        {
			Debug.LogError("pid is null or empty");
			return;
        }

		NativeManager.Instance.ConsumePurchase(pid, pid);
	}

	public void LaunchPurchase(string pid, string purchaseID, int productCode, Action<RESULT> completedCallback)
    {
		UILoadingIndicator.Show(UILoadingIndicator._showIndicatorTime);

		_purchaseID = purchaseID;
		_productCode = productCode;
		_completedCallback = completedCallback;

		NativeManager.Instance.LaunchPurchase(pid, purchaseID);
	}

	public void ReceivedAuthorized(string purchaseID, string pid)
    {
		if (string.IsNullOrEmpty(purchaseID))
        {
			Debug.LogError(string.Format("purchaseID is null or empty"));
			return;
        }

		if(string.IsNullOrEmpty(pid))
        {
			Debug.LogError(string.Format("pid is null or empty"));
			return;
        }

		_nativeResultCallback = (result) =>
		{
			// 서버 검증
			if (result == RESULT.SUCCESS)
			{
				ProtocolManager.Instance.purchaseProtocol.RequestSuccessedPurchase(purchaseID, _productCode, (bool isSuccess) =>
				{
					UILoadingIndicator.Hide();
					if (isSuccess)
					{
						ResultProcessCallback(RESULT.SUCCESS);
					}
					else
					{
						ResultProcessCallback(RESULT.SUCCESS_FAILED);
					}
				});
			}
			else
			{
				ResultProcessCallback(result);
			}
		};
		ConsumePurchase(pid);
	}

	private void GameServerAutho(string finishedData)
    {
		if(string.IsNullOrEmpty(finishedData))
        {
			UILoadingIndicator.AllHide();
			Debug.LogError("signedData is null or empty");
			return;
		}
		else if(string.Equals(finishedData, FAILURE))		// 실패
        {
			UILoadingIndicator.AllHide();
			Debug.LogError("OnLaunchFinished failed");
			return;
        }
		else if(string.Equals(finishedData, CANCEL))
        {
			UILoadingIndicator.AllHide();
			Debug.LogError("OnLaunchFinished cancel");
			return;
		}

		string pid = string.Empty; // 상품 아이디
		string signature = string.Empty; // 서명
		string signedData = string.Empty; // JSON

		string signature_startKey = "\"hxh_signature\" : \"";
		string signat_endKey = "\"hxh_signedData\" : ";
		if(!finishedData.Contains(signature_startKey))
        {
			Debug.LogError("signature parse : startKey is not contains\nstartKey : " + signature_startKey);
			return;
		}

		if(!finishedData.Contains(signat_endKey))
        {
			Debug.LogError("signature parse : endKey is not contains\nendKey : " + signat_endKey);
			return;
		}

		int start = finishedData.IndexOf(signature_startKey) + signature_startKey.Length;
		int end = finishedData.IndexOf(signat_endKey) - start - 3;
		signature = finishedData.Substring(start, end);

		string signedData_endKey = "\"hxh_signedData\" : ";
		start = finishedData.IndexOf(signedData_endKey) + signedData_endKey.Length;
		end = finishedData.Length - start - 2;
		signedData = finishedData.Substring(start, end);

		string productID_startKey = "\"productId\":\"";
		if(!signedData.Contains(productID_startKey))
        {
			Debug.LogError("signedData parse : startKey is not contains\nstartKey : " + productID_startKey);
			return;
		}
		start = signedData.IndexOf(productID_startKey) + productID_startKey.Length;
		end = 19;
		pid = signedData.Substring(start, end);

		ProtocolManager.Instance.purchaseProtocol.RequestAuthorized(string.Empty, pid, GetPrice(pid), signedData, signature, null);

	}

	private void NativeResultCallback(RESULT result)
	{
		if (_nativeResultCallback == null)
		{
			switch (result)
			{
				case RESULT.LAUNCH_FAILED:
				case RESULT.CONSUME_FAILED:
				case RESULT.SUCCESS_FAILED:
				{
					SystemPopupInfo info = new SystemPopupInfo(920890020, () =>
					{
						if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
                        {
							SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()).Close();
						}
					}, UISystemPopUp.ButtonTextCode.OK);

					UISystemPopUp.Show(info, false);
					break;
				}
			}
			return;
		}

		var tmp = _nativeResultCallback;
		_nativeResultCallback = null;
		tmp(result);
	}

	private void ResultProcessCallback(RESULT result)
    {
		switch (result)
        {
			case RESULT.LAUNCH_FAILED:
			case RESULT.CONSUME_FAILED:
			case RESULT.SUCCESS_FAILED:
            {
				SystemPopupInfo info = new SystemPopupInfo(920890020, () =>
				{
					if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
					{
						SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()).Close();
					}
				}, UISystemPopUp.ButtonTextCode.OK);

				UISystemPopUp.Show(info, false);
				break;
			}
		}

		if(_completedCallback == null)
        {
			return;
        }

		var tmp = _completedCallback;
		_completedCallback = null;
		tmp(result);

		string popupName = UIDailyBuy.GetDefaultName();
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(popupName))
        {
			UIDailyBuy popup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(popupName) as UIDailyBuy;
			popup.PurchaseCompletedCallback(result);
		}
	}

    public enum RESULT : int
    {
        SUCCESS = 0,
        LAUNCH_FAILED,
        CONSUME_FAILED,
        SUCCESS_FAILED,
    }
}
