using System.Collections.Generic;

/// <summary>
/// The products of one kind (a shop tab), by table code.
/// </summary>
public class ShopProductList
{
	public ProductListConstants.ProductType		_ProductType	{ get; private set; }
	public Dictionary<int, ShopProduct>			_ProductList	{ get; private set; }

	public ShopProductList(ProductListConstants.ProductType productType)
	{
		_ProductType	= productType;
		_ProductList	= new Dictionary<int, ShopProduct>();
	}
}
