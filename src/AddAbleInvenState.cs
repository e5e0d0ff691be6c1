/// <summary>
/// Inventory-space outcome codes, numbered 0 to 2 from Enough through NoMoreInven.
/// </summary>
public enum AddAbleInvenState : int
{
    Enough = 0,
    RequireMoreInven = 1,
    NoMoreInven = 2,
}
