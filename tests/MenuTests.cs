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
            Assert.Equal(Color.white, At("Canvas/TopPanel/Energy/Point5").GetComponent<UnityEngine.UI.Image>().color);

            Run("back");

            Assert.True(Engine.HasQuit);
        }
    }
}
