/*
 * Attribute that tags a method or property with one UlmCoreMember value, which its constructor
 * stores and Member returns.
 */
using System;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// Marks a member as the model's form of a core luminaire value. Metadata only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class CustomCoreMemberAttribute : Attribute
    {
        public CustomCoreMemberAttribute(UlmCoreMember member)
        {
            Member = member;
        }

        public UlmCoreMember Member { get; }
    }

    /// <summary>
    /// No member has an explicit value, so each is numbered from 0 in declaration order; inserting
    /// or reordering members changes the numbers of the later ones.
    /// </summary>
    public enum UlmCoreMember
    {
        EULumDat_OrderNo,
        EULumDat_Assortment,
        EULumDat_Family,
        EULumDat_Description,
        EULumDat_ArticleNo,
        EULumDat_ArticleName,
        EULumDat_ExtraRef,
        EULumDat_AdvertisementText,
        ProductFooter_DefaultDistance,
        ProductFooter_DefaultMountingHeight,
        ProductFooter_Picture,
        ProductFooter_PictureFromSize,
        ProductFooter_PictureSize,
        ProductFooter_PictureURL,
        ProductFooter_UserPicture,
        ProductFooter_UserPictureSize,
        ProductFooter_UserPictureURL,
        ProductFooter_UseAdvancedJointMode,
        ProductFooter_GlobalId
    }
}
