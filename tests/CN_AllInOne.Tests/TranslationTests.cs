/*
 * Checks the translation plug-in on each path text takes to the screen: the TMP text setter, TMP
 * SetText, UI Text, IMGUI labels and the timed scene rescan. It then checks the lookup order, the
 * segment length limit, and text that must stay unchanged. Labels made with Game.Label get their
 * text after the plug-ins have loaded.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CN_AllInOne.Tests
{
    public class TranslationTests
    {
        [Fact]
        public void TmpTextSetAfterLoadingIsTranslated()
        {
            Assert.Equal("射速", Game.Label("Fire rate").text);
        }

        [Fact]
        public void TmpSetTextIsTranslated()
        {
            // The label starts empty, so the translation can only come from SetText.
            TMP_Text tmp = Game.Label("");
            tmp.SetText("Fire rate");
            Assert.Equal("射速", tmp.text);
        }

        [Fact]
        public void UiTextIsTranslated()
        {
            Text text = new GameObject("ui").AddComponent<Text>();
            text.text = "Fire rate";
            Assert.Equal("射速", text.text);
        }

        [Fact]
        public void SceneTextIsTranslatedByTheRescanAfter20Seconds()
        {
            // The before-state can only be seen if earlier tests, which share the clock, have not
            // already run it past 19.5 seconds.
            Assert.True(Time.time < Game.StartedAt + 19.5f);
            while (Time.time < Game.StartedAt + 19.5f) Engine.RunFrame(0.5f);
            Assert.Equal("Fire rate", Game.SceneTmp.text);
            Assert.Equal("Cost 1,500 gold", Game.SceneText.text);
            Engine.RunFrame(0.6f);
            Assert.Equal("射速", Game.SceneTmp.text);
            Assert.Equal("花费 1,500 金币", Game.SceneText.text);
        }

        [Fact]
        public void ImGuiDrawsTheTranslationInTheCjkFont()
        {
            GUI.Label(new Rect(0, 0, 100, 20), "Fire rate");
            GUI.Label(new Rect(0, 20, 100, 20), new GUIContent("Are you sure?"));
            // The two GUI.Label calls add two entries: n - 2 is the string overload, n - 1 the
            // GUIContent one.
            int n = GUIStyle.Drawn.Count;
            Assert.Equal("射速", GUIStyle.Drawn[n - 2].Key);
            Assert.Equal("确定吗？", GUIStyle.Drawn[n - 1].Key);
            Assert.StartsWith("Microsoft YaHei", GUI.skin.font.name);
            // The entry's value is the font name, which must match the skin's font.
            Assert.Equal(GUI.skin.font.name, GUIStyle.Drawn[n - 1].Value);
        }

        [Theory]
        [InlineData("Fire rate", "射速")]                                      // exact
        [InlineData("are you sure ？", "确定吗？")]                            // normalized
        [InlineData("Cost 1,500 gold", "花费 1,500 金币")]                     // number template
        [InlineData("Equip Fire rate", "装备 射速")]                           // {N} template, word looked up
        [InlineData("Equip Lance", "装备 Lance")]
        [InlineData("Fire rate · X1", "射速 · X1")]                            // per segment
        [InlineData("<b>Fire rate</b>", "射速")]                               // rich text stripped
        public void LookupOrder(string english, string shown)
        {
            // In the "Equip Lance" case the template still matches, but the word has no entry, so
            // it stays in English.
            Assert.Equal(shown, Game.Label(english).text);
        }

        [Fact]
        public void SegmentsAreTranslatedUpTo80Characters()
        {
            // "Fire rate · " is 12 characters, so with 68 x's the text is exactly 80. One more x
            // makes 81, and the whole line comes back unchanged.
            string text = "Fire rate · " + new string('x', 68);
            Assert.Equal("射速 · " + new string('x', 68), Game.Label(text).text);
            Assert.Equal(text + "x", Game.Label(text + "x").text);
        }

        [Theory]
        [InlineData("Fire rate · 射速")]   // holds CJK
        [InlineData("1,500 / 2,000")]      // no ASCII letters
        [InlineData("Unknown words")]
        public void LeftAsItIs(string text)
        {
            // Each case must come back exactly as it was given.
            Assert.Equal(text, Game.Label(text).text);
        }
    }
}
