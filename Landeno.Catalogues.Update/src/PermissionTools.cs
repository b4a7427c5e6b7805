using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Landeno.Catalogues.Update
{
    /// <summary>
    /// Rights on the folders the updater writes to.
    /// </summary>
    public static class PermissionTools
    {
        /// <summary>
        /// Lets the local users modify the folder and what it holds, unless they already may. Does
        /// nothing when the folder is missing or its rights can't be read or set (no Windows rights
        /// on this system, or no right to change them).
        /// </summary>
        public static void SetFolderPermissionIfRequired(string folder)
        {
            try
            {
                if (!Directory.Exists(folder))
                    return;
                SecurityIdentifier users = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                DirectorySecurity security = Directory.GetAccessControl(folder);
                if (security.GetAccessRules(true, true, typeof(SecurityIdentifier)).Cast<FileSystemAccessRule>().Any(rule =>
                    rule.IdentityReference == users && rule.AccessControlType == AccessControlType.Allow &&
                    (rule.FileSystemRights & FileSystemRights.Modify) == FileSystemRights.Modify))
                    return;
                security.AddAccessRule(new FileSystemAccessRule(users, FileSystemRights.Modify,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
                Directory.SetAccessControl(folder, security);
            }
            catch (SystemException)
            {
                // The folder keeps the rights it has.
            }
        }
    }
}
