/*
 * Checks the tooltip by placing labels with Game.Label, holding T over them for one frame, and
 * asserting on the shared panel's visibility, text and position. Each test releases T at the end.
 */
using UnityEngine;
using Xunit;

namespace CN_AllInOne.Tests
{
    public class TooltipTests
    {
        /// <summary>
        /// Expected panel text for every way of naming the ability in ResolvesTheAbilityName.
        /// </summary>
        private const string MoreRider = "复制当前兵种的骑手，并骑在原骑手的身上\n\n修改Prop Position服装位置以调整新骑手的位置";

        [Fact]
        public void HoldingTShowsTheDescriptionBesideTheCursor()
        {
            Game.Label("Smart Unit Dupe", 400, 800);
            Game.HoldT(410, 805);
            Assert.True(Game.Panel.activeSelf);
            Assert.StartsWith("复制该兵种\n\n", Game.PanelText);
            // The cursor is at (410, 805), so the panel's top-left lands 24 to the right and 16
            // below it.
            Assert.Equal(434, Game.Panel.transform.position.x);
            Assert.Equal(789, Game.Panel.transform.position.y);
            Game.ReleaseT();
            Assert.False(Game.Panel.activeSelf);
            // After release the panel is both hidden and emptied.
            Assert.Equal("", Game.PanelText);
        }

        [Theory]
        [InlineData("SmartMoreRider")]              // English key
        [InlineData("<b>SmartMoreRider</b>")]       // rich text
        [InlineData("smart more rider")]            // normalized
        [InlineData("复制当前兵种的骑手，并骑在原骑手的身上")] // Chinese display name
        public void ResolvesTheAbilityName(string label)
        {
            GameObject go = Game.Label(label, 400, 600).gameObject;
            Game.HoldT(400, 600);
            // Every case places its label at the same point, so hiding this one after the frame
            // leaves only the next case's label active there.
            go.SetActive(false);
            Assert.True(Game.Panel.activeSelf);
            Assert.Equal(MoreRider, Game.PanelText);
            Game.ReleaseT();
        }

        [Fact]
        public void HidesWhenNothingUnderThePointerResolves()
        {
            Game.Label("SmartMoreRider", 400, 500);
            Game.HoldT(400, 500);
            Assert.True(Game.Panel.activeSelf);
            Game.Label("Unknown words", 700, 500);
            // T is still held from the first call; moving onto a label that resolves to nothing
            // hides the panel.
            Game.HoldT(700, 500);
            Assert.False(Game.Panel.activeSelf);
            Game.ReleaseT();
        }

        [Fact]
        public void StaysOnScreen()
        {
            Game.Label("SmartMoreRider", 1500, 30);
            Game.HoldT(1500, 30);
            var rt = Game.Panel.GetComponent<RectTransform>();
            // Here that is 856: the cursor's x minus a 620 wide panel and the 24 gap.
            Assert.Equal(1500 - 620 - 24, rt.position.x);   // flipped to the cursor's left
            Assert.Equal(rt.sizeDelta.y, rt.position.y);    // raised off the bottom edge
            Game.ReleaseT();
        }
    }
}
