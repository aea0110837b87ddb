using System;
using System.IO;

namespace Sage.Install.Sparrow.Libraries
{
    /// <summary>
    /// Writes files embedded in this executable to disk.
    /// </summary>
    public static class EmbeddedResourceDeployer
    {
        /// <summary>
        /// Writes the named resource to the target, creating its folder. An existing target is left
        /// alone unless overwrite is set. Throws when no resource has that name.
        /// </summary>
        public static void DeployFile(string resourceName, string targetPath, bool overwrite)
        {
            using (Stream resource = typeof(EmbeddedResourceDeployer).Assembly.GetManifestResourceStream(resourceName))
            {
                if (resource == null)
                {
                    throw new ApplicationException("Embedded resource not found: " + resourceName);
                }

                if (!overwrite && File.Exists(targetPath))
                {
                    return;
                }

                string folder = Path.GetDirectoryName(targetPath);
                if (!String.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                using (FileStream target = new FileStream(targetPath, FileMode.Create, FileAccess.Write))
                {
                    resource.CopyTo(target);
                }
            }
        }
    }
}
