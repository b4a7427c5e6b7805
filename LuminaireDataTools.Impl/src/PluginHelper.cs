/*
 * Answers two questions through a communication framework: whether the host application has any
 * client registered, and which canonical name a manufacturer string maps to. The framework is
 * either shared, when passed to the public constructor and never disposed here, or owned, when
 * created by the internal constructor and released through Dispose or the finalizer. One flag
 * records which case applies.
 */
using System;

namespace LuminaireDataTools.Impl
{
    public sealed class PluginHelper : LuminaireDataTools.Abstracts.IPluginHelper
    {
        private readonly DcfCommunication.Abstracts.IDcfFramework _framework;
        /// <summary>
        /// True only when this instance created the framework itself; Dispose and the finalizer
        /// release the framework only when it is set.
        /// </summary>
        private readonly bool _shouldDispose;
        private static LuminaireDataTools.Abstracts.IPluginHelper _defaultInstance;
        public static LuminaireDataTools.Abstracts.IPluginHelper DefaultInstance =>
            _defaultInstance ?? (_defaultInstance = new PluginHelper(DcfCommunication.DcfFramework.DefaultInstance));

        /// <summary>
        /// The chained public constructor runs first and sets the flag to false; this body then
        /// sets it to true, because the framework created here belongs to this instance.
        /// </summary>
        internal PluginHelper() : this(new DcfCommunication.DcfFramework())
        {
            _shouldDispose = true;
        }

        public PluginHelper(DcfCommunication.Abstracts.IDcfFramework framework)
        {
            _framework = framework;
            _shouldDispose = false;
        }

        public bool IsRalnerenRunning()
        {
            var clientIds = _framework.GetRalnerenClientIds();
            // A null id array and an empty one both count as not running.
            return clientIds != null && clientIds.Length > 0;
        }

        public string GetCorrectManufacturerName(string name)
        {
            // Matching uses the invariant upper-case form, and null becomes an empty string. Names
            // with no case below are returned upper-cased, so "abc" gives "ABC" and null gives "".
            name = name?.ToUpperInvariant() ?? string.Empty;
            switch (name)
            {
                /* Line for multi baught or smaller company baught, mapping needs to be done manually 
                 * in order to use correct producten name(<maker>-<artNum>) identification on project component
                 * The structure is <baught manufacturer>: <manufacturer used by Ralneren> as example below
                 */
                case "SIEMENS":
                    name = "SITECO"; break;
                case "ZUMTOBELSTAFF":
                case "STAFF":
                case "ZUMTOBEL STAFF":
                case "ZUMTOBEL LIGHTING":
                    name = "ZUMTOBEL"; break;
                case "THORN LIGHTING":
                case "JAKOBSSON":
                case "THORN LIGHTING LIMITED":
                    name = "THORN"; break;
                case "LUXXTRA":
                    name = "HOFFMEISTER"; break;
                case "OSRAM GMBH":
                case "OSRAM LEUCHTEN GMBH":
                    name = "OSRAM"; break;
                case "PHILIPSAEG":
                case "PHILIPS AEG":
                case "AEG":
                case "PHILIPS LEUCHTEN":
                    name = "PHILIPSLEUCHTEN"; break;
                case "LENNEPER LEUCHTEN":
                    name = "LENNEPER"; break;
                case "LIGHTRONICS B.V.":
                    name = "LIGHTRONICS"; break;
                case "PILUX & DANPEX": case "PILUXDANPEX": case "PILUX& DANPEX S.A.":
                    name = "P&D"; break;
                case "FIBERSTAR":
                    name = "FIBERSTARS"; break;
                case "SPITTLER LICHTTECHNIK":
                    name = "SPITTLER"; break;
                case "SIMON LIGHTING":
                    name = "SIMONLIGHTING"; break;
                case "ELEKTROSKANDIA": case "ELEKTROSKANDIA SE":
                    name = "ELEKTROSKANDIA_SE"; break;
            }

            return name;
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
            // Once Dispose has released the framework, the finalizer is suppressed so the same
            // release does not run a second time.
            GC.SuppressFinalize(this);
        }

        ~PluginHelper()
        {
            DisposeFramework();
        }
    }
}
