/*
 * Translates English UI text to Chinese at runtime by hooking text setters and IMGUI drawing calls
 * with Harmony, looking each string up in the table from TranslationData. Awake builds three
 * lookup forms from that table (normalized keys, numeric-template skeletons and regexes for {N}
 * placeholders) and then installs the patches. Start launches a coroutine that rescans live TMP
 * and UI Text objects every 20 seconds. Every hook goes through the same cascade: exact match,
 * normalized match, numeric template, regex template, then per-segment translation, with misses
 * cached. The static Applying flag lets a setter write back its own translation without the
 * patched setter translating it again.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;
using TMPro;

namespace CN_AllInOne
{
    [BepInPlugin("com.chinese.patch.allinone", "CN 全模组汉化补丁", "1.9.4")]
    public class AllInOnePatchPlugin : BaseUnityPlugin
    {
        /// <summary>
        /// Set from the plugin logger in Awake; the static hooks log through it.
        /// </summary>
        private static ManualLogSource Log;
        /// <summary>
        /// Source table keyed by English text, loaded once in Awake and read by every lookup stage,
        /// including the per-variable and per-segment lookups.
        /// </summary>
        internal static Dictionary<string, string> Translations;
        /// <summary>
        /// Keys passed through Norm, so "Fire Rate!" and "fire rate！" share the key "FIRERATE!";
        /// when two source keys normalize alike, the one enumerated first keeps the slot.
        /// </summary>
        private static Dictionary<string, string> NormDict;
        /// <summary>
        /// One anchored, case-insensitive regex per source key that contains braces, paired with
        /// its translation; tried in insertion order, and the first match wins.
        /// </summary>
        private static readonly System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Text.RegularExpressions.Regex, string>> RegexTemplates
            = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Text.RegularExpressions.Regex, string>>();
        /// <summary>
        /// Parallel to RegexTemplates by index: the number of {N} placeholders counted in each
        /// source key.
        /// </summary>
        private static readonly System.Collections.Generic.List<int> RegexTemplateVarCount
            = new System.Collections.Generic.List<int>();
        /// <summary>
        /// The capture group makes Split keep each separator as its own element, so joining the
        /// pieces restores the original separators.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex SegmentRe
            = new System.Text.RegularExpressions.Regex(@"([·:：\-|/])", System.Text.RegularExpressions.RegexOptions.Compiled);
        /// <summary>
        /// Matches an integer with at most one decimal or thousands part, so "12", "3.5" and
        /// "1,000" are each a single match; a leading minus sign is not part of the match.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex NumberRe
            = new System.Text.RegularExpressions.Regex(@"\d+(?:[.,]\d+)?", System.Text.RegularExpressions.RegexOptions.Compiled);
        /// <summary>
        /// Brace-containing keys reduced by NormTemplate, e.g. "Rotate {0} degree" becomes
        /// "ROTATE{0}DEGREE"; used by the numeric template stage.
        /// </summary>
        private static Dictionary<string, string> TemplateDict;
        /// <summary>
        /// True while this class is writing a translated string back; the setter postfixes check it
        /// so their own write does not start another translation pass.
        /// </summary>
        private static bool Applying;
        // 运行时未命中缓存：来源未知的英文串首次翻译失败后缓存到这里，
        // 之后直接短路，避免每次 set 都重跑 NumberRe/SegmentRe 正则。
        private static readonly System.Collections.Generic.HashSet<string> MissCache
            = new System.Collections.Generic.HashSet<string>();
        private static Font ImGuiCjkFont;
        /// <summary>
        /// Font creation is attempted only once; if that attempt yields no font, ImGuiCjkFont stays
        /// null and IMGUI text is left in English.
        /// </summary>
        private static bool ImGuiFontTried;
        private Harmony harmony;
        // 启动时扫描的场景对象 TMP_Text（每 20 秒重扫一次，捕获未走 set_text 的静态文本）
        private static System.Collections.IEnumerator ScanAndTranslate()
        {
            // Runs forever: the first scan happens 20 seconds after Start, and an exception in one
            // pass is swallowed so later passes still run.
            while (true)
            {
                yield return new WaitForSeconds(20f);
                try
                {
                    // Only active loaded objects are returned, so text on an inactive object waits
                    // for a pass after it becomes active.
                    TMP_Text[] objs = UnityEngine.Object.FindObjectsOfType<TMP_Text>();
                    for (int i = 0; i < objs.Length; i++)
                    {
                        TMP_Text o = objs[i];
                        if (o == null) continue;
                        string cur = o.text;
                        if (string.IsNullOrEmpty(cur)) continue;
                        // Translated text contains CJK characters, so later passes skip it in
                        // TranslateSilent instead of translating it again.
                        string tr = TranslateSilent(cur);
                        if (tr != null)
                        {
                            // Assigning text also runs the patched setter; Applying makes that
                            // postfix return at once.
                            Applying = true;
                            try { o.text = tr; } finally { Applying = false; }
                        }
                    }
                    // Unity UI Text（非 TMP）也扫描
                    UnityEngine.UI.Text[] uiObjs = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>();
                    for (int i = 0; i < uiObjs.Length; i++)
                    {
                        UnityEngine.UI.Text o = uiObjs[i];
                        if (o == null) continue;
                        string cur = o.text;
                        if (string.IsNullOrEmpty(cur)) continue;
                        string tr = TranslateSilent(cur);
                        if (tr != null)
                        {
                            Applying = true;
                            try { o.text = tr; } finally { Applying = false; }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Builds all lookup structures before any patch is installed, because a patched setter may
        /// fire as soon as Harmony applies it.
        /// </summary>
        private void Awake()
        {
            Log = base.Logger;
            Translations = TranslationData.GetTranslations();

            // 构建规范化词典（大小写/空白无关匹配）
            NormDict = new Dictionary<string, string>();
            foreach (var kv in Translations)
            {
                string nk = Norm(kv.Key);
                if (!NormDict.ContainsKey(nk)) NormDict[nk] = kv.Value;
            }
            // 构建模板词典（将含{0},{1}的key转为正则匹配）
            TemplateDict = new Dictionary<string, string>();
            foreach (var kv in Translations)
            {
                // Only keys with both brace characters become templates; they also stay in
                // Translations and NormDict for whole-string matches.
                if (kv.Key.IndexOf('{') >= 0 && kv.Key.IndexOf('}') >= 0)
                {
                    string nk = NormTemplate(kv.Key);
                    if (!TemplateDict.ContainsKey(nk)) TemplateDict[nk] = kv.Value;
                    // 同时构建正则匹配，处理 {N} 变量
                    try
                    {
                        int varCount = 0;
                        // Counts placeholders in the raw key, e.g. "{0} deals {1} damage" gives 2.
                        foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(kv.Key, @"\{\d+\}")) varCount++;
                        // Whitespace is removed here and from the input in TranslateRegexTemplate,
                        // so spacing differences never block a match.
                        string normKey = System.Text.RegularExpressions.Regex.Replace(kv.Key, @"\s+", "");
                        string escaped = System.Text.RegularExpressions.Regex.Escape(normKey);
                        // Regex.Escape turns "{0}" into "\{0}" and leaves the closing brace alone,
                        // so this pattern finds each escaped placeholder and swaps in a lazy
                        // capture group: "{0}dealsdamage" ends up as "^(.*?)dealsdamage$".
                        escaped = System.Text.RegularExpressions.Regex.Replace(escaped, @"\\\{\d+}", "(.*?)");
                        var rx = new System.Text.RegularExpressions.Regex("^" + escaped + "$",
                            System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        // Both lists grow together so one index serves both; a key whose regex
                        // fails to build is added to neither.
                        RegexTemplates.Add(new System.Collections.Generic.KeyValuePair<System.Text.RegularExpressions.Regex, string>(rx, kv.Value));
                        RegexTemplateVarCount.Add(varCount);
                    }
                    catch { }
                }
            }

            harmony = new Harmony("com.chinese.patch.allinone");
            // Each patch group is installed independently, so one failing does not stop the others
            // from being applied.
            try { PatchTMPText(); } catch (Exception ex) { Log.LogWarning("PatchTMPText 失败: " + ex.Message); }
            try { PatchTMPTextSetText(); } catch (Exception ex) { Log.LogWarning("PatchTMPTextSetText 失败: " + ex.Message); }
            try { PatchUnityText(); } catch (Exception ex) { Log.LogWarning("PatchUnityText 失败: " + ex.Message); }
            try { PatchImGui(); } catch (Exception ex) { Log.LogWarning("PatchImGui 失败: " + ex.Message); }
            Log.LogInfo("CN 全模组汉化补丁已加载，共 " + Translations.Count + " 条翻译");
        }

        /// <summary>
        /// Starts the periodic rescan after Awake has built the lookup tables and installed the
        /// patches.
        /// </summary>
        private void Start()
        {
            StartCoroutine(ScanAndTranslate());
        }

        // ===== TMP_Text.set_text 属性 Patch =====
        private void PatchTMPText()
        {
            // 直接 Patch text 属性的 setter
            MethodInfo method = typeof(TMP_Text).GetProperty("text").GetSetMethod();
            MethodInfo postfix = typeof(AllInOnePatchPlugin).GetMethod("PatchTMPTextPostfix", BindingFlags.Static | BindingFlags.NonPublic);
            // Postfix only: the setter stores the game's text first, then PatchTMPTextPostfix
            // reads it back and replaces it if a translation exists.
            harmony.Patch(method, null, new HarmonyMethod(postfix));
        }

        // TMP_Text.SetText 的所有可安全 Patch 的重载（string 作为第一参数）
        private void PatchTMPTextSetText()
        {
            MethodInfo postfix = typeof(AllInOnePatchPlugin).GetMethod("PatchTMPSetTextPostfix", BindingFlags.Static | BindingFlags.NonPublic);
            foreach (MethodInfo m in typeof(TMP_Text).GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name != "SetText") continue;
                ParameterInfo[] ps = m.GetParameters();
                // Only overloads whose first argument is a string and that take at most two
                // parameters are patched; per-overload failures are ignored.
                if (ps.Length < 1 || ps[0].ParameterType != typeof(string)) continue;
                // 跳过参数多于 2 个的重载
                if (ps.Length > 2) continue;
                try
                {
                    harmony.Patch(m, null, new HarmonyMethod(postfix));
                }
                catch { /* 跳过参数/冲突 */ }
            }
        }

        /// <summary>
        /// Same postfix approach as PatchTMPText, applied to the non-TMP UI Text component.
        /// </summary>
        private void PatchUnityText()
        {
            MethodInfo method = typeof(UnityEngine.UI.Text).GetProperty("text").GetSetMethod();
            MethodInfo postfix = typeof(AllInOnePatchPlugin).GetMethod("PatchUnityTextPostfix", BindingFlags.Static | BindingFlags.NonPublic);
            harmony.Patch(method, null, new HarmonyMethod(postfix));
        }

        /// <summary>
        /// IMGUI text is not kept on a component, so these are prefixes that rewrite the text
        /// argument before each draw call runs.
        /// </summary>
        private void PatchImGui()
        {
            MethodInfo prefixText = typeof(AllInOnePatchPlugin).GetMethod("PatchGUITextPrefix", BindingFlags.Static | BindingFlags.NonPublic);
            MethodInfo prefixContent = typeof(AllInOnePatchPlugin).GetMethod("PatchGUIContentPrefix", BindingFlags.Static | BindingFlags.NonPublic);

            // 先显式补 GUIStyle.Draw 的所有 string/GUIContent 重载。
            // 部分界面文本实际走 style.Draw，
            // 若只 patch GUI.Label 会静默漏翻。
            try
            {
                int okStyle = 0, failStyle = 0;
                string firstFail = "";
                foreach (MethodInfo m in typeof(GUIStyle).GetMethods(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (m.Name != "Draw") continue;
                    ParameterInfo[] ps = m.GetParameters();
                    bool hasString = false, hasContent = false;
                    foreach (ParameterInfo p in ps)
                    {
                        // Harmony binds prefix parameters by name, so only a string parameter
                        // literally named text can feed the ref string text of PatchGUITextPrefix.
                        if (p.ParameterType == typeof(string) && p.Name == "text") hasString = true;
                        if (p.ParameterType == typeof(GUIContent)) hasContent = true;
                    }
                    if (!hasString && !hasContent) continue;
                    try
                    {
                        // An overload that has both kinds of parameter gets the string prefix.
                        if (hasString) harmony.Patch(m, prefix: new HarmonyMethod(prefixText));
                        else harmony.Patch(m, prefix: new HarmonyMethod(prefixContent));
                        okStyle++;
                    }
                    catch (Exception ex)
                    {
                        failStyle++;
                        if (firstFail.Length == 0) firstFail = m.ToString() + " -> " + ex.Message;
                    }
                }
                Log.LogInfo("GUIStyle.Draw 补丁结果: 成功 " + okStyle + " 个重载, 失败 " + failStyle + " 个"
                    + (firstFail.Length > 0 ? " | 首个失败: " + firstFail : ""));
            }
            catch (Exception ex) { Log.LogWarning("Patch GUIStyle.Draw 失败: " + ex.Message); }

            // 再补 GUI / GUILayout 静态方法（常规界面文本）
            Type[] imguiTypes = { typeof(GUI), typeof(GUILayout) };
            foreach (Type t in imguiTypes)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public))
                {
                    // Only these drawing and control methods are considered; methods with neither
                    // a text string nor a GUIContent are left alone, and patch failures here are
                    // dropped without logging.
                    if (m.Name != "Label" && m.Name != "Button" && m.Name != "Box" && m.Name != "Window"
                        && m.Name != "Toggle" && m.Name != "RepeatButton" && m.Name != "Toolbar"
                        && m.Name != "SelectionGrid" && m.Name != "TextArea" && m.Name != "TextField") continue;
                    ParameterInfo[] ps = m.GetParameters();
                    bool hasString = false, hasContent = false;
                    foreach (ParameterInfo p in ps)
                    {
                        if (p.ParameterType == typeof(string) && p.Name == "text") hasString = true;
                        if (p.ParameterType == typeof(GUIContent)) hasContent = true;
                    }
                    try
                    {
                        if (hasString) harmony.Patch(m, prefix: new HarmonyMethod(prefixText));
                        else if (hasContent) harmony.Patch(m, prefix: new HarmonyMethod(prefixContent));
                    }
                    catch { }
                }
            }
        }

        // ===== Unity 官方文本 Patch =====
        private static void PatchTMPTextPostfix(TMP_Text __instance)
        {
            // Reads the value the setter just stored and, if it translates, writes the translation
            // through the same property.
            TranslateAndSet(() => __instance.text, v => __instance.text = v);
        }

        private static void PatchTMPSetTextPostfix(TMP_Text __instance)
        {
            TranslateAndSet(() => __instance.text, v => __instance.text = v);
        }

        private static void PatchUnityTextPostfix(UnityEngine.UI.Text __instance)
        {
            TranslateAndSet(() => __instance.text, v => __instance.text = v);
        }

        // ===== IMGUI 字体注入：尝试注入系统中的 CJK 字体（若 OS 字体存在）=====
        private static bool EnsureImGuiFont()
        {
            // After the first call the outcome is fixed: later calls only report whether that
            // single attempt produced a font.
            if (ImGuiFontTried) return ImGuiCjkFont != null;
            ImGuiFontTried = true;
            try
            {
                string[] candidates = { "Microsoft YaHei", "微软雅黑", "SimHei", "黑体", "SimSun", "宋体" };
                // Requests a dynamic font at size 15 built from the OS fonts named in candidates.
                ImGuiCjkFont = Font.CreateDynamicFontFromOSFont(candidates, 15);
                if (ImGuiCjkFont != null)
                {
                    // Replaces the font of the current IMGUI skin; the first call comes from
                    // inside a patched IMGUI method.
                    GUI.skin.font = ImGuiCjkFont;
                    Log.LogInfo("已为 IMGUI 注入中文字体");
                }
            }
            catch (Exception ex)
            {
                Log.LogWarning("IMGUI 字体注入失败: " + ex.Message);
            }
            return ImGuiCjkFont != null;
        }

        private static void PatchGUITextPrefix(ref string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            // Without a CJK-capable font the Chinese result could not be drawn, so the English
            // text is kept.
            if (!EnsureImGuiFont()) return;
            string translated = TranslateText(text);
            if (translated != null) text = translated;
        }

        /// <summary>
        /// Changes the GUIContent passed in, so the caller's object keeps the translated text after
        /// the call.
        /// </summary>
        private static void PatchGUIContentPrefix(GUIContent content)
        {
            if (content == null || string.IsNullOrEmpty(content.text)) return;
            if (!EnsureImGuiFont()) return;
            string translated = TranslateText(content.text);
            if (translated != null) content.text = translated;
        }

        /// <summary>
        /// Getter and setter lambdas let one routine serve both TMP_Text and UI Text.
        /// </summary>
        private static void TranslateAndSet(Func<string> getter, Action<string> setter)
        {
            // Returns at once while a translation is being written back, which stops the setter
            // postfix from recursing into itself.
            if (Applying) return;
            string text = getter();
            if (string.IsNullOrEmpty(text)) return;
            string translated = TranslateText(text);
            if (translated == null) return;
            Applying = true;
            try { setter(translated); }
            finally { Applying = false; }
        }

        /// <summary>
        /// Returns the translation, or null to mean leave the text unchanged; each stage runs only
        /// if every earlier one missed.
        /// </summary>
        private static string TranslateText(string text)
        {
            // Text with any CJK character is treated as already translated, which also keeps
            // translated output from being processed again.
            if (ContainsCjk(text)) return null;
            // Strings without an ASCII letter, such as "120" or "+5%", are never looked up.
            if (!HasLetter(text)) return null;

            // 0) 最简缓存短路：之前已经查过字典没命中的串直接跳过，省下 NumberRe/SegmentRe 正则
            if (MissCache.Contains(text)) return null;

            // Tags are removed before lookup, so "<b>Attack</b>" is matched as "Attack" and the
            // returned translation carries no tags.
            text = StripRichText(text);
            if (string.IsNullOrEmpty(text)) return null;
            string v;

            // 1) 精确命中
            if (Translations.TryGetValue(text, out v)) return v;

            // 2) 规范化命中（大小写/空白无关）
            if (NormDict.TryGetValue(Norm(text), out v)) return v;

            // 3) 数字模板：把文本中的整数/小数统一折叠为占位符再反查，支持未收录数字
            //    例："type object will be rotate -90 degree" -> "type object will be rotate {0} degree"
            v = TranslateTemplate(text);
            if (v != null) return v;

            // 4) 分隔段级联翻译：处理"Key · Value"、"Key: Value"等组合串中的单段
            //    例："Fire rate · X1（x10 charges）" -> "射速 · X1（10 次充能）"
            v = TranslateSegments(text);
            if (v != null) return v;

            // 仍未命中 -> 缓存，下次直接跳过
            MissCache.Add(text);
            return null;
        }

        /// <summary>
        /// Same cascade as TranslateText plus a null/empty check; used by the periodic scan, where
        /// the text is read from the component rather than passed through a setter.
        /// </summary>
        private static string TranslateSilent(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            if (ContainsCjk(text)) return null;
            if (!HasLetter(text)) return null;
            if (MissCache.Contains(text)) return null;
            text = StripRichText(text);
            if (string.IsNullOrEmpty(text)) return null;
            string v;
            if (Translations.TryGetValue(text, out v)) return v;
            if (NormDict.TryGetValue(Norm(text), out v)) return v;
            v = TranslateTemplate(text);
            if (v != null) return v;
            v = TranslateSegments(text);
            if (v != null) return v;
            MissCache.Add(text);
            return null;
        }

        // 数字模板翻译：先规范化文本 -> 按位置抽出数字变量 -> 折叠为占位符 -> 查字典 -> 回填变量
        // 例：Norm("type object will be rotate -90 degree") = "TYPEOBJECTWILLBEROTATE{0}DEGREE"
        private static string TranslateTemplate(string text)
        {
            // Numeric skeleton matching is tried before the regex templates.
            string v = TranslateNumericTemplate(text);
            if (v != null) return v;
            return TranslateRegexTemplate(text);
        }

        // 正则模板匹配：处理含 {N} 变量的模板
        private static string TranslateRegexTemplate(string text)
        {
            try
            {
                if (RegexTemplates.Count == 0) return null;
                // Whitespace is stripped to match how the patterns were built, so captured values
                // lack spaces too: "Iron Sword" is captured as "IronSword".
                string nt = System.Text.RegularExpressions.Regex.Replace(text, @"\s+", "");
                for (int i = 0; i < RegexTemplates.Count; i++)
                {
                    var m = RegexTemplates[i].Key.Match(nt);
                    if (!m.Success) continue;
                    string tmpl = RegexTemplates[i].Value;
                    int varCount = RegexTemplateVarCount[i];
                    // Skips a pattern that produced fewer groups than its key had placeholders.
                    if (m.Groups.Count - 1 < varCount) continue;
                    // Placeholders in the translation are filled by order of appearance, not by
                    // their number: the first {N} in the value gets group 1, the second gets group
                    // 2, and any beyond the capture count get an empty string.
                    int gi = 1;
                    return System.Text.RegularExpressions.Regex.Replace(tmpl, @"\{\d+\}", ph =>
                    {
                        string val = gi <= varCount ? m.Groups[gi].Value : "";
                        gi++;
                        string tv;
                        // Each captured value is itself translated when it is a known key; Norm
                        // lets "IronSword" still find the key "Iron Sword".
                        if (Translations.TryGetValue(val, out tv)) return tv;
                        if (NormDict.TryGetValue(Norm(val), out tv)) return tv;
                        return val;
                    });
                }
            }
            catch { }
            // Reached when no pattern matches or a regex throws.
            return null;
        }

        private static string TranslateNumericTemplate(string text)
        {
            try
            {
                if (TemplateDict == null || TemplateDict.Count == 0) return null;
                System.Text.RegularExpressions.MatchCollection nums = NumberRe.Matches(text);
                // Text without digits cannot fit a numeric template.
                if (nums.Count == 0) return null;

                // 逐段构建骨架：非捕获段保留，捕获段换成 {0},{1}...
                var sb = new StringBuilder();
                var capStrings = new System.Collections.Generic.List<string>();
                int last = 0, idx = 0;
                foreach (System.Text.RegularExpressions.Match m in nums)
                {
                    // Copies the text between numbers unchanged and puts an indexed placeholder
                    // where each number was: "Deal 12 damage in 3.5s" becomes "Deal {0} damage in
                    // {1}s" with captures "12" and "3.5".
                    sb.Append(text, last, m.Index - last);
                    sb.Append('{').Append(idx).Append('}');
                    capStrings.Add(m.Value);
                    last = m.Index + m.Length;
                    idx++;
                }
                sb.Append(text, last, text.Length - last);

                string skeleton = sb.ToString();
                // NormTemplate drops spaces and punctuation and uppercases the rest, so the
                // skeleton above is looked up as "DEAL{0}DAMAGEIN{1}S".
                string key = NormTemplate(skeleton);
                string tmpl;
                if (!TemplateDict.TryGetValue(key, out tmpl)) return null;

                // 回填变量
                for (int i = 0; i < capStrings.Count; i++)
                    tmpl = tmpl.Replace("{" + i + "}", capStrings[i]);
                // Each {i} in the translation has been replaced by the i-th number found in the
                // text, so here placeholders keep their numeric meaning, unlike the regex stage.
                return tmpl;
            }
            catch { return null; }
        }

        // 分隔段级联翻译：按 "·" ":" "-" "|" 等分隔符拆分，逐段翻译后拼回
        private static string TranslateSegments(string text)
        {
            try
            {
                if (text.Length < 5 || text.Length > 80) return null; // 过短或过长不做段翻译
                // Example: "Fire rate · X1" splits into "Fire rate ", "·" and " X1", with the
                // separator kept in the array.
                string[] segs = SegmentRe.Split(text);
                if (segs.Length <= 1) return null;
                bool changed = false;
                for (int i = 0; i < segs.Length; i++)
                {
                    string seg = segs[i];
                    string t = seg.Trim();
                    // Pieces shorter than three characters after trimming, including every lone
                    // separator, are left untouched.
                    if (t.Length < 3) continue;
                    if (t == "·" || t == ":" || t == "：" || t == "-" || t == "|" || t == "/") continue;
                    string tv;
                    // Each piece is matched on its own, exactly or through Norm; unmatched pieces
                    // stay in English, so the result can mix languages.
                    if (Translations.TryGetValue(t, out tv) || NormDict.TryGetValue(Norm(t), out tv))
                    {
                        // 保留周围空白
                        segs[i] = seg.Replace(t, tv);
                        changed = true;
                    }
                }
                // Joining with an empty string restores the layout, since separators and
                // surrounding spaces are still in the array; null when no piece was translated.
                return changed ? string.Join("", segs) : null;
            }
            catch { return null; }
        }

        // 模板规范化：保留占位符 {N}，去掉空白与标点差异
        private static string NormTemplate(string s)
        {
            // Keeps braces so placeholders survive, uppercases letters and digits and drops
            // everything else: "Range: {0} m" becomes "RANGE{0}M".
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '{' || c == '}') { sb.Append(c); continue; }
                if (char.IsLetterOrDigit(c)) sb.Append(char.ToUpperInvariant(c));
            }
            return sb.ToString();
        }

        private static string StripRichText(string s)
        {
            // Skips the regex when no tag can be present; otherwise everything from a '<' up to
            // the next '>' is removed.
            if (s.IndexOf('<') < 0) return s;
            // 去掉常见标签
            return System.Text.RegularExpressions.Regex.Replace(s, @"<[^>]*>", "");
        }

        /// <summary>
        /// One character in the range U+2E80 to U+9FFF is enough to return true.
        /// </summary>
        private static bool ContainsCjk(string s)
        {
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                // CJK 统一表意文字 + 扩展 A + 符号/汉字标点
                if (c >= 0x2E80 && c <= 0x9FFF) return true;
            }
            return false;
        }

        /// <summary>
        /// Only ASCII letters count; accented or non-Latin letters alone do not make a string
        /// eligible for lookup.
        /// </summary>
        private static bool HasLetter(string s)
        {
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z')) return true;
            }
            return false;
        }

        // 规范化：去多余空白、全半角标点统一、大小写无关
        private static string Norm(string s)
        {
            // Spaces and other punctuation vanish and letters are uppercased; only ! and ?
            // survive, with their full-width forms folded to ASCII, so "Ready？" and "ready ?" both
            // become "READY?".
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '!' || c == '！') { sb.Append('!'); continue; }
                if (c == '?' || c == '？') { sb.Append('?'); continue; }
                if (char.IsLetterOrDigit(c)) sb.Append(char.ToUpperInvariant(c));
            }
            return sb.ToString();
        }
    }
}
