/*
 * Checks the coin shop, whose store answers unpaid unless StoreInventory.AnswersPaid is set, and
 * the clothes panel, where items cost coins and the chosen one is saved with the pet. Prices and
 * pack sizes show in the coin totals that each test asserts.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void TheCoinShopAsksTheStoreWhichAnswersUnpaid()
    {
        StartMain();
        Tap("CoinIcon");
        Wait(0.3);
        Tap("Small");
        Assert.True(Printed("store: purchase of small answered unpaid"));
        // An unpaid purchase leaves the starting 30 coins.
        Assert.Equal(30, Pet.GetCoins());
        Tap("Close");
        Assert.False(Shown("Payment(Clone)"));
    }

    [Fact]
    public void APaidPurchaseGrantsItsPackAndTheDonationAchievement()
    {
        StartMain();
        Tap("CoinIcon");
        Wait(0.3);
        StoreInventory.AnswersPaid = true;
        Tap("Small");
        // Small adds 500, Big adds 2500, and Donate adds 2500 plus the achievement, which only
        // Donate triggers.
        Assert.Equal(530, Pet.GetCoins());
        Tap("Big");
        Assert.Equal(3030, Pet.GetCoins());
        Assert.False(Printed("achievement"));
        Tap("Donate");
        Assert.Equal(5530, Pet.GetCoins());
        Assert.True(Printed("achievement ACHIEVEMENT_ID_PLACEHOLDER at 100%"));
    }

    [Fact]
    public void ClothesAreBoughtWithCoinsEquippedAndKept()
    {
        Saved(pet => SetCoins(pet, 200));
        StartMain();
        Tap("ClothesButton");
        Tap("HatRight");
        Assert.Equal("100", Label("SelectText"));
        Assert.True(Shown("Hat0"));
        Tap("SelectButton");
        // Hat 0 costs 100 of the 200 coins; slot 0 of equippedItems holds the hat.
        Assert.Equal((100, 0), (Pet.GetCoins(), Pet.equippedItems[0]));
        Assert.False(Shown("IndividPanel"));
        Start("cthulhu");
        Assert.True(Shown("Hat0"));
        Assert.True(Pet.unlockedHat[0]);
    }

    [Fact]
    public void OwnedClothesAreFreeTooFewCoinsOpenTheShopAndClosingRestores()
    {
        Saved(pet => { SetCoins(pet, 50); pet.unlockedHat[2] = true; });
        StartMain();
        Tap("ClothesButton");
        Tap("HatLeft");
        // An owned hat is free, so the label reads Select and the coins stay at 50.
        Assert.Equal("Select", Label("SelectText"));
        Tap("SelectButton");
        Assert.Equal((50, 2), (Pet.GetCoins(), Pet.equippedItems[0]));
        Tap("ClothesButton");
        Tap("BodyRight");
        Assert.Equal("Get More", Label("SelectText"));
        Tap("SelectButton");
        Assert.True(Shown("Payment(Clone)") && Shown("IndividPanel"));
        // With too few coins for body 1, the button opens the payment window and the body slot
        // keeps item 0. Reopening the panel shows the equipped items, not the previewed one.
        Assert.Equal(0, Pet.equippedItems[2]);
        Tap("ClothesButton");
        Assert.True(Shown("Body0") && Shown("Hat2"));
        Assert.False(Shown("Body1"));
    }
}
