/*
 * Plays fights from a profile with two levels passed, a bronze sword in the left hand, 20
 * crystals, 50 experience, one energy point and no shield boosters. The tests cover the start
 * countdown and when energy is taken, mouse-led movement and hits, losing and reviving for
 * crystals, and a one-star win with its rewards and level-up. They also cover the floor on a wide
 * screen, pausing, and the heal, rage and shield boosters.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FightTests : GameTest
    {
        public FightTests() : base("stickman_passedLevels=2", "playerStickmanLeftHandID=sword_bronze", "stickman_crystal=20",
            "playerStickmanExpierence=50", "stickman_energy=1", "stickman_shieldBonus=0") { }

        static void EnterLevel(int level)
        {
            // Play opens the level map, and each wait 0.5 gives a scene time to load before the
            // next click.
            Run("click Canvas/Play", "wait 0.5", "click Canvas/Map/Theme1/Level" + level, "wait 0.5");
        }

        static string Stripe(string path) { return At(path).GetComponent<SpriteRenderer>().sprite?.name; }

        static float X(string path) { return At(path).transform.position.x; }

        [Fact]
        public void FightCountsDownTakesEnergyAndBothSidesHit()
        {
            EnterLevel(3);
            Assert.True(Shown("Canvas/CountDown"));
            // Energy is still 1 while the countdown runs; it drops to 0 only after the countdown
            // has ended, as checked below.
            Assert.Equal(1, PlayerPrefs.GetInt("stickman_energy"));
            Assert.Equal("hand_stripe_bronze", Stripe("PlayerRagdoll/LeftHand/Stripe"));
            Assert.Equal("hand_stripe_bronze", Stripe("AIRagdoll/RightHand/Stripe"));
            Assert.Null(Stripe("AIRagdoll/LeftHand/Stripe"));
            float enemy = X("AIRagdoll/Head");
            Run("wait 1");
            Assert.Equal(enemy, X("AIRagdoll/Head"));

            Run("wait 2");
            Assert.False(Shown("Canvas/CountDown"));
            Assert.Equal(0, PlayerPrefs.GetInt("stickman_energy"));
            float start = X("PlayerRagdoll/Head");
            Run("hold 0 0", "wait 0.5");
            Assert.True(X("PlayerRagdoll/Head") > start + 1, "the player follows the mouse");
            Run("click Canvas/Punch", "click Canvas/Kick", "wait 1");
            Assert.True(Value("Canvas/EnemyHealth") < 50);
            Assert.True(Value("Canvas/PlayerHealth") < 100);
        }

        [Fact]
        public void LosingRevivesForCrystalsThenWinningPaysStarsAndLevelUp()
        {
            EnterLevel(3);
            // 23 seconds without input is long enough for the enemy to win this level.
            Run("wait 23");
            Assert.Equal("You lose", Text("Canvas/Finish/Result"));
            Assert.Equal("5", Text("Canvas/Finish/Revive/Price"));
            Run("click Canvas/Finish/Revive", "wait 1");
            Assert.False(Shown("Canvas/Finish"));
            // The first revive cost 5 of the 20 crystals, and the price of the next one doubles to
            // 10.
            Assert.Equal(15, PlayerPrefs.GetInt("stickman_crystal"));
            Assert.Equal("10", Text("Canvas/Finish/Revive/Price"));

            Run("hold 0 0", "wait 0.5", "click Canvas/Punch", "click Canvas/Kick", "wait 6");
            Assert.Equal("You win!", Text("Canvas/Finish/Result"));
            Assert.Equal("star_on", At("Canvas/Finish/Stars/Star1").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Assert.Equal("star_off", At("Canvas/Finish/Stars/Star2").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Assert.Equal("25", Text("Canvas/Finish/Gold/Value"));
            // One star on level 3 pays 25 gold and 14 experience. 50 + 14 = 64 experience passes
            // the 60 needed for level 2, which pays 5 crystals: 15 + 5 = 20.
            Assert.Equal("14", Text("Canvas/Finish/Experience/Value"));
            Assert.Equal(1, PlayerPrefs.GetInt("stars_3"));
            Assert.Equal(3, PlayerPrefs.GetInt("stickman_passedLevels"));
            Assert.True(Shown("Canvas/LevelUp"));
            Assert.Equal("2", Text("Canvas/LevelUp/Level"));
            Assert.Equal("5", Text("Canvas/LevelUp/Crystals"));
            Assert.Equal(20, PlayerPrefs.GetInt("stickman_crystal"));

            // No energy left for the next level.
            Run("click Canvas/LevelUp/Ok", "click Canvas/Finish/Next", "wait 0.5");
            // The one energy point was spent on this fight, so Next shows the energy popup and the
            // scene stays Game.
            Assert.True(Shown("Canvas/NotEnoughEnergy"));
            Assert.Equal("Game", SceneName);
            Run("click Canvas/NotEnoughEnergy/Close", "click Canvas/Finish/Menu", "wait 0.5");
            Assert.Equal("Levels", SceneName);
        }

        [Fact]
        public void OnAScreenWiderThanTheBackgroundTheFloorIsTheVisibleBottom()
        {
            // Screen.width is shared by every test, so finally puts it back to 1280 even when the
            // assert fails.
            Screen.width = 1920;
            try
            {
                EnterLevel(1);
                // The floor wall's top edge must match the bottom of the visible arena to 3
                // decimal places.
                Assert.Equal(GameController.instance.visibleArena.yMin, At("Walls/Bottom").GetComponent<BoxCollider2D>().bounds.max.y, 3);
            }
            finally
            {
                Screen.width = 1280;
            }
        }

        [Fact]
        public void BackOrRegainedFocusPausesTheFightAndResumeGoesOn()
        {
            EnterLevel(1);
            // Three seconds lets the countdown end before back is pressed.
            Run("wait 3", "back");
            Assert.True(Shown("Canvas/Pause"));
            float ai = X("AIRagdoll/Head");
            Run("wait 2");
            Assert.Equal(ai, X("AIRagdoll/Head"));
            Run("click Canvas/Pause/Resume", "wait 1");
            Assert.False(Shown("Canvas/Pause"));
            Assert.True(X("AIRagdoll/Head") < ai - 1, "the enemy comes on");
            Run("focus");
            Assert.True(Shown("Canvas/Pause"));
        }

        [Fact]
        public void BoostersHealRageAndCoolDownAndNoneLeftOpensTheBoosterShop()
        {
            EnterLevel(1);
            Assert.Equal("2", Text("Canvas/Boosters/Heal/Count"));
            // The profile sets stickman_shieldBonus to 0, so the shield button shows + instead of
            // a count.
            Assert.Equal("+", Text("Canvas/Boosters/Shield/Count"));
            // 4.4 seconds takes the fight past the countdown and gives the enemy time to hurt the
            // player.
            Run("wait 4.4");
            float hurt = Value("Canvas/PlayerHealth");
            Assert.True(hurt < 100);
            Run("click Canvas/Boosters/Heal");
            Assert.Equal(hurt + 15, Value("Canvas/PlayerHealth"), 3);
            Run("click Canvas/Boosters/Heal");
            Assert.Equal("1", Text("Canvas/Boosters/Heal/Count"));
            // The second heal click comes at once and is refused. The count and the saved
            // stickman_healtBonus stay at 1, one below the starting 2.
            Assert.Equal(1, PlayerPrefs.GetInt("stickman_healtBonus"));

            Assert.False(At("PlayerRagdoll/Body/Rage").GetComponent<SpriteRenderer>().enabled);
            Run("click Canvas/Boosters/Rage");
            Assert.True(At("PlayerRagdoll/Body/Rage").GetComponent<SpriteRenderer>().enabled);
            Assert.Equal("1", Text("Canvas/Boosters/Rage/Count"));

            Run("click Canvas/Boosters/Shield");
            // With no shields left, the button opens the shop at its booster tab instead of using
            // one.
            Assert.True(Shown("Canvas/Shop/BoostersTab"));
        }
    }
}
