using System.Collections.Generic;

namespace CN_AllInOne
{
    internal static class TranslationData
    {
        // English UI text to Chinese. A key holding {0} is a template: numbers or words in its
        // place are carried over into the translation.
        internal static Dictionary<string, string> GetTranslations()
        {
            var d = new Dictionary<string, string>();
            d["Fire rate"] = "射速";
            d["Are you sure?"] = "确定吗？";
            d["type object will be rotate {0} degree"] = "物体将旋转 {0} 度";
            d["Cost {0} gold"] = "花费 {0} 金币";
            d["Equip {0}"] = "装备 {0}";

            // Ability names, translated to the first line of their tooltip description, so that a
            // translated label still resolves in TooltipPlugin.
            d["Smart Unit Dupe"] = "复制该兵种";
            d["Smart Summon Rider"] = "骑手召唤";
            d["Smart Healing Item"] = "以特定方式治疗该兵种";
            d["Smart SFX Manager"] = "修改效果音效";
            return d;
        }
    }
}
