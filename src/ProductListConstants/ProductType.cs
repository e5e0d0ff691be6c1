/*
 * Product categories with None at 0 and Count at 9, one past Expend.
 */
namespace ProductListConstants
{
    public enum ProductType
    {
        None = 0,
        PremiumPackage,
        Gem,
        Gold,
        RuneBox,
        EquipBox,
        PetBox,
        ExpendBox,
        Expend,
        Count,
    }
}
