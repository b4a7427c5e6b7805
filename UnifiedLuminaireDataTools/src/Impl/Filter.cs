/*
 * The concrete filter model: each filter owns its per-language texts, pictures and spectrum, and
 * the controller keeps the filter list beside the relations that map a light-emitting object's id
 * to filter ids. Every collection is created once and exposed get-only, so callers fill it in
 * place instead of replacing it.
 */
using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Filter
{
    public class Filter : IFilter
    {
        public int Id { get; set; }
        /// <summary>
        /// FilterTextContainer is the type the text container creates for each new language id.
        /// </summary>
        public ITextContainer<IFilterTextContainer> Texts { get; } = new TextContainer<IFilterTextContainer, FilterTextContainer>();
        public IList<IUldPicture> Pictures { get; } = new List<IUldPicture>();
        public ISpectrumData SpectrumData { get; } = new SpectrumData();
        public string SpectrumName { get; set; } = string.Empty;
        public double SpectrumColorTemperature { get; set; }
    }

    public class FilterTextContainer : IFilterTextContainer
    {
        /// <summary>
        /// Texts default to empty strings, never null.
        /// </summary>
        public string Description { get; set; } = string.Empty;
        public string ArticleNo { get; set; } = string.Empty;
        public string ArticleName { get; set; } = string.Empty;
    }

    public class UldFilterController : IUldFilterController
    {
        public IList<IFilter> Filters { get; } = new List<IFilter>();
        public IList<IFilterRelation> Relations { get; } = new List<IFilterRelation>();
    }

    public class FilterRelation : IFilterRelation
    {
        public int Id { get; set; }
        public int LeoId { get; set; }
        /// <summary>
        /// These ids are meant to match Filter.Id values; nothing here checks that they do.
        /// </summary>
        public IList<int> FilterIds { get; } = new List<int>();
    }
}
