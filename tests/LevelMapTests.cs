/*
 * Checks the level map from a fresh profile: which level buttons are open, and the cups and path
 * dots after level 1 is won with two stars. It also checks the theme event raised while scrolling
 * and loading a fight through the Loading scene. A second test steps the loading screen frame by
 * frame.
 */
using System.Collections.Generic;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LevelMapTests : GameTest
    {
        static string Sprite(string path) { return At(path).GetComponent<Image>().sprite.name; }

        /// <summary>
        /// A level counts as open when its button is interactable.
        /// </summary>
        static bool Open(string path) { return At(path).GetComponent<Button>().interactable; }

        [Fact]
        public void LevelsOpenByProgressWithTheirCupsAndLoadTheFightAndScrollingTracksTheTheme()
        {
            Run("click Canvas/Play", "wait 0.5");
            Assert.True(Open("Canvas/Map/Theme1/Level1"));
            Assert.False(Open("Canvas/Map/Theme1/Level2"));
            Assert.Equal("dot_inactive", Sprite("Canvas/Map/Theme1/Dot1a"));

            // Level 1 won with two stars.
            Run("click Canvas/Map/Theme1/Level1", "wait 3.4", "hold 0 0", "wait 0.5", "click Canvas/Punch", "click Canvas/Kick", "wait 6",
                "release", "click Canvas/Finish/Menu", "wait 0.5");
            Assert.Equal("Levels", SceneName);
            Assert.Equal("cup_silver", Sprite("Canvas/Map/Theme1/Level1/Cup"));
            Assert.True(Open("Canvas/Map/Theme1/Level2"));
            Assert.Equal("cup_empty", Sprite("Canvas/Map/Theme1/Level2/Cup"));
            Assert.Equal("dot_active", Sprite("Canvas/Map/Theme1/Dot1a"));
            Assert.False(Open("Canvas/Map/Theme1/Level3"));
            Assert.Equal("dot_inactive", Sprite("Canvas/Map/Theme1/Dot2a"));

            var themes = new List<int>();
            At("Canvas/Map").GetComponent<LevelsMapController>().OnCurrentThemeChanged += themes.Add;
            Run("scroll Canvas/Map 0.6", "scroll Canvas/Map 0.65", "scroll Canvas/Map 0.9");
            // Scrolls to 0.6 and 0.65 land in the same theme, so the event fires once for theme 3,
            // then again for theme 4 at 0.9. It fires only on a change of theme.
            Assert.Equal(new[] { 3, 4 }, themes);

            Run("click Canvas/Map/Theme1/Level3", "wait 0.5");
            // Level 3 is closed, so its click loads nothing.
            Assert.Equal("Levels", SceneName);
            Run("click Canvas/Map/Theme1/Level2");
            Assert.Equal("Loading", SceneName);
            Run("wait 0.5");
            Assert.Equal("Game", SceneName);
        }

        [Fact]
        public void LoadingScreenShowsItsProgressThenTheScene()
        {
            Run("click Canvas/Play");
            Assert.Equal("Loading", SceneName);
            // Host.Frame steps one frame: the first shows the loading screen at 0%, and the second
            // finishes the load.
            Host.Frame();
            Assert.Equal("Loading 0%", Text("Canvas/ProgressLabel"));
            Assert.Equal(0f, Value("Canvas/Progress"));
            Host.Frame();
            Assert.Equal("Levels", SceneName);
            Assert.True(Shown("Canvas/Map/Theme1/Level1"));
        }
    }
}
