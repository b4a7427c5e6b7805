/*
 * Decides whether a product may be offered or saved by sending requests over the communication
 * framework and checking that the replies mark its manufacturer as valid and list a named feature
 * flag. Products whose creator flag is None, Photometry, Parser or Import pass without any query.
 * For all other products, the manufacturer name is first normalised by the plugin helper, and
 * every reply must echo that exact name. Saving also succeeds when the profile enables export.
 * Only the framework is disposed, and only when this instance created it.
 */
using System;
using System.Linq;
using DcfCommunication;
using DcfCommunication.Abstracts;
using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract;

namespace LuminaireDataTools.Impl
{
    public sealed class ProductValidator : LuminaireDataTools.Abstracts.IProductValidator
    {
        private readonly IDcfFramework _framework;
        private readonly IPluginHelper _pluginHelper;
        private readonly IRalnerenProfile _ralnerenProfile;
        private readonly bool _shouldDispose;
        private static LuminaireDataTools.Abstracts.IProductValidator _defaultInstance;
        public static LuminaireDataTools.Abstracts.IProductValidator DefaultInstance =>
            _defaultInstance ?? (_defaultInstance = new ProductValidator(DcfFramework.DefaultInstance, PluginHelper.DefaultInstance, RalnerenProfile.DefaultInstance));

        /// <summary>
        /// The flag set here makes this instance responsible for disposing the framework it
        /// created.
        /// </summary>
        public ProductValidator() : this(new DcfFramework(), new PluginHelper(), new RalnerenProfile())
        {
            _shouldDispose = true;
        }

        public ProductValidator(IDcfFramework framework, IPluginHelper pluginHelper, IRalnerenProfile ralnerenProfile)
        {
            _framework = framework;
            _pluginHelper = pluginHelper;
            _ralnerenProfile = ralnerenProfile;
            _shouldDispose = false;
        }

        public bool IsProductValidToSaveFile(IUldProduct uldProduct)
        {
            if (uldProduct.CreatorFlag == UldCreatorFlag.None
                || uldProduct.CreatorFlag == UldCreatorFlag.Photometry
                || uldProduct.CreatorFlag == UldCreatorFlag.Parser
                || uldProduct.CreatorFlag == UldCreatorFlag.Import)
            { return true; }

            var correctManufacturer = _pluginHelper.GetCorrectManufacturerName(uldProduct.Manufacturer);
            // Because && binds tighter than ||, this reads as (valid and flagged SaveLuminaire) or
            // export enabled. The profile is consulted only when the manufacturer check fails, and
            // a true profile setting allows saving for any manufacturer.
            return IsManufacturerValid(correctManufacturer)
                && DoesManufactureHaveFlag(correctManufacturer, "SaveLuminaire")
                || _ralnerenProfile.IsUldExportEnabled();
        }

        public bool IsProductValid(IUldProduct uldProduct)
        {
            if (uldProduct.CreatorFlag == UldCreatorFlag.None
                || uldProduct.CreatorFlag == UldCreatorFlag.Photometry
                || uldProduct.CreatorFlag == UldCreatorFlag.Parser
                || uldProduct.CreatorFlag == UldCreatorFlag.Import)
            { return true; }

            var correctManufacturer = _pluginHelper.GetCorrectManufacturerName(uldProduct.Manufacturer);

            return IsManufacturerValid(correctManufacturer)
                && DoesManufactureHaveFlag(correctManufacturer, "OfferULD");
        }

        private bool IsManufacturerValid(string manufacturer)
        {
            // A reply counts only when its ManufName part holds exactly the normalised name and
            // its Valid part reads as true. A null reply or any missing part gives false.
            var message = _framework.CreateMessageForManufValidRequest(manufacturer);
            var result = _framework.SendMessageWithReply(message,
                reply => reply != null
                && reply.TryGetPart("ManufName", out var part)
                && part != null
                && IsMessagePartForManufacturer(manufacturer, part)
                && part.TryGetBoolPart("Valid", out var isValid) && isValid);

            return result;
        }

        private bool DoesManufactureHaveFlag(string manufacturer, string requiredFlag)
        {
            // A reply may carry several ManufName parts. Any part that names this manufacturer and
            // lists a Flag equal to requiredFlag makes the result true; the comparison is ordinal,
            // so "saveluminaire" would not match "SaveLuminaire".
            var message = _framework.CreateMessageForManufFeatureRequest(manufacturer);
            var result = _framework.SendMessageWithReply(message,
                reply => reply != null
                && reply.GetParts("ManufName")
                        .Where(p => IsMessagePartForManufacturer(manufacturer, p)).Any(manufPart =>
                            manufPart.GetStrings("Flag").Any(flag =>
                                string.Equals(flag, requiredFlag, StringComparison.Ordinal))));
            return result;
        }

        private bool IsMessagePartForManufacturer(string manufacturer, IWrappedMessagePart messagePart)
        {
            // The comparison is ordinal, so the reply must echo the name in the upper-case form
            // produced by GetCorrectManufacturerName. A part whose TryGetString fails never
            // matches.
            return messagePart.TryGetString(out var content)
                && string.Equals(content, manufacturer, StringComparison.Ordinal);
        }

        private void DisposeFramework()
        {
            if (_shouldDispose)
            {
                _framework.Dispose();
            }
        }

        public void Dispose()
        {
            DisposeFramework();
            GC.SuppressFinalize(this);
        }

        ~ProductValidator()
        {
            DisposeFramework();
        }
    }
}
