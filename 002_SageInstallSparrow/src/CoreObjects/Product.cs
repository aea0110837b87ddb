using System.Collections;

namespace Sage.Install.Sparrow.CoreObjects
{
    /// <summary>
    /// A product the patch updates, with its files, services and actions.
    /// </summary>
    public class Product
    {
        public Product()
        {
            Files = new ArrayList();
            Services = new ArrayList();
            RegistryActions = new ArrayList();
            ExternalActions = new ArrayList();
        }

        public string Name { get; set; }
        public string KeyFile { get; set; }
        public string ProductManifestVersion { get; set; }

        // Set by this run: whether the product is installed, and its version.
        public bool Found { get; set; }
        public string Version { get; set; }

        public ArrayList Files { get; set; }
        public ArrayList Services { get; set; }
        public ArrayList RegistryActions { get; set; }
        public ArrayList ExternalActions { get; set; }
    }
}
