// The example host: it plays the game's and BepInEx's part. It lays out labels, loads the
// plug-ins, runs frames and moves the mouse, and prints what the plug-ins made of it.
using System;
using System.Collections.Generic;
using BepInEx;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CN_AllInOne.Host
{
    public static class Program
    {
        /// <summary>
        /// Runs five stages in order: lay out labels, load the plug-ins, run frames past the 20 s
        /// rescan, set text after loading, then hold T over each label. The labels are made before
        /// the plug-ins load, so only the rescan can translate them.
        /// </summary>
        public static void Main(string[] args)
        {
            // Command-line arguments replace the three default labels.
            string[] labels = args.Length > 0 ? args : new[] { "Smart Unit Dupe", "Fire rate · X1", "Cost 1,500 gold" };

            // 1. The game's screen: TMP labels at the left, UI Text labels near the right edge.
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var tmps = new List<TMP_Text>();
            var texts = new List<Text>();
            for (int i = 0; i < labels.Length; i++)
            {
                // Rows are 60 apart and 40 high, so for the defaults they sit at y 1000, 940 and
                // 880 with 20 between them.
                float y = 1000 - i * 60;
                // Each label appears twice in its row, as TMP at x 200 and as UI Text at x 1700.
                TMP_Text tmp = Place<TextMeshProUGUI>(labels[i], 200, y);
                tmp.text = labels[i];
                tmps.Add(tmp);
                Text text = Place<Text>(labels[i], 1700, y);
                text.text = labels[i];
                texts.Add(text);
            }

            // 2. Load the plug-ins as BepInEx does.
            var manager = new GameObject("BepInEx_Manager");
            UnityEngine.Object.DontDestroyOnLoad(manager);
            // Only types that declare BepInPlugin themselves are added, since attribute
            // inheritance is not searched.
            foreach (Type t in typeof(AllInOnePatchPlugin).Assembly.GetTypes())
                if (t.IsDefined(typeof(BepInPlugin), false)) manager.AddComponent(t);

            // 3. A little over 20 s of frames, so that the scene is rescanned once.
            Console.WriteLine();
            Console.WriteLine("== Scene text, rescanned after 20 s ==");
            // 42 frames of 0.5 s make 21 s. The first print comes after 39 frames, 19.5 s, and the
            // last after all 42, so the two prints fall on either side of the 20 s mark.
            for (int f = 0; f < 42; f++)
            {
                if (f == 39) Print("at " + Time.time + " s", tmps, texts);
                Engine.RunFrame(0.5f);
            }
            Print("at " + Time.time + " s", tmps, texts);

            // 4. Text set after loading, and IMGUI.
            Console.WriteLine();
            Console.WriteLine("== Text set after loading ==");
            foreach (string label in labels)
            {
                // Each label is set through TMP text, TMP SetText and UI Text, then drawn with
                // both GUI.Label overloads.
                TMP_Text set = new GameObject("set").AddComponent<TextMeshProUGUI>();
                set.text = label;
                TMP_Text setText = new GameObject("SetText").AddComponent<TextMeshProUGUI>();
                setText.SetText(label);
                Text ui = new GameObject("ui").AddComponent<Text>();
                ui.text = label;
                GUI.Label(new Rect(0, 0, 300, 20), label);
                GUI.Label(new Rect(0, 20, 300, 20), new GUIContent(label));
                Console.WriteLine("\"" + label + "\"");
                Console.WriteLine("  TMP text: " + set.text + " | TMP SetText: " + setText.text + " | UI Text: " + ui.text);
                // The two GUI.Label calls add two entries: n - 2 is the string overload, n - 1 the
                // GUIContent one, whose value is printed as the font.
                int n = GUIStyle.Drawn.Count;
                Console.WriteLine("  GUI.Label(string): " + GUIStyle.Drawn[n - 2].Key + " | GUI.Label(GUIContent): " + GUIStyle.Drawn[n - 1].Key
                    + " | font: " + GUIStyle.Drawn[n - 1].Value);
            }

            // 5. Hold T over each label, then over empty screen.
            Console.WriteLine();
            Console.WriteLine("== Tooltip (hold T) ==");
            // The panel is the first child of the first Canvas found; the host creates no Canvas
            // of its own.
            GameObject panel = UnityEngine.Object.FindObjectsOfType<Canvas>()[0].transform.GetChild(0).gameObject;
            var points = new List<KeyValuePair<string, Vector3>>();
            for (int i = 0; i < labels.Length; i++)
            {
                points.Add(new KeyValuePair<string, Vector3>("TMP \"" + tmps[i].text + "\"", tmps[i].transform.position));
                points.Add(new KeyValuePair<string, Vector3>("UI Text \"" + texts[i].text + "\"", texts[i].transform.position));
            }
            // With the default labels the lowest row is at y 880, so this point lies under no
            // label.
            points.Add(new KeyValuePair<string, Vector3>("empty screen", new Vector3(960, 300, 0)));
            foreach (var point in points)
            {
                Input.mousePosition = point.Value;
                // T is added before the frame so that frame sees it held; the next frame, run
                // after removal, shows whether the panel hides.
                Input.HeldKeys.Add(KeyCode.T);
                Engine.RunFrame(0.02f);
                Console.WriteLine("mouse at (" + point.Value.x + ", " + point.Value.y + ") over " + point.Key);
                if (panel.activeSelf)
                {
                    var rt = panel.GetComponent<RectTransform>();
                    Console.WriteLine("  T held: panel shown, top-left (" + rt.position.x + ", " + rt.position.y + "), size "
                        + rt.sizeDelta.x + " x " + rt.sizeDelta.y);
                    // Indents every line of the tooltip text under the heading.
                    Console.WriteLine("    " + panel.transform.GetChild(0).gameObject.GetComponent<TMP_Text>().text.Replace("\n", "\n    "));
                }
                else Console.WriteLine("  T held: panel hidden");
                Input.HeldKeys.Remove(KeyCode.T);
                Engine.RunFrame(0.02f);
                Console.WriteLine("  T released: panel " + (panel.activeSelf ? "shown" : "hidden"));
            }
        }

        /// <summary>
        /// Expects the new object to carry a RectTransform, which gets the 300 x 40 box at (x, y).
        /// </summary>
        private static T Place<T>(string name, float x, float y) where T : Component
        {
            var go = new GameObject(name);
            T c = go.AddComponent<T>();
            var rt = go.GetComponent<RectTransform>();
            rt.position = new Vector3(x, y, 0);
            rt.sizeDelta = new Vector2(300, 40);
            return c;
        }

        /// <summary>
        /// tmps and texts are parallel lists, so index i is the same label as TMP and as UI Text.
        /// </summary>
        private static void Print(string when, List<TMP_Text> tmps, List<Text> texts)
        {
            Console.WriteLine(when + ":");
            for (int i = 0; i < tmps.Count; i++)
                Console.WriteLine("  TMP: " + tmps[i].text + " | UI Text: " + texts[i].text);
        }
    }
}
