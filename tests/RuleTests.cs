/*
 * Checks the game's rules one by one, mostly by calling its static classes directly on a fresh
 * profile. The rules are star rewards and level progress, experience and level-up crystals,
 * refused overspends, booster counts, and buying and wearing items. They also include the daily
 * bonus streak, hit damage floors, fight endings and layer reuse, and the parsing of sparse XML.
 * Each class starts the game at the menu through GameTest, and the daily, damage and fight-end
 * classes set PlayerPrefs or click into a scene before each test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using InAppPurchaser;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.RuleTests
{
    #region Rewards for new stars and level progress

    public class Rewards : GameTest
    {
        [Fact]
        public void OnlyStarsAboveTheBestPay()
        {
            LevelInfo level = StickmanLevelManager.GetLevelInfo(8); // 50 gold, 1 crystal, 24 experience a star

            // From a best of 1 to 3 stars, the two new stars pay 2 × 50 = 100 gold, 2 crystals and
            // 2 × 24 = 48 experience. Going from 3 to 2 adds no new star and pays nothing.
            Assert.Equal(100, level.GetGoldReward(1, 3));
            Assert.Equal(2, level.GetCrystalReward(1, 3));
            Assert.Equal(48, level.GetExpierenceReward(1, 3));
            Assert.Equal(0, level.GetGoldReward(3, 2));
        }

        [Fact]
        public void StarsKeepTheBestResult()
        {
            StickmanLevelManager.SetStars(2, 2);
            StickmanLevelManager.SetStars(2, 1);

            Assert.Equal(2, StickmanLevelManager.GetStars(2));
            Assert.Equal(2, PlayerPrefs.GetInt("stars_2"));
            // Theme 1 counts the 2 stars of level 2, the only level with any.
            Assert.Equal(2, StickmanLevelManager.GetThemeStars(1));
        }

        [Fact]
        public void WithEveryLevelPassedTheCurrentLevelIsTheLast()
        {
            StickmanLevelManager.SetPassedLevels(40);

            // With all 40 passed, the current level stays 40 instead of pointing past the last.
            Assert.Equal(40, StickmanLevelManager.currentLevelNumber);
        }

        [Fact]
        public void PassedLevelsOpenTheNextLevelOnly()
        {
            Assert.True(StickmanLevelManager.GetIsLevelOpened(1));
            Assert.False(StickmanLevelManager.GetIsLevelOpened(2));

            StickmanLevelManager.SetPassedLevels(3);

            Assert.True(StickmanLevelManager.GetIsLevelPassed(3));
            // Passing 3 opens level 4, one past the passed count, and no further.
            Assert.True(StickmanLevelManager.GetIsLevelOpened(4));
            Assert.False(StickmanLevelManager.GetIsLevelOpened(5));
            Assert.Equal(3, PlayerPrefs.GetInt("stickman_passedLevels"));
        }
    }

    #endregion

    #region Experience, player level and the level-up crystals

    public class Experience : GameTest
    {
        [Fact]
        public void TheLevelFollowsTheThresholdsAndAJumpPaysFiveCrystalsOnce()
        {
            // 59 is one short of the 60 that level 2 needs.
            PlayerStickmanProfile.AddExpierence(59);
            Assert.Equal(1, PlayerStickmanProfile.PlayerLevel);
            Assert.Equal(0, PlayerStickmanProfile.Crystal);

            PlayerStickmanProfile.AddExpierence(1);
            Assert.Equal(2, PlayerStickmanProfile.PlayerLevel);
            Assert.Equal(5, PlayerStickmanProfile.Crystal);

            PlayerStickmanProfile.AddExpierence(300); // 360: past 180 and 360

            // Two levels are gained at once, from 2 to 4, yet the crystals only go from 5 to 10:
            // the jump pays 5 once, not per level.
            Assert.Equal(4, PlayerStickmanProfile.PlayerLevel);
            Assert.Equal(360, PlayerStickmanProfile.currentExpierence);
            Assert.Equal(10, PlayerStickmanProfile.Crystal);
        }

        [Fact]
        public void ExperienceIsPinnedAtTheMaxLevel()
        {
            PlayerStickmanProfile.AddExpierence(5000);
            PlayerStickmanProfile.AddExpierence(100);

            Assert.Equal(PlayerStickmanProfile.maxPlayerLevel, PlayerStickmanProfile.PlayerLevel);
            // 5100 experience is held at 4200, the experience of the top level, and the single
            // jump there pays 5 crystals.
            Assert.Equal(4200, PlayerStickmanProfile.currentExpierence);
            Assert.Equal(5, PlayerStickmanProfile.Crystal);
        }
    }

    #endregion

    #region Spending: energy, gold and crystals never go below zero

    public class Spending : GameTest
    {
        [Fact]
        public void EnergyRefusesToGoBelowZero()
        {
            EnergyController energy = EnergyController.instance;
            // Energy starts at 10 here, so removing 11 is refused outright and leaves it at 10
            // rather than 0.
            energy.RemoveEnergy(11);
            Assert.Equal(10, energy.GetEnergy());

            energy.RemoveEnergy(10);
            energy.RemoveEnergy(-1);
            // Negative amounts are ignored both ways, so they can neither add energy through a
            // removal nor remove it through an add.
            energy.AddEnergy(-1);

            Assert.Equal(0, energy.GetEnergy());
            Assert.False(energy.allowPlay);
        }

        [Fact]
        public void GoldAndCrystalsRefuseAnOverspend()
        {
            PlayerStickmanProfile.Gold = 100;
            PlayerStickmanProfile.Crystal = 3;

            // A spend of one more than held is refused whole rather than cut to 0; a spend of
            // exactly what is held is allowed.
            PlayerStickmanProfile.RemoveGold(101);
            PlayerStickmanProfile.RemoveCrystal(4);
            Assert.Equal(100, PlayerStickmanProfile.Gold);
            Assert.Equal(3, PlayerStickmanProfile.Crystal);

            PlayerStickmanProfile.RemoveGold(100);
            PlayerStickmanProfile.RemoveCrystal(3);
            Assert.Equal(0, PlayerStickmanProfile.Gold);
            Assert.Equal(0, PlayerStickmanProfile.Crystal);
        }
    }

    #endregion

    #region Booster counts

    public class Boosters : GameTest
    {
        [Fact]
        public void EachBoosterStartsAtTwoAndANegativeAddAddsNothing()
        {
            // AddBonus returns the new count. -3 adds nothing and leaves the starting 2, while +3
            // on rage gives 5.
            Assert.Equal(2, BonusController.AddBonus(BoosterType.Health, -3));
            Assert.Equal(5, BonusController.AddBonus(BoosterType.Rage, 3));
            Assert.Equal(2, BonusController.GetBonusQuantity(BoosterType.Shield));
        }

        [Fact]
        public void RemovingMoreThanHeldReturnsMinusOneAndKeepsTheCount()
        {
            // Taking 3 of 2 fails with -1 and changes nothing; taking exactly 2 returns the 0
            // left.
            Assert.Equal(-1, BonusController.RemoveBonus(BoosterType.Shield, 3));
            Assert.Equal(2, BonusController.GetBonusQuantity(BoosterType.Shield));
            Assert.Equal(0, BonusController.RemoveBonus(BoosterType.Shield, 2));
        }
    }

    #endregion

    #region Items: buying and wearing

    public class Items : GameTest
    {
        static string[] Ids(ItemParameters[] items) { return items.Select(i => i.id).ToArray(); }

        [Fact]
        public void ABoughtItemIsSavedAndMovesToTheBoughtList()
        {
            ItemsInfo items = AllXmlParameters.itemsInfo;
            var helmets = new[] { ItemType.Helmet };

            items.BuyItem("helmet_silver");

            // A purchase is stored as an int 1 under item_bought_ plus the item id.
            Assert.Equal(1, PlayerPrefs.GetInt("item_bought_helmet_silver"));
            // The two flags of GetAllItems pick bought and unbought items. true,false gives only
            // the bought helmet, false,true gives the other two in their order, and both true
            // gives all 3.
            Assert.Equal(new[] { "helmet_silver" }, Ids(items.GetAllItems(helmets, true, false)));
            Assert.Equal(new[] { "helmet_bronze", "helmet_gold" }, Ids(items.GetAllItems(helmets, false, true)));
            Assert.Equal(3, items.GetAllItems(helmets, true, true).Length);
        }

        [Fact]
        public void ClickingTheWornItemAgainTakesItOff()
        {
            AllXmlParameters.itemsInfo.BuyItem("helmet_bronze");
            PlayerStickmanProfile.HelmetId = "helmet_bronze";
            Run("click Canvas/TopPanel/Equipment", "wait 0.5", "click Canvas/Slots/Head", "wait 0.3");

            Run("click Canvas/HeadItems/List/Items/helmet_bronze");
            // The helmet worn before the click comes off, leaving an empty id; a second click
            // wears it again.
            Assert.Equal("", PlayerStickmanProfile.HelmetId);

            Run("click Canvas/HeadItems/List/Items/helmet_bronze");
            Assert.Equal("helmet_bronze", PlayerStickmanProfile.HelmetId);
        }
    }

    #endregion

    #region Daily bonus streak (through the menu scene)

    static class Daily
    {
        /// <summary>
        /// Builds a prefs entry for GameTest that dates the last bonus daysAgo days back, in the
        /// same short date format the tests compare with.
        /// </summary>
        public static string LastTaken(int daysAgo) { return "lastDailyBonusData=" + DateTime.Now.AddDays(-daysAgo).ToString("d"); }
    }

    public class DailyFirstStart : GameTest
    {
        [Fact]
        public void TheFirstStartIsStepZero()
        {
            Assert.True(Shown("Canvas/DailyBonus"));
            Run("click Canvas/DailyBonus/Take");

            Assert.Equal(100, PlayerStickmanProfile.Gold);
            Assert.Equal(0, PlayerPrefs.GetInt("currentDailyStep"));
            Assert.Equal(DateTime.Now.ToString("d"), PlayerPrefs.GetString("lastDailyBonusData"));
        }
    }

    public class DailyNextDay : GameTest
    {
        /// <summary>
        /// Step 2 was taken yesterday, so the streak goes on to step 3.
        /// </summary>
        public DailyNextDay() : base("currentDailyStep=2", Daily.LastTaken(1)) { }

        [Fact]
        public void TheNextDayContinuesTheStreak()
        {
            Assert.True(Shown("Canvas/DailyBonus"));
            Run("click Canvas/DailyBonus/Take");

            Assert.Equal(300, PlayerStickmanProfile.Gold); // the fourth prize
            Assert.Equal(3, PlayerPrefs.GetInt("currentDailyStep"));
        }
    }

    public class DailyAfterAGap : GameTest
    {
        public DailyAfterAGap() : base("currentDailyStep=2", Daily.LastTaken(3)) { }

        [Fact]
        public void AGapOfDaysStartsAgainAtStepZero()
        {
            Assert.True(Shown("Canvas/DailyBonus"));
            Run("click Canvas/DailyBonus/Take");

            Assert.Equal(100, PlayerStickmanProfile.Gold);
            // The three-day gap resets the streak to step 0, which pays the first prize of 100
            // again.
            Assert.Equal(0, PlayerPrefs.GetInt("currentDailyStep"));
        }
    }

    #endregion

    #region Damage types and their floors (a fight of level 1)

    public class Damage : GameTest
    {
        readonly RagdollController player;
        readonly RagdollController enemy;
        readonly List<string> sounds = new List<string>();

        public Damage()
        {
            // The bonus is taken first because its popup opens on a fresh start, and waiting 3.4
            // seconds brings the fight past its countdown.
            Run("click Canvas/DailyBonus/Take", "click Canvas/Play", "wait 0.5", "click Canvas/Map/Theme1/Level1", "wait 3.4");
            player = FightersController.instance.playerRagdollController;
            // Single requires exactly one fighter of team 2, the only enemy of level 1.
            enemy = Object.FindObjectsOfType<RagdollController>().Single(r => r.team == 2);
            enemy.RecieveDamage(20);
            // Records the name of each clip played so a test can check which hit sound a hit made.
            Engine.SoundPlayed += (source, clip, loop) => sounds.Add(clip.name);
        }

        /// <summary>
        /// A hit of the player's hand on the enemy's body at no speed: its raw damage is below
        /// zero, so what it takes is the floor of its type.
        /// </summary>
        float Hit()
        {
            sounds.Clear();
            float before = enemy.health;
            FightersController.DealDamage(player.RightHand.GetComponent<DamageDealer>(), enemy.Body.GetComponent<DamageCatcher>(), new Collision2D());
            return before - enemy.health;
        }

        [Fact]
        public void AShieldBlocksAndTheBlockDoesNoDamage()
        {
            enemy.isShield = true;

            // A shielded enemy takes 0 damage and only the block sound plays.
            Assert.Equal(0f, Hit());
            Assert.Equal(new[] { "Block" }, sounds);
        }

        [Fact]
        public void RageMakesAPowerHitOfAtLeastTwo()
        {
            player.isRageMode = true;

            // In rage the floor is 2 and the hit plays the power sound instead.
            Assert.Equal(2f, Hit());
            Assert.Equal(new[] { "Power" }, sounds);
        }

        [Fact]
        public void RageAgainstAShieldIsWeighedByRageAgainstBlock()
        {
            player.isRageMode = true;
            enemy.isShield = true;
            RagdollParameters noBlock = new RagdollParameters { block = -enemy.totalParameters.block };
            // Adding a block of minus the enemy's total block brings its block to 0, so rage
            // outweighs the shield and the power floor of 2 applies.
            enemy.additionalParameters += noBlock;
            Assert.Equal(2f, Hit());

            enemy.additionalParameters += new RagdollParameters { block = -noBlock.block };
            player.additionalParameters += new RagdollParameters { rage = -player.totalParameters.rage };
            // The block is given back and the player's rage is set to 0 the same way; now the
            // block outweighs rage and the hit does nothing.
            Assert.Equal(0f, Hit());
        }

        [Fact]
        public void RageTurnedOnAgainAfterItRanOutLastsAgain()
        {
            // The enemy is stopped so that the fight neither ends nor interferes while rage runs
            // its time.
            enemy.isActive = false;
            player.isRageMode = true;
            Run("wait 5.1");
            Assert.False(player.isRageMode);

            player.isRageMode = true;
            Run("wait 1");
            // A second rage gets its full time again, not what was left of the first.
            Assert.True(player.isRageMode);
        }

        [Fact]
        public void DyingMidSpinEndsTheSpinAndItsLoopedSound()
        {
            AudioSource foot = GameVaraibles.instance.FootSound.GetComponent<AudioSource>();
            Run("click Canvas/Kick", "wait 0.1");
            Assert.True(foot.isPlaying);

            player.RecieveDamage(1000);
            Run("wait 0.1");

            Assert.False(foot.isPlaying);
            // Death stops the foot sound and the motor of the left leg joint that drove the spin.
            Assert.False(player.leftLegJoint.useMotor);
        }
    }

    #endregion

    #region Fight end and revive counting (a fight of level 10: two enemies)

    public class FightEnd : GameTest
    {
        /// <summary>
        /// Level 10 needs nine passed levels, and 5 crystals are exactly the price of the first
        /// revive.
        /// </summary>
        public FightEnd() : base("stickman_passedLevels=9", "stickman_crystal=5")
        {
            Run("click Canvas/DailyBonus/Take", "click Canvas/Play", "wait 0.5", "click Canvas/Map/Theme1/Level10", "wait 3.4");
        }

        static PopupPanel Finish { get { return At("Canvas/Finish").GetComponent<PopupPanel>(); } }

        /// <summary>
        /// Team 2 is the AI side, and level 10 has two such fighters.
        /// </summary>
        static RagdollController[] Enemies() { return Object.FindObjectsOfType<RagdollController>().Where(r => r.team == 2).ToArray(); }

        [Fact]
        public void AfterARevivePlayerAnEnemyDeathWithEnemiesLeftDoesNotEndTheFight()
        {
            RagdollController[] enemies = Enemies();
            Assert.Equal(2, enemies.Length);
            FightersController.instance.playerRagdollController.RecieveDamage(1000);
            Run("wait 0.5");
            Assert.True(Finish.isShowing);

            Run("click Canvas/Finish/Revive");
            Assert.Equal(0, PlayerStickmanProfile.Crystal);
            enemies[0].RecieveDamage(1000);
            Run("wait 0.5");
            // One enemy died but the other still fights, so the finish panel stays hidden.
            Assert.False(Finish.isShowing);

            enemies[1].RecieveDamage(1000);
            Run("wait 0.5");
            Assert.True(Finish.isShowing);
            Assert.True(Shown("Canvas/Finish/Next"));
        }

        [Fact]
        public void ALayerGivenBackWhenAllAreTakenIsTheNextHandedOut()
        {
            FightersController fighters = FightersController.instance;
            RagdollController enemy = Enemies()[0];
            // The player and the two enemies already hold 3 layers, so this loop takes every layer
            // that is left.
            for (int i = 0; i < FightersController.stickmanLayersNumber - 3; i++) fighters.TakeFreeLayerNumber();

            enemy.RecieveDamage(1000);
            // 1.5 seconds lets the dead enemy hand its layer back, and the next layer handed out
            // must be that one, named Ragdoll plus its number.
            Run("wait 1.5");

            Assert.Equal("Ragdoll" + fighters.TakeFreeLayerNumber(), LayerMask.LayerToName(enemy.gameObject.layer));
        }

        [Fact]
        public void AFighterIsCountedOnceHoweverOftenAddedOrRemoved()
        {
            FightersController fighters = FightersController.instance;
            RagdollController enemy = Enemies()[0];

            FightersController.AddStickman(fighters.playerRagdollController, CharacterType.Player);
            FightersController.RemoveStickman(enemy, CharacterType.AI);
            // The player is added a second time and the enemy removed twice; each duplicate is
            // ignored.
            FightersController.RemoveStickman(enemy, CharacterType.AI);
            fighters.CheckFinish();
            Run("wait 0.5");

            Assert.Equal(1, fighters.playerStickmenNumber);
            Assert.Equal(1, fighters.aiStickmenNumber);
            // With one fighter left on each side, CheckFinish does not end the fight.
            Assert.False(Finish.isShowing);
        }
    }

    #endregion

    #region XML: missing attributes

    public class Xml : GameTest
    {
        static XmlDocument Read(string text)
        {
            var xml = new XmlDocument();
            xml.LoadXml(text);
            return xml;
        }

        [Fact]
        public void MissingAttributesReadAsZeroOrEmptyAndAZeroScaleAsOne()
        {
            // An empty stickmanLevel and a scale of 0 test the fallbacks, while the bare element
            // tests missing attributes.
            var enemy = new StickmanParametersInfo(Read("<enemy stickmanLevel='' scale='0'/>"));
            var bare = new StickmanParametersInfo(Read("<enemy/>"));
            var level = new LevelInfo(1);
            level.Parse(Read("<level/>").DocumentElement);

            Assert.Equal(0, enemy.stickmanLevel);
            Assert.Equal("", enemy.helmetID);
            Assert.Equal(1f, enemy.scale);
            Assert.Equal(1f, bare.scale);
            // A level with no reward attributes pays nothing, even for 3 new stars.
            Assert.Equal(0, level.GetGoldReward(0, 3));
        }

        [Fact]
        public void DecimalsReadWithADotWhateverTheCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German writes decimals with a comma, yet 0.5 must still read as a half with this
            // culture set; finally puts the old culture back for the tests that follow.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(0.5f, new StickmanParametersInfo(Read("<enemy scale='0.5'/>")).scale);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }

    #endregion
}
