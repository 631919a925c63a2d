/*
 * Shows a Chinese description panel next to the mouse while the T key is held, for the UI label
 * under the pointer that matches a known entry. Awake fills three static lookup tables:
 * descriptions by function name, function name by translated heading, and function name by a
 * normalized form of either. Start then builds a hidden overlay canvas holding the panel. Each
 * Update raycasts the UI at the pointer and turns the first matching label into a key through
 * ResolveKey. It then sizes the panel to the description's text height and places it beside the
 * mouse. The tables are filled once and only read afterwards, so Awake must finish before
 * ResolveKey can run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using BepInEx;
using BepInEx.Logging;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

namespace CN_AllInOne
{
    /// <summary>
    /// BepInEx reads this attribute for the plugin's unique identifier, display name and version;
    /// the loader tells plugins apart by the identifier string.
    /// </summary>
    [BepInPlugin("com.ti.tooltip", "TI Tooltip 中文说明", "3.2.0")]
    public class TooltipPlugin : BaseUnityPlugin
    {
        /// <summary>
        /// Assigned in Awake, so it is set before BuildUI's catch block or the load message use it.
        /// </summary>
        private static ManualLogSource Log;
        /// <summary>
        /// Description text keyed by function name, as filled in BuildTooltips. Update looks the
        /// resolved key up here again and hides the panel when it is absent, so only keys in this
        /// table ever produce a tooltip.
        /// </summary>
        internal static Dictionary<string, string> Tooltips;
        /// <summary>
        /// Maps a translated heading back to its function name; its values need to be keys of
        /// Tooltips for the lookup in Update to find a description.
        /// </summary>
        private static Dictionary<string, string> DisplayToKey;
        /// <summary>
        /// Normalized form (see Norm) to function name, a fallback for labels that differ from a
        /// stored string only in spacing, punctuation or letter case; built in Awake from both
        /// other tables.
        /// </summary>
        private static Dictionary<string, string> NormToKey;

        /// <summary>
        /// Created in BuildUI; while it or panelText is null, Update does nothing.
        /// </summary>
        private GameObject panel;
        private TextMeshProUGUI panelText;

        /// <summary>
        /// Whether T was held on the previous frame, so releasing the key hides and clears the
        /// panel once rather than on every frame; static, so it is shared by all instances of this
        /// class.
        /// </summary>
        private static bool wasEnabled = false;

        private void Awake()
        {
            Log = Logger;
            // Both tables are built before the normalized index below, which reads them.
            Tooltips = BuildTooltips();
            DisplayToKey = BuildReverse();
            NormToKey = new Dictionary<string, string>();
            // Function names go in first and a normalized form keeps its first owner, so a
            // function name outranks a heading that normalizes to the same string. Example:
            // "SmartUnitDupe" is stored as "SMARTUNITDUPE".
            foreach (var kv in Tooltips)
            {
                var n = Norm(kv.Key);
                if (!NormToKey.ContainsKey(n)) NormToKey[n] = kv.Key;
            }
            // Headings point at their target key (kv.Value), not at themselves. Norm keeps CJK
            // characters, which char.IsLetterOrDigit counts as letters, and drops full-width
            // brackets and commas.
            foreach (var kv in DisplayToKey)
            {
                var n = Norm(kv.Key);
                if (!NormToKey.ContainsKey(n)) NormToKey[n] = kv.Value;
            }
            Log.LogInfo("TI_Tooltip 已加载，共 " + Tooltips.Count + " 条说明（按住 T 查看）");
        }

        private void Start()
        {
            // Runs after Awake, once per plugin instance; if it throws inside BuildUI, the catch
            // there logs it and the fields stay unset.
            BuildUI();
        }

        private void BuildUI()
        {
            try
            {
                var canvasGO = new GameObject("TI_TooltipCanvas");
                // DontDestroyOnLoad keeps the canvas and its children alive across scene loads, so
                // panel and panelText stay valid references.
                UnityEngine.Object.DontDestroyOnLoad(canvasGO);
                var canvas = canvasGO.AddComponent<Canvas>();
                // Overlay mode draws over the scene in screen pixels, which is why Update can
                // assign pixel coordinates to transform.position; the high sorting order places it
                // above overlay canvases with a lower order.
                canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                canvas.sortingOrder = 32000;

                panel = new GameObject("TI_TooltipPanel");
                panel.transform.SetParent(canvasGO.transform, false);
                var bg = panel.AddComponent<Image>();
                // Dark, nearly opaque background (alpha 0.96) behind the text.
                bg.color = new Color(0.06f, 0.06f, 0.07f, 0.96f);
                var rt = panel.GetComponent<RectTransform>();
                // A top-left pivot makes the position set in Update the panel's top-left corner,
                // so the panel hangs down from that point. Width stays 620; the height of 10 is
                // replaced every frame from the text height.
                rt.pivot = new Vector2(0, 1);
                rt.sizeDelta = new Vector2(620, 10);

                var textGO = new GameObject("Text");
                textGO.transform.SetParent(panel.transform, false);
                panelText = textGO.AddComponent<TextMeshProUGUI>();
                panelText.fontSize = 19;
                panelText.color = new Color(0.95f, 0.95f, 0.9f);
                panelText.alignment = TextAlignmentOptions.TopLeft;
                panelText.enableWordWrapping = true;
                var trt = textGO.GetComponent<RectTransform>();
                trt.anchorMin = Vector2.zero; trt.anchorMax = Vector2.one;
                // Text fills the panel minus 16 px left and right and 14 px top and bottom; the 28
                // added to preferredHeight in Update is these two 14 px margins.
                trt.offsetMin = new Vector2(16, 14); trt.offsetMax = new Vector2(-16, -14);

                // Hidden until T is held over a label that resolves to a description.
                panel.SetActive(false);
            }
            catch (Exception e)
            {
                // If creation stops before both fields are assigned, Update's null check keeps the
                // plugin idle.
                Log.LogWarning("创建面板失败: " + e.Message);
            }
        }

        private void Update()
        {
            try
            {
                if (panel == null || panelText == null) return;

                bool held = Input.GetKey(KeyCode.T);
                // While T is up, the panel is hidden and its text cleared only on the frame of
                // release, tracked by wasEnabled.
                if (!held)
                {
                    if (wasEnabled) { panel.SetActive(false); panelText.text = ""; }
                    wasEnabled = false;
                    return;
                }
                wasEnabled = true;

                string key = FindKeyUnderPointer();
                // No key, or a key without a description, hides the panel but keeps the previous
                // text until T is released.
                if (key == null) { panel.SetActive(false); return; }

                string desc;
                if (!Tooltips.TryGetValue(key, out desc)) { panel.SetActive(false); return; }

                panelText.text = desc;
                // Forces layout now so preferredHeight reflects this frame's text rather than what
                // the mesh held before.
                panelText.ForceMeshUpdate();
                // Text height plus 28 px of margins, capped at 700 px; the text itself is not
                // shortened.
                float contentH = panelText.preferredHeight + 28;
                var rt = panel.GetComponent<RectTransform>();
                rt.sizeDelta = new Vector2(620, Mathf.Min(contentH, 700));
                // Default spot is 24 px right of and 16 px below the pointer. Example, 1920x1080
                // screen, pointer at (1500, 300), panel 400 px tall: px = 1524 and 1524 + 620 >
                // 1920, so px flips to 1500 - 644 = 856. py = 284 would put the bottom at -116, so
                // py becomes 400 and the panel rests on the bottom edge.
                float px = Input.mousePosition.x + 24;
                float py = Input.mousePosition.y - 16;
                if (px + 620 > Screen.width) px = Input.mousePosition.x - 620 - 24;
                if (px < 0) px = 0;
                if (py - rt.sizeDelta.y < 0) py = rt.sizeDelta.y;
                // The top clamp runs last, so when the panel is taller than the screen its top
                // edge stays on screen.
                if (py > Screen.height) py = Screen.height;
                panel.transform.position = new Vector3(px, py, 0);
                // Only calls SetActive on the frame the panel first needs to appear.
                if (!panel.activeSelf) panel.SetActive(true);
            }
            catch { }
        }

        /// <summary>
        /// Returns the key for the front-most UI label under the pointer that resolves, or null
        /// when there is no EventSystem or nothing matches.
        /// </summary>
        private string FindKeyUnderPointer()
        {
            var es = EventSystem.current;
            if (es == null) return null;
            // A fresh pointer event carrying only the mouse position is enough for the graphic
            // raycasters.
            var ped = new PointerEventData(es) { position = Input.mousePosition };
            var results = new List<RaycastResult>();
            // RaycastAll sorts the hits front to back, so the loop's first resolvable label is the
            // one nearest the viewer.
            es.RaycastAll(ped, results);
            for (int i = 0; i < results.Count; i++)
            {
                var go = results[i].gameObject;
                if (go == null) continue;
                // Skips the tooltip's own objects so its text is never read back as a label.
                if (panel != null && go.transform.IsChildOf(panel.transform)) continue;
                // The text component may be on the hit object or any of its parents, not on a
                // sibling or child. For each hit, TextMeshPro text is tried before legacy UI Text.
                var tmp = go.GetComponentInParent<TMP_Text>();
                if (tmp != null && !string.IsNullOrEmpty(tmp.text))
                {
                    var key = ResolveKey(tmp.text);
                    if (key != null) return key;
                }
                var uiText = go.GetComponentInParent<Text>();
                if (uiText != null && !string.IsNullOrEmpty(uiText.text))
                {
                    var key = ResolveKey(uiText.text);
                    if (key != null) return key;
                }
            }
            return null;
        }

        /// <summary>
        /// Tries three lookups in order: exact function name, exact heading, then normalized form.
        /// Example: "&lt;b&gt;Smart Unit Dupe&lt;/b&gt;" is stripped to "Smart Unit Dupe", misses
        /// both exact tables, normalizes to "SMARTUNITDUPE" and returns "SmartUnitDupe".
        /// </summary>
        private static string ResolveKey(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            // Trimming comes after stripping, so spaces left around removed tags do not block an
            // exact match.
            text = StripRichText(text).Trim();
            if (string.IsNullOrEmpty(text)) return null;

            // An exact match is tried first so a label is never sent to the fuzzier normalized
            // lookup when it already names a function.
            if (Tooltips.ContainsKey(text)) return text;

            string mapped;
            if (DisplayToKey.TryGetValue(text, out mapped)) return mapped;

            var n = Norm(text);
            if (NormToKey.TryGetValue(n, out mapped)) return mapped;

            return null;
        }

        /// <summary>
        /// Removes every span from a '&lt;' to the next '&gt;', as in rich text tags; the IndexOf
        /// check skips the regex for plain labels, and a '&lt;' with no later '&gt;' is left in
        /// place.
        /// </summary>
        private static string StripRichText(string s)
        {
            if (s.IndexOf('<') < 0) return s;
            return Regex.Replace(s, "<[^>]*>", "");
        }

        /// <summary>
        /// Keeps only letters and digits, upper-cased with the invariant culture, so "Smart-Unit
        /// dupe" becomes "SMARTUNITDUPE"; a string with no letters or digits becomes empty.
        /// </summary>
        private static string Norm(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (char.IsLetterOrDigit(c)) sb.Append(char.ToUpperInvariant(c));
            }
            return sb.ToString();
        }

        // Curated translations keyed by asset name (display/function name).
        private static Dictionary<string, string> BuildTooltips()
        {
            // Entries use the indexer, so a repeated key replaces the earlier text instead of
            // throwing. The \n sequences become line breaks in the panel; the heading before the
            // first blank line is the string BuildReverse maps back to the key.
            var d = new Dictionary<string, string>();

            // --- rig scale / body part scale groups ---
            d["RigScaleHead"] = "修改头部尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleHead"] = "修改头部尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";
            d["RigScaleNeck"] = "修改脖子尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleNeck"] = "修改脖子尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";
            d["RigScaleTorso"] = "修改身躯尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleTorso"] = "修改身躯尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";
            d["RigScaleWaist"] = "修改腰部尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleWaist"] = "修改腰部尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";
            d["RigScaleHip"] = "修改臀部尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleHip"] = "修改臀部尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";
            d["RigScaleLeftArm"] = "修改左手臂尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleLeftArm"] = "修改左手臂尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";
            d["RigScaleRightArm"] = "修改右手臂尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleRightArm"] = "修改右手臂尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";
            d["RigScaleLeftHand"] = "修改左手尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleLeftHand"] = "修改左手尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";
            d["RigScaleRightHand"] = "修改右手尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleRightHand"] = "修改右手尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";
            d["RigScaleLegLeft"] = "修改左腿尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleLegLeft"] = "修改左腿尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";
            d["RigScaleLegRight"] = "修改右腿尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleLegRight"] = "修改右腿尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";
            d["RigScaleFootLeft"] = "修改左脚尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleFootLeft"] = "修改左脚尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";
            d["RigScaleFootRight"] = "修改右脚尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleFootRight"] = "修改右脚尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";
            d["RigScaleLegs"] = "修改双腿尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleLegs"] = "修改双腿尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";
            d["RigScaleFeet"] = "修改双脚尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleFeet"] = "修改双脚尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";
            d["RigScaleArms"] = "修改双臂尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleArms"] = "修改双臂尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";
            d["RigScaleHands"] = "修改双手尺寸\n\n修改Prop Scale服装尺寸";
            d["BodyPartScaleHands"] = "修改双手尺寸（仅外观，无碰撞）\n\n修改Prop Scale服装尺寸";

            d["SmartUnitRigidbodyLimiter"] = "限制兵种在重力与摩擦力影响下的可动性\n\n修改Prop Scale服装尺寸（X为最大速度，Y为最大旋转速度）";
            d["SmartUnitRigidbody"] = "修改兵种的属性\n\n修改Prop Scale服装尺寸（X为重量，Y为阻力，Z为转动阻力）";
            d["SmartUnitBalanceModifier"] = "修改兵种的平衡力\n\n修改Prop Scale服装尺寸（X为平衡力系数，Y为平衡力单位值，Z为重力强度）";

            d["SetPropRotatingPerpetual"] = "使兵种可拉模的服装一直旋转\n\n修改Prop Scale服装尺寸（X为选取要旋转的服装/从1开始，只会选取可拉膜的服装，Y为旋转速度，Z为兵种死亡后是否旋转/0=否，1=是）\n修改Prop Position服装位置（X，Y，Z分别对应旋转方向）";
            d["SetPropRotationStatic"] = "旋转兵种可拉模的服装\n\n修改Prop Scale服装尺寸（X为选服装序号/从1开始，只会选取可拉膜的服装）\n修改Prop Position服装位置（X，Y，Z分别对应旋转方向）";

            d["SmartConditionalEventManager"] = "修改兵种技能条件\n\n修改Prop Scale服装尺寸（X为冷却，Y为需要与目标保持的距离，Z为射程）";

            // weapon scale
            d["SmartWeaponScalingLeftStatic"] = "修改左手武器的大小\n\n修改Prop Scale服装尺寸";
            d["SmartWeaponScalingRightStatic"] = "修改右手武器的大小\n\n修改Prop Scale服装尺寸";
            d["SmartWeaponScalingLeftDynamic"] = "修改左手武器的大小（随兵种体积动态变化）\n\n修改Prop Scale服装尺寸";
            d["SmartWeaponScalingRightDynamic"] = "修改右手武器的大小（随兵种体积动态变化）\n\n修改Prop Scale服装尺寸";

            d["SmartWeaponWeightingLeft"] = "修改左手武器的重量\n\n修改Prop Scale服装尺寸（X为重量，Y为阻力，Z为旋转阻力）";
            d["SmartWeaponWeightingRight"] = "修改右手武器的重量\n\n修改Prop Scale服装尺寸（X为重量，Y为阻力，Z为旋转阻力）";

            // weapon holding
            d["WeaponHoldingUpRotationLeft"] = "调整左手武器的向上握取位置（Y轴）\n\n修改Prop Scale服装尺寸（每1个单位≈90°）";
            d["WeaponHoldingUpRotationRight"] = "调整右手武器的向上握取位置（Y轴）\n\n修改Prop Scale服装尺寸（每1个单位≈90°）";
            d["WeaponHoldingForwardRotationLeft"] = "调整左手武器的向前握取位置（Z轴）\n\n修改Prop Scale服装尺寸（每1个单位≈90°）";
            d["WeaponHoldingForwardRotationRight"] = "调整右手武器的向前握取位置（Z轴）\n\n修改Prop Scale服装尺寸（每1个单位≈90°）";
            d["WeaponHoldingRelativePositionLeft"] = "调整左手武器相对握取位置\n\n修改Prop Scale服装尺寸（每1个单位≈90°）";
            d["WeaponHoldingRelativePositionRight"] = "调整右手武器相对握取位置\n\n修改Prop Scale服装尺寸（每1个单位≈90°）";

            d["SmartWeaponHoldableLeft"] = "调整左手武器的持握关节\n\n修改Prop Scale服装尺寸（X为比例力/值越大，关节更坚硬，Y为旋转力，Z为限制）";
            d["SmartWeaponHoldableRight"] = "调整右手武器的持握关节\n\n修改Prop Scale服装尺寸（X为比例力/值越大，关节更坚硬，Y为旋转力，Z为限制）";

            d["SmartMeleeAddDash"] = "调整近战武器攻击冲刺\n\n修改Prop Scale服装尺寸（X为冲刺幅度，Y为延迟前摇，Z为触发距离）";
            d["SmartMeleeKnockback"] = "修改近战武器击退\n\n修改Prop Scale服装尺寸（X为击退强度，Y为倍率？，Z为敌人重量对击退效果的减免）";
            d["SmartLeftMeleeSet"] = "调整左手近战武器的数据\n\n修改Prop Scale服装尺寸（X为伤害，Y为冷却，Z为挥动幅度）\n修改Prop Position服装位置（X为屏幕震动幅度，Y为被近战格挡需要的强度，Z为自我伤害倍率）";
            d["SmartRightMeleeSet"] = "调整右手近战武器的数据\n\n修改Prop Scale服装尺寸（X为伤害，Y为冷却，Z为挥动幅度）\n修改Prop Position服装位置（X为屏幕震动幅度，Y为被近战格挡需要的强度，Z为自我伤害倍率）";

            d["SmartProjectileScaling"] = "修改抛射物尺寸\n\n修改Prop Scale服装尺寸";
            d["SmartRangeDistance"] = "修改远程攻击范围\n\n修改Prop Scale服装尺寸（X为兵种触发攻击距离，Y为武器射程，Z为一直攻击/0=否，1=是）";
            d["SmartKeepDistance"] = "修改兵种同敌人保持的距离\n\n修改Prop Scale服装尺寸（X为兵种触发攻击距离，Y为最小保持距离，Z为最大保持距离）";

            d["SmartLeftRangedSet"] = "调整左手远程武器的数据\n\n修改Prop Scale服装尺寸（X为击退，Y为冷却，Z为随机扩散）\n修改Prop Position服装位置（X为后座力，Y为抛射物数量，Z为前摇延迟）";
            d["SmartRightRangedSet"] = "调整右手远程武器的数据\n\n修改Prop Scale服装尺寸（X为击退，Y为冷却，Z为随机扩散）\n修改Prop Position服装位置（X为后座力，Y为抛射物数量，Z为前摇延迟）";
            d["SmartLeftMagSet"] = "调整左手弹药类武器的数据\n\n修改Prop Scale服装尺寸（X为弹匣容量，Y为换弹时间，Z为单次发射的弹药数量）\n【这个技能可能需要与Smart Right Ranged Set配合使用】";
            d["SmartRightMagSet"] = "调整右手弹药类武器的数据\n\n修改Prop Scale服装尺寸（X为弹匣容量，Y为换弹时间，Z为单次发射的弹药数量）\n【这个技能可能需要与Smart Left Ranged Set配合使用】";
            d["SmartProjSetLeft"] = "调整左手远程武器抛射物的数据\n\n修改Prop Scale服装尺寸（X为击退，Y为速度，Z为伤害）\n修改Prop Position服装位置（X为被抛射物格挡所需要的强度，Y为穿透目标的最高数量，Z为屏幕震动幅度）";
            d["SmartProjSetRight"] = "调整右手远程武器抛射物的数据\n\n修改Prop Scale服装尺寸（X为击退，Y为速度，Z为伤害）\n修改Prop Position服装位置（X为被抛射物格挡所需要的强度，Y为穿透目标的最高数量，Z为屏幕震动幅度）";
            d["SmartAdaptiveProjSpawner"] = "向敌人发射一次抛射物，可改色\n\n修改Prop Scale服装尺寸（X为间隔，Y为射程，Z为数量）\n修改Prop Position服装位置（X，Y，Z为触发中心位置偏移）";

            // summon / riders
            d["SmartSummonRider"] = "骑手召唤\n\n修改Prop Scale服装尺寸（X为召唤数量，Y为在场时间/0=永久，Z为召唤CD/0=只召唤一次）";
            d["SmartUnitDupe"] = "复制该兵种\n\n修改Prop Scale服装尺寸（X为数量，Y为在场时间/0=永久，Z为CD/0=只召唤一次）";
            d["SmartMoreRider"] = "复制当前兵种的骑手，并骑在原骑手的身上\n\n修改Prop Position服装位置以调整新骑手的位置";
            d["SmartTransformationAmount"] = "更改骑手转化类技能生成的兵种数量\n\n修改Prop Scale服装尺寸（X为数量）";
            d["SmartConnectedTransform"] = "为群体拥有此技能的队友变身骑手添加条件，可改色\n\n修改Prop Scale服装尺寸（X为延迟，Y与目标的距离，Z为伤害需求）";
            d["SmartTransformToRider"] = "为该兵种变身骑手添加条件，可改色\n\n修改Prop Scale服装尺寸（X为延迟，Y为死亡时变身/0=否,1=是，Z为伤害需求）\n修改Prop Position服装位置（X为设定低血量变身标准/1=100%,0.5=50%，Y为变身需要与目标保持的距离，Z为变身最远触发距离）";
            d["SmartCustomRider"] = "修改骑手的位置\n\n修改Prop Position服装位置以调整骑手的位置";

            // on hit effects
            d["SmartOnHitEffectAll"] = "修改兵种整体命中效果\n\n修改Prop Scale服装尺寸（X为效果，Y为范围规模，Z为效果发生次数）\n修改Prop Position服装位置（X为前摇延迟，Y为伤害，Z为触发中心位置偏移）\n\nScale-X 尺寸X的效果：\n0=矿工攻击效果\n1=神龙拳\n2=乌勒尔冰冻\n3=火箭筒爆炸\n4=雷神之锤\n5=死神自爆\n6=时光术士日晷时停\n7=疯狂机械师之火\n8=虚无君主长剑效果";
            d["SmartOnHitEffectWeapon"] = "修改兵种武器命中效果\n\n修改Prop Scale服装尺寸（X为效果，Y为范围规模，Z为效果发生次数）\n修改Prop Position服装位置（X为前摇延迟，Y为伤害，Z为触发中心位置偏移）\n\nScale-X 尺寸X的效果：\n0=矿工攻击效果\n1=神龙拳\n2=乌勒尔冰冻\n3=火箭筒爆炸\n4=雷神之锤\n5=死神自爆\n6=时光术士日晷时停\n7=疯狂机械师之火\n8=虚无君主长剑效果";
            d["SmartOnHitEffectProj"] = "修改兵种抛射物命中效果\n\n修改Prop Scale服装尺寸（X为效果，Y为范围规模，Z为效果发生次数）\n修改Prop Position服装位置（X为前摇延迟，Y为伤害，Z为触发中心位置偏移）\n\nScale-X 尺寸X的效果：\n0=矿工攻击效果\n1=神龙拳\n2=乌勒尔冰冻\n3=火箭筒爆炸\n4=雷神之锤\n5=死神自爆\n6=时光术士日晷时停\n7=疯狂机械师之火\n8=虚无君主长剑效果";

            // The Scale-Z option list in this text is shown to the player as written; the plugin
            // itself never reads these numbers.
            d["SmartHealingItem"] = "以特定方式治疗该兵种\n\n修改Prop Scale服装尺寸（X为治疗量，Y为治疗速率，Z为治疗方式）\n\nScale-Z 尺寸Z的效果：\n0=荒野乱斗模式（如果该兵种在3秒内没有受到伤害，则每秒恢复其最大生命值的13%，忽略治疗速率和治疗量）\n1=持续治疗（与治疗量和治疗速率有关）\n2=百分比治疗（与治疗速率有关，但治疗量会根据兵种最大生命值变成治疗百分比/治疗量X=0为0%，1为100%）";

            // sounds
            d["SmartUnitVocalManager"] = "修改兵种声音\n\n修改Prop Scale服装尺寸（X为音调，Y为音量，Z为类别索引/大类别）\n修改Prop Position服装位置（X为效果索引/小类别）";
            d["SmartUnitWeaponSoundManager"] = "修改武器声音\n\n修改Prop Scale服装尺寸（X为音调，Y为音量，Z为类别索引/大类别）\n修改Prop Position服装位置（X为效果索引/小类别）";
            d["SmartSFXManager"] = "修改效果音效\n\n修改Prop Scale服装尺寸（X为音调，Y为音量，Z为类别索引/大类别）\n修改Prop Position服装位置（X为效果索引/小类别）";

            return d;
        }

        // Build reverse mapping from translated display name back to key
        private static Dictionary<string, string> BuildReverse()
        {
            // A heading must equal the Tooltips heading character for character, full-width
            // brackets included, for ResolveKey's exact lookup; otherwise only the normalized
            // fallback can match. A repeated heading keeps the last key assigned.
            var r = new Dictionary<string, string>();
            r["修改头部尺寸"] = "RigScaleHead";
            r["修改头部尺寸（仅外观，无碰撞）"] = "BodyPartScaleHead";
            r["修改脖子尺寸"] = "RigScaleNeck";
            r["修改脖子尺寸（仅外观，无碰撞）"] = "BodyPartScaleNeck";
            r["修改身躯尺寸"] = "RigScaleTorso";
            r["修改身躯尺寸（仅外观，无碰撞）"] = "BodyPartScaleTorso";
            r["修改腰部尺寸"] = "RigScaleWaist";
            r["修改腰部尺寸（仅外观，无碰撞）"] = "BodyPartScaleWaist";
            r["修改臀部尺寸"] = "RigScaleHip";
            r["修改臀部尺寸（仅外观，无碰撞）"] = "BodyPartScaleHip";
            r["修改左手臂尺寸"] = "RigScaleLeftArm";
            r["修改左手臂尺寸（仅外观，无碰撞）"] = "BodyPartScaleLeftArm";
            r["修改右手臂尺寸"] = "RigScaleRightArm";
            r["修改右手臂尺寸（仅外观，无碰撞）"] = "BodyPartScaleRightArm";
            r["修改左手尺寸"] = "RigScaleLeftHand";
            r["修改左手尺寸（仅外观，无碰撞）"] = "BodyPartScaleLeftHand";
            r["修改右手尺寸"] = "RigScaleRightHand";
            r["修改右手尺寸（仅外观，无碰撞）"] = "BodyPartScaleRightHand";
            r["修改左腿尺寸"] = "RigScaleLegLeft";
            r["修改左腿尺寸（仅外观，无碰撞）"] = "BodyPartScaleLegLeft";
            r["修改右腿尺寸"] = "RigScaleLegRight";
            r["修改右腿尺寸（仅外观，无碰撞）"] = "BodyPartScaleLegRight";
            r["修改左脚尺寸"] = "RigScaleFootLeft";
            r["修改左脚尺寸（仅外观，无碰撞）"] = "BodyPartScaleFootLeft";
            r["修改右脚尺寸"] = "RigScaleFootRight";
            r["修改右脚尺寸（仅外观，无碰撞）"] = "BodyPartScaleFootRight";
            r["修改双腿尺寸"] = "RigScaleLegs";
            r["修改双腿尺寸（仅外观，无碰撞）"] = "BodyPartScaleLegs";
            r["修改双脚尺寸"] = "RigScaleFeet";
            r["修改双脚尺寸（仅外观，无碰撞）"] = "BodyPartScaleFeet";
            r["修改双臂尺寸"] = "RigScaleArms";
            r["修改双臂尺寸（仅外观，无碰撞）"] = "BodyPartScaleArms";
            r["修改双手尺寸"] = "RigScaleHands";
            r["修改双手尺寸（仅外观，无碰撞）"] = "BodyPartScaleHands";
            r["限制兵种在重力与摩擦力影响下的可动性"] = "SmartUnitRigidbodyLimiter";
            r["修改兵种的属性"] = "SmartUnitRigidbody";
            r["修改兵种的平衡力"] = "SmartUnitBalanceModifier";
            r["使兵种可拉模的服装一直旋转"] = "SetPropRotatingPerpetual";
            r["旋转兵种可拉模的服装"] = "SetPropRotationStatic";
            r["修改兵种技能条件"] = "SmartConditionalEventManager";
            r["修改左手武器的大小"] = "SmartWeaponScalingLeftStatic";
            r["修改右手武器的大小"] = "SmartWeaponScalingRightStatic";
            r["修改左手武器的大小（随兵种体积动态变化）"] = "SmartWeaponScalingLeftDynamic";
            r["修改右手武器的大小（随兵种体积动态变化）"] = "SmartWeaponScalingRightDynamic";
            r["修改左手武器的重量"] = "SmartWeaponWeightingLeft";
            r["修改右手武器的重量"] = "SmartWeaponWeightingRight";
            r["调整左手武器的向上握取位置（Y轴）"] = "WeaponHoldingUpRotationLeft";
            r["调整右手武器的向上握取位置（Y轴）"] = "WeaponHoldingUpRotationRight";
            r["调整左手武器的向前握取位置（Z轴）"] = "WeaponHoldingForwardRotationLeft";
            r["调整右手武器的向前握取位置（Z轴）"] = "WeaponHoldingForwardRotationRight";
            r["调整左手武器相对握取位置"] = "WeaponHoldingRelativePositionLeft";
            r["调整右手武器相对握取位置"] = "WeaponHoldingRelativePositionRight";
            r["调整左手武器的持握关节"] = "SmartWeaponHoldableLeft";
            r["调整右手武器的持握关节"] = "SmartWeaponHoldableRight";
            r["调整近战武器攻击冲刺"] = "SmartMeleeAddDash";
            r["修改近战武器击退"] = "SmartMeleeKnockback";
            r["调整左手近战武器的数据"] = "SmartLeftMeleeSet";
            r["调整右手近战武器的数据"] = "SmartRightMeleeSet";
            r["修改抛射物尺寸"] = "SmartProjectileScaling";
            r["修改远程攻击范围"] = "SmartRangeDistance";
            r["修改兵种同敌人保持的距离"] = "SmartKeepDistance";
            r["调整左手远程武器的数据"] = "SmartLeftRangedSet";
            r["调整右手远程武器的数据"] = "SmartRightRangedSet";
            r["调整左手弹药类武器的数据"] = "SmartLeftMagSet";
            r["调整右手弹药类武器的数据"] = "SmartRightMagSet";
            r["调整左手远程武器抛射物的数据"] = "SmartProjSetLeft";
            r["调整右手远程武器抛射物的数据"] = "SmartProjSetRight";
            r["向敌人发射一次抛射物，可改色"] = "SmartAdaptiveProjSpawner";
            r["骑手召唤"] = "SmartSummonRider";
            r["复制该兵种"] = "SmartUnitDupe";
            r["复制当前兵种的骑手，并骑在原骑手的身上"] = "SmartMoreRider";
            r["更改骑手转化类技能生成的兵种数量"] = "SmartTransformationAmount";
            r["为群体拥有此技能的队友变身骑手添加条件，可改色"] = "SmartConnectedTransform";
            r["为该兵种变身骑手添加条件，可改色"] = "SmartTransformToRider";
            r["修改骑手的位置"] = "SmartCustomRider";
            r["修改兵种整体命中效果"] = "SmartOnHitEffectAll";
            r["修改兵种武器命中效果"] = "SmartOnHitEffectWeapon";
            r["修改兵种抛射物命中效果"] = "SmartOnHitEffectProj";
            r["以特定方式治疗该兵种"] = "SmartHealingItem";
            r["修改兵种声音"] = "SmartUnitVocalManager";
            r["修改武器声音"] = "SmartUnitWeaponSoundManager";
            r["修改效果音效"] = "SmartSFXManager";
            // Awake also indexes these headings in NormToKey, pointing at the same function names.
            return r;
        }
    }
}
