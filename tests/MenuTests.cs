/*
 * Tests the main menu of a fresh install: the top panel's profile values and quitting on back, and
 * the daily bonus over two days. It also covers the sound and music settings and how they carry
 * into the next scene, and the more games and multiplayer buttons.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        [Fact]
        public void MenuShowsTheTopPanelWithTheProfileAndBackQuits()
        {
            Assert.Equal("Menu", SceneName);
            Assert.True(Shown("Canvas/TopPanel"));
            Assert.Equal("0", Text("Canvas/TopPanel/Gold"));
            Assert.Equal("0", Text("Canvas/TopPanel/Crystal"));
            Assert.Equal("1", Text("Canvas/TopPanel/Experience/Level"));
            // On a fresh profile the fifth energy point is drawn in plain white.
            Assert.Equal(Color.white, At("Canvas/TopPanel/Energy/Point5").GetComponent<UnityEngine.UI.Image>().color);

            Run("back");

            // Back in the menu quits the application instead of going to another scene.
            Assert.True(Engine.HasQuit);
        }

        [Fact]
        public void DailyBonusPaysTheFirstPrizeThenTheNextDaysOne()
        {
            Assert.True(Shown("Canvas/DailyBonus"));
            Run("click Canvas/DailyBonus/Take", "wait 0.5");
            Assert.False(Shown("Canvas/DailyBonus"));
            Assert.Equal("100", Text("Canvas/TopPanel/Gold"));

            // A day passes; the menu is entered again.
            PlayerPrefs.SetString("lastDailyBonusData", DateTime.Now.AddDays(-1).ToString("d"));
            // The menu is left and entered again so that its daily bonus check runs once more.
            Run("click Canvas/Play", "wait 0.5", "click Canvas/TopPanel/Home", "wait 0.5");

            Assert.Equal("Menu", SceneName);
            Assert.True(Shown("Canvas/DailyBonus"));
            Assert.True(Shown("Canvas/DailyBonus/Day1/Received"));
            Assert.False(Shown("Canvas/DailyBonus/Day2/Received"));
            Run("click Canvas/DailyBonus/Take", "wait 0.5");
            // The second day pays 200 on top of the first 100, and the step moves from 0 to 1.
            Assert.Equal("300", Text("Canvas/TopPanel/Gold"));
            Assert.Equal(1, PlayerPrefs.GetInt("currentDailyStep"));
            Assert.Equal(DateTime.Now.ToString("d"), PlayerPrefs.GetString("lastDailyBonusData"));
        }

        [Fact]
        public void SettingsSwitchSoundAndMusicAndKeepThemInTheNextScene()
        {
            Run("click Canvas/TopPanel/Settings", "wait 0.3",
                "slide Canvas/SettingsPopup/MusicSlider 0.8", "click Canvas/SettingsPopup/SoundToggle");
            Assert.Equal(0f, Value("Canvas/SettingsPopup/SoundSlider"));
            Assert.Equal("sound_off", At("Canvas/SettingsPopup/SoundToggle").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Assert.Equal(0.8f, At("Music").GetComponent<AudioSource>().volume, 3);

            // The host prints the click's sound at the source's volume, now 0.
            var printed = new System.IO.StringWriter();
            // Routes the host's printed log into a string so the click's sound line can be
            // checked, then turns printing off again.
            Example.Host.Output = printed;
            Engine.PrintLog = true;
            Run("click Canvas/SettingsPopup/Close");
            Engine.PrintLog = false;
            Assert.Contains("[sound] ButtonDown volume 0", printed.ToString().Split(Environment.NewLine));

            // A fresh popup in another scene reads what was saved.
            Run("click Canvas/Play", "wait 0.5", "click Canvas/TopPanel/Settings", "wait 0.3");
            Assert.False(At("Canvas/SettingsPopup/SoundToggle").GetComponent<UnityEngine.UI.Toggle>().isOn);
            Assert.Equal(0f, Value("Canvas/SettingsPopup/SoundSlider"));
            Assert.Equal(0.8f, Value("Canvas/SettingsPopup/MusicSlider"), 3);
            Assert.Equal(0.8f, PlayerPrefs.GetFloat("music_volume"), 3);

            // Sound back on restores its volume.
            Run("click Canvas/SettingsPopup/SoundToggle");
            // 0.5 is the sound volume from before the toggle, which this test never moved; turning
            // sound on brings it back instead of leaving 0.
            Assert.Equal(0.5f, Value("Canvas/SettingsPopup/SoundSlider"));
        }

        [Fact]
        public void MoreGamesOpensTheCrossPromotionAndMultiplayerSaysNextUpdate()
        {
            // The daily bonus popup opens on a fresh start, so it is taken first.
            Run("click Canvas/DailyBonus/Take", "wait 0.5", "click Canvas/MoreGames", "wait 0.3");
            Assert.True(Shown("Canvas/CrossPromo"));
            Run("click Canvas/CrossPromo/Open");
            // The opened address reaches the log that GameTest collects from
            // Application.logMessageReceived.
            Assert.Contains(log, line => line.Contains("OpenURL https://example.com/more-games"));
            Run("click Canvas/CrossPromo/Close", "wait 0.3", "click Canvas/Multiplayer");
            Assert.False(Shown("Canvas/CrossPromo"));
            Assert.True(Shown("Canvas/Message"));
            Assert.Equal("Coming in the next update!", Text("Canvas/Message/Message"));
        }
    }
}
