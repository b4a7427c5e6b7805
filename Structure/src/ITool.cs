namespace Structure
{
    using System.ComponentModel;

    /// <summary>Tool object added to left sidebar for access to special managers and tools</summary>
    public interface ITool
    {
        void SetManufName(string name);

        void SetManufLogo(byte[] content);

        /// <summary>
        /// e is a CancelEventArgs, so an implementation can set e.Cancel to report that loading was
        /// refused.
        /// </summary>
        void LoadContent(string sideBarIdentifier, CancelEventArgs e);

        void ActivateSideBarItems();

        void LoadLuminaireManagementWithRegionTab();
    }
}
