/*
 * Builds one game shared by every test. The static constructor creates an EventSystem and two
 * scene labels whose text is set before the plug-ins load. It then adds both plug-ins to a manager
 * object, runs one frame, and records the clock and the tooltip panel. Tests make labels with
 * Label, drive the tooltip with HoldT and ReleaseT, and read the panel through PanelText. Because
 * patches and tables live for the whole process, test parallelization is turned off.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Harmony's patches and the plug-ins' tables are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CN_AllInOne.Tests
{
    // The game with both plug-ins loaded once, as the host loads them.
    internal static class Game
    {
        internal static readonly TMP_Text SceneTmp;
        internal static readonly Text SceneText;
        /// <summary>
        /// Time.time after the first frame; the rescan test measures its 20 seconds from this
        /// point.
        /// </summary>
        internal static readonly float StartedAt;
        internal static readonly GameObject Panel;

        static Game()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            // The text is assigned before the plug-ins are added, so only the later scene rescan
            // can translate these two labels.
            SceneTmp = new GameObject("scene").AddComponent<TextMeshProUGUI>();
            SceneTmp.text = "Fire rate";
            SceneText = new GameObject("scene").AddComponent<Text>();
            SceneText.text = "Cost 1,500 gold";
            var manager = new GameObject("BepInEx_Manager");
            manager.AddComponent<AllInOnePatchPlugin>();
            manager.AddComponent<TooltipPlugin>();
            // The panel is looked up only after this frame has run.
            Engine.RunFrame(0.01f);
            StartedAt = Time.time;
            // The panel is the first child of the first Canvas found.
            Panel = Object.FindObjectsOfType<Canvas>()[0].transform.GetChild(0).gameObject;
        }

        /// <summary>
        /// Gives the label a 300 x 40 box at (x, y), with (0, 0) as the default. The text is
        /// assigned last, after the box is placed.
        /// </summary>
        internal static TMP_Text Label(string text, float x = 0, float y = 0)
        {
            var go = new GameObject("label");
            TMP_Text tmp = go.AddComponent<TextMeshProUGUI>();
            var rt = go.GetComponent<RectTransform>();
            rt.position = new Vector3(x, y, 0);
            rt.sizeDelta = new Vector2(300, 40);
            tmp.text = text;
            return tmp;
        }

        internal static string PanelText
        {
            // The tooltip text is read from the TMP_Text on the panel's first child.
            get { return Panel.transform.GetChild(0).gameObject.GetComponent<TMP_Text>().text; }
        }

        // Holds T with the mouse at (x, y) for one frame.
        internal static void HoldT(float x, float y)
        {
            // T stays in HeldKeys until ReleaseT, so calling HoldT twice moves the cursor while T
            // is still held.
            Input.mousePosition = new Vector3(x, y, 0);
            Input.HeldKeys.Add(KeyCode.T);
            Engine.RunFrame(0.01f);
        }

        /// <summary>
        /// Removes T and runs a frame so the release takes effect; the tooltip tests expect the
        /// panel hidden and its text empty afterwards.
        /// </summary>
        internal static void ReleaseT()
        {
            Input.HeldKeys.Remove(KeyCode.T);
            Engine.RunFrame(0.01f);
        }
    }
}
