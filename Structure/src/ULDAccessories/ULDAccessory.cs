/*
 * Flattens a structure Accessory into a serializable record holding its language-keyed name,
 * number and description texts, ordered additional texts, flux correction factor and type.
 * Pictures and the spectrum go to storage callbacks that the caller supplies, and only the ids
 * they return are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Structure.ULDAccessories
{
    [Serializable]
    public class ULDAccessory
    {
        public int Id { get; set; }
        public Dictionary<int, string> Name { get; set; }
        public Dictionary<int, string> Number { get; set; }
        public Dictionary<int, string> Description { get; set; }
        public List<string> AdditionalTexts { get; set; }
        public double FluxCorrectionFactor { get; set; }

        public int SpectrumId { get; set; }
        public int Type { get; set; }

        public List<int> PictureIds { get; set; }

        public ULDAccessory()
        { }


        public ULDAccessory(Accessory structureAccessory, Func<IEnumerable<File>, List<int>> fileStorageCallback, Func<IEnumerable<Spectrum>, List<int>> spectraStorageCallback)
        {
            Id = structureAccessory.ID;
            // Only Standard entries with non-blank content are kept, and two such entries with the
            // same LangID make ToDictionary throw; Number and Description follow the same rule.
            Name = structureAccessory.LangDepInfos.Where(x => x.InformationTypeID == (int)ObjectInformationType.Name && x.LandenoDefined == (int)LandenoDefinedType.Standard).Where(x => !string.IsNullOrWhiteSpace(x.Content)).ToDictionary(x => x.LangID, y => y.Content);
            Number = structureAccessory.LangDepInfos.Where(x => x.InformationTypeID == (int)ObjectInformationType.Number && x.LandenoDefined == (int)LandenoDefinedType.Standard).Where(x => !string.IsNullOrWhiteSpace(x.Content)).ToDictionary(x => x.LangID, y => y.Content);
            Description = structureAccessory.LangDepInfos.Where(x => x.InformationTypeID == (int)ObjectInformationType.Description && x.LandenoDefined == (int)LandenoDefinedType.Standard).Where(x => !string.IsNullOrWhiteSpace(x.Content)).ToDictionary(x => x.LangID, y => y.Content);
            Type = (int)structureAccessory.AccessoryType;
            // Both pictures go in one call, Picture first, and the returned ids are stored as they
            // come.
            PictureIds = fileStorageCallback.Invoke(new File[] { structureAccessory.Picture, structureAccessory.Picture2 });
            // Information type ids 12–21 and 26–36 inclusive count as additional texts, so 22–25
            // are left out.
            var additionalTexts = structureAccessory.LangDepInfos.Where(x => (x.LandenoDefined == (int)LandenoDefinedType.Standard) && (x.InformationTypeID >= 12 && x.InformationTypeID <= 21 || x.InformationTypeID >= 26 && x.InformationTypeID <= 36)).ToList();
            // When nothing matches, AdditionalTexts stays null rather than empty.
            if (additionalTexts.Any())
            {
                // Order follows each id's position in AdditionalTextIds, and blank contents are
                // dropped only after sorting.
                additionalTexts = additionalTexts.OrderBy(x => Shared.StructureTypeMapping.AdditionalTextIds.IndexOf(x.InformationTypeID)).ToList();
                AdditionalTexts = additionalTexts.Select(x => x.Content).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            }
            FluxCorrectionFactor = structureAccessory.FluxCorrectionFactor;

            // First() throws if the callback returns no ids for the spectrum.
            SpectrumId = spectraStorageCallback.Invoke(new Spectrum[] { structureAccessory.SpectrumRef }).First();
        }
    }
}
