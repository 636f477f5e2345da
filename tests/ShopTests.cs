/*
 * Drives the shop UI through clicked paths and checks the gold and crystal counters, the saved
 * prefs and which panels are visible. The two base arguments seed stickman_gold 150 and
 * stickman_crystal 15, and every amount asserted below is worked out from those figures.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ShopTests : GameTest
    {
        public ShopTests() : base("stickman_gold=150", "stickman_crystal=15") { }

        [Fact]
        public void ShopSellsItemsAndOffersAndNotEnoughGoldLeadsToTheGoldTab()
        {
            // The shop opens on the weapon tab. The first item costs 100 and the third costs 40.
            Run("click Canvas/TopPanel/Shop");
            Assert.True(Shown("Canvas/Shop/WeaponTab"));
            Assert.False(Shown("Canvas/Shop/ArmorTab"));
            Assert.Equal("100", Text("Canvas/Shop/WeaponTab/Items/ShopItem/Price"));
            Assert.Equal("40", Text("Canvas/Shop/WeaponTab/Items/ShopItem#3/Price"));

            // 150 − 100 leaves 50 gold. The item shows as bought, and its bought flag is saved
            // under its item key.
            Run("click Canvas/Shop/WeaponTab/Items/ShopItem/Buy");
            Assert.Equal("50", Text("Canvas/TopPanel/Gold"));
            Assert.True(Shown("Canvas/Shop/WeaponTab/Items/ShopItem/Bought"));
            Assert.Equal(1, PlayerPrefs.GetInt("item_bought_sword_bronze"));

            // The second item costs more than the 50 gold left, so the gold-shortage dialog
            // appears and the balance stays at 50. The waits let the dialog's transitions finish
            // before the checks.
            Run("click Canvas/Shop/WeaponTab/Items/ShopItem#2/Buy", "wait 0.3");
            Assert.True(Shown("Canvas/NotEnoughGold"));
            Assert.Equal("50", Text("Canvas/TopPanel/Gold"));
            // The dialog's Buy button closes it and switches the shop to the gold tab in place of
            // the weapon tab.
            Run("click Canvas/NotEnoughGold/Buy", "wait 0.3");
            Assert.False(Shown("Canvas/NotEnoughGold"));
            Assert.True(Shown("Canvas/Shop/GoldTab"));
            Assert.False(Shown("Canvas/Shop/WeaponTab"));

            // 500 gold for 10 crystals, then a heal for gold and energy for gold.
            Run("click Canvas/Shop/GoldTab/Items/Gold1/Buy");
            // 50 + 500 gives 550 gold, and 15 − 10 leaves 5 crystals.
            Assert.Equal("550", Text("Canvas/TopPanel/Gold"));
            Assert.Equal("5", Text("Canvas/TopPanel/Crystal"));
            Run("click Canvas/Shop/Tabs/Boosters", "click Canvas/Shop/BoostersTab/Items/Booster1/Buy",
                "click Canvas/Shop/Tabs/Energy", "click Canvas/Shop/EnergyTab/Items/Energy1/Buy");
            // The booster and the energy pack cost 350 together, taking the balance from 550 to
            // 200.
            Assert.Equal(3, PlayerPrefs.GetInt("stickman_healtBonus"));
            Assert.Equal(15, PlayerPrefs.GetInt("stickman_energy"));
            Assert.Equal("200", Text("Canvas/TopPanel/Gold"));
        }

        [Fact]
        public void InAppShopReportsTheUnpaidStoreAndRemoveAdsHidesWhenAdsAreOff()
        {
            // The remove-ads item makes the in-app message report that the purchase failed.
            Run("click Canvas/TopPanel/Shop", "click Canvas/Shop/Tabs/NoAds", "click Canvas/Shop/NoAdsTab/Items/RemoveAds", "wait 0.1");
            Assert.True(Shown("Canvas/InAppMessage"));
            Assert.Equal("Purchase failed.", Text("Canvas/InAppMessage/Message"));

            Run("click Canvas/InAppMessage/Ok", "wait 0.3", "click Canvas/Shop/Tabs/Crystal", "click Canvas/Shop/CrystalTab/Items/BuyCrystals", "wait 0.1");
            Assert.False(Shown("Canvas/InAppShop/iOS"));
            Assert.True(Shown("Canvas/InAppShop/Amazon/Shield_x3"));
            // The pack click is still logged as an analytics button event, even though the
            // purchase fails.
            Run("click Canvas/InAppShop/Amazon/Shield_x3", "wait 0.5");
            Assert.Contains("Log: [analytics] ButtonClick Inapp_item_button_click.Shield_x3", log);
            Assert.Equal("Purchase failed.", Text("Canvas/InAppMessage/Message"));
            // Restore hides its own button but leaves the store open and the crystals at their
            // seeded 15.
            Run("click Canvas/InAppMessage/Ok", "click Canvas/InAppShop/Amazon/Restore", "wait 0.5");
            Assert.True(Shown("Canvas/InAppShop"));
            Assert.False(Shown("Canvas/InAppShop/Amazon/Restore"));
            Assert.Equal("15", Text("Canvas/TopPanel/Crystal"));

            Assert.True(Shown("Canvas/Shop/Tabs/NoAds"));
            // The shop is closed and reopened before the check. The assertion therefore covers
            // what the shop shows on its next open once ads are off.
            AMEvents.Ad.Banner.DisableAd();
            Run("click Canvas/Shop/Close", "wait 0.3", "click Canvas/TopPanel/Shop");
            Assert.False(Shown("Canvas/Shop/Tabs/NoAds"));
        }
    }
}
