using System;

namespace Landeno.Catalogues.UpdateDetection
{
    /// <summary>
    /// Checks in the background whether an update is available.
    /// </summary>
    public interface IUpdateDetector
    {
        /// <summary>
        /// Starts a check and returns; <paramref name="reportUpdateAvailable"/> gets, on the
        /// checking thread, true when an update is available, false when not, null when the check
        /// failed.
        /// </summary>
        void CheckForUpdates(Action<bool?> reportUpdateAvailable);

        /// <summary>Stops a running check; it reports nothing.</summary>
        void AbortUpdateCheck();
    }
}
