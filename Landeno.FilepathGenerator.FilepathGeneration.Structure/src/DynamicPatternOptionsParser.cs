/*
 * Resolves a dynamic pattern option to the text of one filename fragment. Article options read the
 * article, and lamp and power options read the chosen data source. The three Parse overloads share
 * the article cases and differ in how lamp and equipment values are found. Lamp data reads its
 * equipment and optional lamp, a module aggregates over its channels, and a channel reads its own
 * lamp and equipment. Power and flux values use the invariant culture plus a unit suffix, and
 * unhandled options give an empty string.
 */
using System;
using System.Globalization;
using System.Linq;
using Landeno.FilepathGenerator.FilepathGeneration.Structure.Abstractions;
using Landeno.FilepathGenerator.GenerationPattern.Enums;
using Structure;

namespace Landeno.FilepathGenerator.FilepathGeneration.Structure
{
    internal class DynamicPatternOptionsParser : IDynamicPatternOptionsParser
    {
        /// <summary>
        /// Lamp-data overload. Equipment power comes from lampData.Equip, and each lamp option
        /// returns an empty string when no lamp is attached.
        /// </summary>
        public string Parse(DynamicPatternOptions patternOption, Article structureArticle, LampData lampData, int languageId = 0)
        {
            switch (patternOption)
            {
                case DynamicPatternOptions.Manufacturer:
                    return structureArticle.Manufacturer;
                case DynamicPatternOptions.ArticleId:
                    return structureArticle.ID.ToString();
                case DynamicPatternOptions.ArticleNumber:
                    return structureArticle.GetNumber(languageId);
                case DynamicPatternOptions.ArticleName:
                    return structureArticle.GetName(languageId);
                case DynamicPatternOptions.ArticleInternalIdentifier:
                    return structureArticle.InternalIdentifier;
                case DynamicPatternOptions.ArticleEAN:
                    return structureArticle.Ean;
                case DynamicPatternOptions.EquipmentPower:
                    // The invariant culture makes a load such as 35.5 print as "35.5W" whatever
                    // the system's decimal separator is.
                    return lampData.Equip.TotalLoad.ToString(CultureInfo.InvariantCulture) + "W";
                case DynamicPatternOptions.LampName:
                    // A missing lamp gives an empty fragment. FilenameBuilder still places
                    // separators around it, so the name shows two adjacent separators there.
                    if (lampData.Lamp == null)
                        return string.Empty;
                    return lampData.Lamp.GetName(languageId);
                case DynamicPatternOptions.LampNumber:
                    if (lampData.Lamp == null)
                        return string.Empty;
                    return lampData.Lamp.GetNumber(languageId);
                case DynamicPatternOptions.LampFluxPower:
                    if (lampData.Lamp == null)
                        return string.Empty;
                    return lampData.Lamp.LampData.Flux.ToString(CultureInfo.InvariantCulture) + "lm";
                case DynamicPatternOptions.LampColorTemperature:
                    if (lampData.Lamp == null)
                        return string.Empty;
                    // The value is concatenated directly, so 3000 becomes "3000K".
                    return lampData.Lamp.LampData.ColorTemperature + "K";
                case DynamicPatternOptions.LampPower:
                    if (lampData.Lamp == null)
                        return string.Empty;
                    return lampData.Lamp.LampData.Power.ToString(CultureInfo.InvariantCulture) + "W";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Module overload. Lamp name uses the module's own name, while lamp number, color
        /// temperature and lamp power have no module-level value and return empty.
        /// </summary>
        public string Parse(DynamicPatternOptions patternOption, Article structureArticle, Module module, int languageId = 0)
        {
            switch (patternOption)
            {
                case DynamicPatternOptions.Manufacturer:
                    return structureArticle.Manufacturer;
                case DynamicPatternOptions.ArticleId:
                    return structureArticle.ID.ToString(CultureInfo.InvariantCulture);
                case DynamicPatternOptions.ArticleNumber:
                    return structureArticle.GetNumber(languageId);
                case DynamicPatternOptions.ArticleName:
                    return structureArticle.GetName(languageId);
                case DynamicPatternOptions.ArticleInternalIdentifier:
                    return structureArticle.InternalIdentifier;
                case DynamicPatternOptions.ArticleEAN:
                    return structureArticle.Ean;
                case DynamicPatternOptions.EquipmentPower:
                    // GetEquipmentPower prefers the module's stored total load and otherwise uses
                    // a cross-checked sum over the channels.
                    return GetEquipmentPower(module);
                case DynamicPatternOptions.LampName:
                    return module.GetName(languageId);
                case DynamicPatternOptions.LampNumber:
                    return string.Empty;
                case DynamicPatternOptions.LampFluxPower:
                    // Each channel's lamp flux is counted once per lamp in its equipment. Channels
                    // with 2 lamps of 1000 lm and 1 lamp of 500 lm give "2500lm", and a module
                    // without channels gives "0lm".
                    var totalFlux = module.Channels.Sum(moduleChannel => moduleChannel.Lamp.LampData.Flux * moduleChannel.Equipment.NoLamps);
                    return totalFlux.ToString(CultureInfo.InvariantCulture) + "lm";
                case DynamicPatternOptions.LampColorTemperature:
                    return string.Empty;
                case DynamicPatternOptions.LampPower:
                    return string.Empty;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Channel overload. It reads lamp and equipment data straight from the channel, and the
        /// lamp name is the channel's display name.
        /// </summary>
        public string Parse(DynamicPatternOptions patternOption, Article structureArticle, Channel channel, int languageId = 0)
        {
            switch (patternOption)
            {
                case DynamicPatternOptions.Manufacturer:
                    return structureArticle.Manufacturer;
                case DynamicPatternOptions.ArticleId:
                    return structureArticle.ID.ToString(CultureInfo.InvariantCulture);
                case DynamicPatternOptions.ArticleNumber:
                    return structureArticle.GetNumber(languageId);
                case DynamicPatternOptions.ArticleName:
                    return structureArticle.GetName(languageId);
                case DynamicPatternOptions.ArticleInternalIdentifier:
                    return structureArticle.InternalIdentifier;
                case DynamicPatternOptions.ArticleEAN:
                    return structureArticle.Ean;
                case DynamicPatternOptions.EquipmentPower:
                    return channel.Equipment.TotalLoad.ToString(CultureInfo.InvariantCulture) + "W";
                case DynamicPatternOptions.LampName:
                    return channel.GetDisplayName(languageId);
                case DynamicPatternOptions.LampNumber:
                    return string.Empty;
                case DynamicPatternOptions.LampFluxPower:
                    return channel.Lamp.LampData.Flux.ToString(CultureInfo.InvariantCulture) + "lm";
                case DynamicPatternOptions.LampColorTemperature:
                    return channel.Lamp.LampData.ColorTemperature + "K";
                case DynamicPatternOptions.LampPower:
                    return channel.Lamp.LampData.Power.ToString(CultureInfo.InvariantCulture) + "W";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the module's equipment power text. A positive stored TotalLoad is used as is.
        /// Otherwise the channels' equipment loads are summed and compared with the sum of lamp
        /// count times lamp power. The summed load is kept only when the two agree within 0.1;
        /// otherwise 0 is reported.
        /// </summary>
        internal string GetEquipmentPower(Module module)
        {
            double power = 0d;
            if (module.TotalLoad > 0d)
            {
                power = module.TotalLoad;
            }
            else
            {
                // Example: loads 20 and 30 with lamps 2×10 W and 1×30 W give 50 against 50, so
                // "50W". If the first load were 25, the sums would differ by 5 and the result is
                // "0W". No channels gives "0W".
                double totalChannelPower = 0d;
                foreach (Channel moduleChannel in module.Channels)
                {
                    power += moduleChannel.Equipment.TotalLoad;
                    totalChannelPower += moduleChannel.Equipment.NoLamps * moduleChannel.Lamp.LampData.Power;
                }

                // If there's been an input error in any one of the channels or modules, revert
                power = Math.Abs(power - totalChannelPower) < 0.1 ? power : 0d;
            }

            // A failed cross-check still produces the fragment "0W" rather than an empty string.
            return power.ToString(CultureInfo.InvariantCulture) + "W";
        }
    }
}
