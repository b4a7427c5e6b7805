using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Picture;

namespace UnifiedLuminaireDataTools.Abstract.Filter
{
    /// <summary>
    /// A colour filter that can be put in front of light-emitting objects.
    /// </summary>
    public interface IFilter
    {
        int Id { get; set; }
        ITextContainer<IFilterTextContainer> Texts { get; }
        IList<IUldPicture> Pictures { get; }
        ISpectrumData SpectrumData { get; }
        string SpectrumName { get; set; }
        double SpectrumColorTemperature { get; set; }
    }

    public interface IFilterTextContainer
    {
        string Description { get; set; }
        string ArticleNo { get; set; }
        string ArticleName { get; set; }
    }

    /// <summary>
    /// The filters of a product and which of them fit which light-emitting object.
    /// </summary>
    public interface IUldFilterController
    {
        IList<IFilter> Filters { get; }
        IList<IFilterRelation> Relations { get; }
    }

    /// <summary>
    /// The filters (by Id) that fit the light-emitting object LeoId.
    /// </summary>
    public interface IFilterRelation
    {
        int Id { get; set; }
        int LeoId { get; set; }
        IList<int> FilterIds { get; }
    }
}
