/*
 * Plays the equipment screen from a profile holding 300 gold. It buys the first weapon and the
 * first helmet in the shop, then wears and takes off the bronze sword through the left-hand list
 * and wears the bronze helmet. It checks the saved item ids, the doll's sprites, the attack
 * readout and the saved portrait, then enters a fight to see the portrait used there.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class EquipmentTests : GameTest
    {
        public EquipmentTests() : base("stickman_gold=300") { }

        /// <summary>
        /// The null-conditional gives null for an Image with no sprite, which is how an empty doll
        /// slot is checked.
        /// </summary>
        static string Sprite(string path) { return At(path).GetComponent<Image>().sprite?.name; }

        [Fact]
        public void BoughtItemsAreWornAndTakenOffWithStatsDollAndPortrait()
        {
            Run("click Canvas/TopPanel/Shop", "click Canvas/Shop/WeaponTab/Items/ShopItem/Buy",
                "click Canvas/Shop/Tabs/Helmet", "click Canvas/Shop/HelmetTab/Items/ShopItem/Buy",
                "click Canvas/Shop/Close", "wait 0.3", "click Canvas/TopPanel/Equipment", "wait 0.5");
            Assert.Equal("Equipment", SceneName);

            Run("click Canvas/Slots/LeftHand");
            Assert.True(Shown("Canvas/LeftHandItems/List/Items/sword_bronze"));
            Assert.False(Shown("Canvas/LeftHandItems/List/Items/sword_silver"));
            Run("click Canvas/LeftHandItems/List/Items/sword_bronze");
            Assert.Equal("sword_bronze", PlayerPrefs.GetString("playerStickmanLeftHandID"));
            Assert.Equal("sword_bronze", Sprite("Canvas/Doll/LeftHand"));
            Assert.Equal(18f, Value("Canvas/Attack/Yellow"));
            // With the sword worn the text reads 21, 3 more than the 18 on the yellow bar; taken
            // off, the text is 18 again.
            Assert.Equal("21", Text("Canvas/Attack/Value"));

            // The worn item clicked again comes off.
            Run("click Canvas/LeftHandItems/List/Items/sword_bronze");
            Assert.Equal("", PlayerPrefs.GetString("playerStickmanLeftHandID"));
            Assert.Null(Sprite("Canvas/Doll/LeftHand"));
            Assert.Equal("18", Text("Canvas/Attack/Value"));

            // A hand leaves the portrait alone; the head saves it again.
            PlayerPrefs.DeleteKey("stickman_avatar_texture");
            Run("click Canvas/LeftHandItems/List/Items/sword_bronze");
            Assert.False(PlayerPrefs.HasKey("stickman_avatar_texture"));
            Run("click Canvas/Slots/Head", "click Canvas/HeadItems/List/Items/helmet_bronze");
            Assert.Equal("helmet_bronze", Sprite("Canvas/Doll/Helmet"));
            Assert.True(PlayerPrefs.HasKey("stickman_avatar_texture"));

            Run("click Canvas/TopPanel/Home", "wait 0.5", "click Canvas/Play", "wait 0.5", "click Canvas/Map/Theme1/Level1", "wait 0.5");
            Assert.Equal("Game", SceneName);
            Assert.NotEqual("avatar_default", Sprite("Canvas/PlayerAvatar"));
        }
    }
}
