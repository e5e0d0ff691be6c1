using System.Text.RegularExpressions;
using Xunit;

// Issue 29: the cash shop and its gacha, the daily shops, VIP.
public class ShopTests
{
    // host/jobs/shop.txt against a server that gives 650 gems: the gem product shows its price tier's price and goes to
    // the billing stand-in, which answers unpaid (no PayShopItem, the gems stay); 1000 gold bought for 20 gems, a rune drawn
    // for 100, a stamina potion bought for 30, a pet's piece drawn for 100; two equipment box draws are paid and shown, the
    // third is refused by the game for too few gems.
    [Fact]
    public void ShopJob_TwoDrawsPaid_ThirdRefusedForGems_StorePurchaseUnpaid()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/shop.txt" }, environment: ("GAME_START_GEMS", "650"));

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "\"Buy 1,000 Gold?\"", "bought 1 of product 250310001 for 20 gems, 0 gold; 630 gems, 1000 gold left",
                            "UIBtnTitleGold/_btnProperty  [UIButton]  \"1,000\"", "_txtTitle  [SpriteText]  \"Rune Box\"", "drew rune",
                            "UIResultBuyRune/_imgBg/_txtTitle  [SpriteText]  \"Runes obtained\"",
                            "bought 1 of product 250810005 for 30 gems, 0 gold; 500 gems, 1000 gold left; 1 of item 100230001 held",
                            "_txtTitle  [SpriteText]  \"Pet Box\"", "drew a piece of pet", "UIResultBuyOneItem/_imgBg/_btnFrame/_imgSlot0/_imgGrade/UIPetIcon");
        HostProcess.InOrder(log, "UIBtnTitleGem/_btnProperty  [UIButton]  \"650\"", "_buyContainer/_txtPrice  [SpriteText]  \"$1.99\"",
                            "UIResultBuyOneItem/_imgBg/_btnFrame",
                            "UIBtnTitleGem/_btnProperty  [UIButton]  \"0\"", "\"Not enough gems. Go to the gem shop?\"");
        HostProcess.InOrder(log, "Shop.ShopItemList {", "\"product_type\":5", "drew item", "Shop.BuyShopItem", "drew item", "Shop.BuyShopItem");
        Assert.Equal(6, Regex.Matches(log, "Shop.BuyShopItem .* -> ok").Count);
        Assert.DoesNotContain("PayShopItem", log);
    }

    // host/jobs/vip.txt: no gems bought, so level 0; its special reward is taken once (the gems it gives shown,
    // the screen then shows it taken).
    [Fact]
    public void VipJob_SpecialRewardTakenOnce()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/vip.txt" });

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "User.InformVIP", "\"Take the special reward of this VIP level?\"", "VIP 390010000 special reward taken by user 1: 50 gems, 1 items",
                            "_imgSpecialRewardBg/_btnGotReward  [UIButton]  \"Taken\"", "UIBtnTitleGem/_btnProperty  [UIButton]  \"50\"");
    }

    // host/jobs/vip-daily.txt: the daily box refused for too few gems by the game, bought once for its price
    // (the bag given its items), then shown taken again when the screen asks the server anew.
    [Fact]
    public void VipDailyJob_BoxBoughtOnceADay()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/vip-daily.txt" }, environment: ("GAME_START_GEMS", "20"));

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "_imgDailyRewardBg/_btnReward  [UIButton]  \"30\"", "\"Not enough gems. Go to the gem shop?\"",
                            "\"Buy today's VIP box?\"", "VIP 390010000 daily box bought by user 1 for 30 gems, 40 left: 3 of 100220003, 2 of 100230001",
                            "_imgDailyRewardBg/_btnGotReward  [UIButton]  \"Taken\"", "UIBtnTitleGem/_btnProperty  [UIButton]  \"40\"",
                            "User.InformVIP", "_imgDailyRewardBg/_btnGotReward  [UIButton]  \"Taken\"", "host: no open control is named _imgDailyRewardBg/_btnReward");
        Assert.Single(Regex.Matches(log, @"User\.PurchaseVIP \{"));
    }

    // host/jobs/daily-shop.txt with 200 gold, 50 gems and 100 fairy powder mailed: the luxury shop's goods listed by its tab
    // (a view's list); the stones bought for 100 gold and the second group's good for 20 gems; the crystal's 300 gold refused
    // by the game; a refresh for 10 gems; the PvP shop's good leads to PvP's screen and back (the PvP job's); the alchemy
    // shop's stones bought for 50 fairy powder, its crystal refused for luxury powder; the friends' and guild shops' goods.
    [Fact]
    public void DailyShopJob_TwoGoodsBought_OneRefusedForGold_ShopRefreshed()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/daily-shop.txt" },
                                     environment: new[] { ("GAME_START_GOLD", "200"), ("GAME_START_GEMS", "50"), ("GAME_WELCOME_MAIL", "7:0:100") });

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "\"type\":1", "_groupBottom/_btnBuy  [UIButton]  \"300\"",
                            "bought good 251210001 of shop 1 for 100 of currency Gold; gems 50, gold 100", "of currency Gem; gems 30, gold 100",
                            "\"Not enough gold.\"", "\"Refresh for 10 gems? Luxury Shop: 2 of 2 refreshes left today.\"",
                            "refreshed shop 1 for 10 gems (1 of 2 today), 20 left", "\"The shop was refreshed.\"",
                            "\"type\":3", "\"Not enough PvP coins. Go to PvP?\"", "Mode.InformPVP", "\"Not enough league coins. Go to the league?\"");
        HostProcess.InOrder(log, "bought good 251220001 of shop 2 for 50 of currency FairyPowder; gems 20, gold 100; 50 of it left",
                            "\"Not enough luxury fairy powder. Go to extract?\"", "\"type\":5", "_groupTop/_btnBuy  [UIButton]  \"20\"",
                            "\"type\":6", "_groupTop/_btnBuy  [UIButton]  \"30\"");
        Assert.Equal(3, Regex.Matches(log, @"DailyShop\.Buy .* -> ok").Count);
    }

    // host/jobs/costumes.txt with 100 gems: the shop's two pages (made by Resize from the view's page tab) and its
    // wings; the hat and the uniform bought, the sword refused for gems by the game; the closet lists the two, both
    // worn from its tooltip; the hat hidden.
    [Fact]
    public void CostumesJob_TwoBoughtAndWorn_OneRefusedForGems_OneHidden()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/costumes.txt" }, environment: ("GAME_START_GEMS", "100"));

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log, "Item.CostumeInformList", "_tabPage/_clone1", "bought costume set 181010001 for 30 of currency Gem, 70 gems left",
                            "bought costume set 181010002 for 50 of currency Gem, 20 gems left; costumes 100610001, 100610002",
                            "\"Not enough gems. Go to the gem shop?\"", "_tabWing/_scr/Mover/UIScrollItemRootEx/slot/_imgBG/_imgIconBG/_btnBuy  [UIButton]  \"300\"",
                            "_groupHelmet/_imgBG/_txtName  [SpriteText]  \"Student Hat\"", "_groupArmor/_imgBG/_txtName  [SpriteText]  \"Student Uniform\"",
                            "UICostumeTooltip-UICostumeCloset/_imgBG  [BTButton]  \"Student Hat\"", "wears costume 5 (100610001)",
                            "wears costume 6 (100610002)", "costume 5 (100610001) hidden");
        Assert.Equal(2, Regex.Matches(log, @"Item\.CostumePurchase .* -> ok").Count);
        Assert.DoesNotContain("181020001", log);
    }
}
