/*
 * Caches the shop product lists, one per product type, from the server's product-list replies.
 * Each reply replaces the whole list of its type. Lookups check the cached product data first and
 * fall back to the data table for a code or column that the cache does not hold. ConvertType maps
 * a cash-shop tab to the type used as the key.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The shop's products, one list per kind, as the server sends them (product_type and the
/// products in "lists", each with its "code"). A value the server does not send for a code is
/// read from the data table.
/// </summary>
public class ProductListManager : SingletonGameObjectBase<ProductListManager>
{
	/// <summary>
	/// Each product type maps to the latest list received for it.
	/// </summary>
	private Dictionary<ProductListConstants.ProductType, ShopProductList> _productLists = new Dictionary<ProductListConstants.ProductType, ShopProductList>();

	/// <summary>
	/// This is the type used for a reply that carries no product_type.
	/// </summary>
	public ProductListConstants.ProductType _CurrentProductType;

	public override void Release()
	{
		_productLists.Clear();
	}

	public ProductListConstants.ProductType ConvertType(UICashShop.CashShopTabType tabType)
	{
		switch (tabType)
		{
			case UICashShop.CashShopTabType.Gem:		return ProductListConstants.ProductType.Gem;
			case UICashShop.CashShopTabType.Gold:		return ProductListConstants.ProductType.Gold;
			case UICashShop.CashShopTabType.Rune:		return ProductListConstants.ProductType.RuneBox;
			case UICashShop.CashShopTabType.EquipMent:	return ProductListConstants.ProductType.EquipBox;
			case UICashShop.CashShopTabType.Expend:		return ProductListConstants.ProductType.Expend;
			case UICashShop.CashShopTabType.Pet:		return ProductListConstants.ProductType.PetBox;
		}
		// A tab not listed here maps to None.
		return ProductListConstants.ProductType.None;
	}

	public void ReqProductList(ProductListConstants.ProductType productType, Action<bool> afterEvent)
	{
		ProtocolManager.Instance.shopProtocol.RequestShopItemList((int)productType, afterEvent);
	}

	/// <summary>
	/// A reply of the product list replaces the list of its kind (the current kind when the reply
	/// does not name one).
	/// </summary>
	public void AddProducts(Dictionary<string, object> data)
	{
		if (data == null)
			return;

		ProductListConstants.ProductType productType = data.ContainsKey("product_type")
			? (ProductListConstants.ProductType)Convert.ToInt32(data["product_type"])
			: _CurrentProductType;

		// A new list is always built and stored, so a reply with no "lists" leaves an empty list
		// for its type.
		ShopProductList productList = new ShopProductList(productType);
		ArrayList products = data.ContainsKey("lists") ? data["lists"] as ArrayList : null;
		if (products != null)
		{
			foreach (object entry in products)
			{
				Dictionary<string, object> product = entry as Dictionary<string, object>;
				// An entry that is not a dictionary, or that has no code, is skipped.
				if (product == null || !product.ContainsKey("code"))
					continue;

				int code = Convert.ToInt32(product["code"]);
				// When a code repeats, the later entry overwrites the earlier one.
				productList._ProductList[code] = new ShopProduct(code, product);
			}
		}
		_productLists[productType] = productList;
	}

	public bool IsExistProductList(ProductListConstants.ProductType productType)
	{
		return _productLists.ContainsKey(productType);
	}

	public ShopProductList GetProductList(ProductListConstants.ProductType productType)
	{
		ShopProductList productList;
		return _productLists.TryGetValue(productType, out productList) ? productList : null;
	}

	public bool IsExistData(int code, string columnName)
	{
		// This is true when any cached list has a non-null value for the column, or when the data
		// table has it.
		return FindValue(code, columnName) != null || SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(code, columnName);
	}

	public object GetData(int code, string columnName)
	{
		object value = FindValue(code, columnName);
		// A value that is missing, or stored as null, in every cached list is read from the data
		// table.
		return value ?? SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, columnName);
	}

	public object GetData(ProductListConstants.ProductType productType, int code, string columnName)
	{
		ShopProductList productList = GetProductList(productType);
		ShopProduct product;
		object value;
		// Only the list of the given type is searched. For example, code 100 in the Gem list with
		// a "price" entry returns that value, and otherwise the table value is used.
		if (productList != null && productList._ProductList.TryGetValue(code, out product) && product._Data.TryGetValue(columnName, out value))
			return value;

		return SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, columnName);
	}

	private object FindValue(int code, string columnName)
	{
		// The first list in dictionary order that has a value for the column wins.
		foreach (ShopProductList productList in _productLists.Values)
		{
			ShopProduct product;
			object value;
			if (productList._ProductList.TryGetValue(code, out product) && product._Data.TryGetValue(columnName, out value))
				return value;
		}
		return null;
	}
}
