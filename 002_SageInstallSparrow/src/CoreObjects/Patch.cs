/*
 * Turns a patch manifest XML into a graph of Patch, BannedProcess, InputDialog, RegistryAction and
 * Product objects (each Product with its PatchFile, Service and ExternalAction lists), and writes
 * that graph back in the same element layout. LoadXML builds the graph through ReadProduct,
 * ReadRegistryActions and ReadBool, and WriteXML mirrors it through WriteProduct,
 * WriteRegistryActions, AddElement and SetAttribute. Registry actions sit both under the root and
 * under each product, so one reader and one writer serve both levels. The banned-process handling
 * is stored once on the BannedProcesses element and copied onto every entry on read. Writing adds
 * run-state attributes that reading ignores.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace Sage.Install.Sparrow.CoreObjects
{
    /// <summary>
    /// The patch manifest: what the patch is, which products it updates and how.
    /// Read from and written to PatchManifest.xml, one element per class and one attribute per member;
    /// the state a run sets is only written.
    /// </summary>
    public class Patch
    {
        /// <summary>
        /// The four lists start empty, so LoadXML can Add into them and IsProcessRunning and
        /// WriteXML can loop over a new Patch without null checks.
        /// </summary>
        public Patch()
        {
            Products = new ArrayList();
            BannedProcesses = new ArrayList();
            RegistryActions = new ArrayList();
            InputDialogs = new ArrayList();
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public string PatchVersion { get; set; }
        public string PatchSuiteBuild { get; set; }
        public string SuiteName { get; set; }
        public string SuiteVersion { get; set; }
        public string AppliesTo { get; set; }
        public string AppliesToConfigurations { get; set; }
        public string AssociatedApplications { get; set; }
        public string SIMManagedProductName { get; set; }
        public string SIMManagedProductVersion { get; set; }
        public string PMProductVersionsMustContain { get; set; }
        public string SilentMode { get; set; }
        public string PatchLocalLocation { get; set; }

        // Not expanded; callers expand them.
        public string PatchBackupFolder
        {
            // Plain concatenation: a PatchLocalLocation of "%TEMP%\P1" gives "%TEMP%\P1\Backups",
            // and an empty one gives "\Backups".
            get { return PatchLocalLocation + "\\Backups"; }
        }

        public string PatchUpdatesFolder
        {
            get { return PatchLocalLocation + "\\Updates"; }
        }

        /// <summary>
        /// The lists are untyped, and the foreach loops cast each element to the expected class. An
        /// element of another type therefore fails with InvalidCastException only when it is
        /// iterated, not when it is added.
        /// </summary>
        public ArrayList Products { get; set; }
        public ArrayList BannedProcesses { get; set; }
        public ArrayList RegistryActions { get; set; }
        public ArrayList InputDialogs { get; set; }

        /// <summary>
        /// True when any banned process is running.
        /// </summary>
        public bool IsProcessRunning()
        {
            // Returns at the first running process, so later entries are not checked; an empty
            // list gives false.
            foreach (BannedProcess bp in BannedProcesses)
            {
                if (bp.IsRunning())
                {
                    return true;
                }
            }
            return false;
        }

        #region Reading

        /// <summary>
        /// Missing attributes read as "" or false, missing lists as empty lists.
        /// </summary>
        public static Patch LoadXML(string path)
        {
            var doc = new XmlDocument();
            // With no resolver, Load does not fetch external resources such as a DTD or external
            // entities that the manifest refers to.
            doc.XmlResolver = null;
            using (FileStream stream = File.OpenRead(path))
            {
                // A missing file or malformed XML throws here, so no partially filled Patch is
                // returned.
                doc.Load(stream);
            }

            // The root element's name is not checked. GetAttribute returns "" for a missing
            // attribute, which is how unset root fields end up as "".
            XmlElement root = doc.DocumentElement;
            var patch = new Patch();
            patch.Name = root.GetAttribute("Name");
            patch.Description = root.GetAttribute("Description");
            patch.PatchVersion = root.GetAttribute("PatchVersion");
            patch.PatchSuiteBuild = root.GetAttribute("PatchSuiteBuild");
            patch.SuiteName = root.GetAttribute("SuiteName");
            patch.SuiteVersion = root.GetAttribute("SuiteVersion");
            patch.AppliesTo = root.GetAttribute("AppliesTo");
            patch.AppliesToConfigurations = root.GetAttribute("AppliesToConfigurations");
            patch.AssociatedApplications = root.GetAttribute("AssociatedApplications");
            patch.SIMManagedProductName = root.GetAttribute("SIMManagedProductName");
            patch.SIMManagedProductVersion = root.GetAttribute("SIMManagedProductVersion");
            patch.PMProductVersionsMustContain = root.GetAttribute("PMProductVersionsMustContain");
            patch.SilentMode = root.GetAttribute("SilentMode");
            patch.PatchLocalLocation = root.GetAttribute("PatchLocalLocation");

            // One handling for every banned process; RETRY when not given.
            BANNED_PROC_HANDLING handling = BANNED_PROC_HANDLING.RETRY;
            // The indexer returns the first direct child element of that name, or null when there
            // is none.
            XmlElement banned = root["BannedProcesses"];
            if (banned != null && banned.GetAttribute("Handling") != "")
            {
                // Case-insensitive, so "retry" and "RETRY" both parse. An unknown name throws and
                // aborts the whole load.
                handling = (BANNED_PROC_HANDLING)Enum.Parse(typeof(BANNED_PROC_HANDLING), banned.GetAttribute("Handling"), true);
            }

            // The XPath is relative to the root, so only BannedProcess elements directly under the
            // root's BannedProcesses child are read, in document order.
            foreach (XmlElement e in root.SelectNodes("BannedProcesses/BannedProcess"))
            {
                var bp = new BannedProcess();
                bp.Name = e.GetAttribute("Name");
                bp.FailureMessage = e.GetAttribute("FailureMessage");
                bp.AdviceMessage = e.GetAttribute("AdviceMessage");
                // Each entry gets the same value, which is what lets WriteXML read it back from
                // the first entry alone.
                bp.Handling = handling;
                patch.BannedProcesses.Add(bp);
            }

            foreach (XmlElement e in root.SelectNodes("InputDialogs/InputDialog"))
            {
                var dialog = new InputDialog();
                dialog.Name = e.GetAttribute("Name");
                dialog.Caption = e.GetAttribute("Caption");
                dialog.Text = e.GetAttribute("Text");
                // Show is true only for the text "true" in any case; see ReadBool.
                dialog.Show = ReadBool(e, "Show");
                patch.InputDialogs.Add(dialog);
            }

            // Registry actions directly under the root. ReadProduct calls the same reader with a
            // Product element for that product's own actions.
            ReadRegistryActions(root, patch.RegistryActions);

            foreach (XmlElement e in root.SelectNodes("Products/Product"))
            {
                patch.Products.Add(ReadProduct(e));
            }

            return patch;
        }

        /// <summary>
        /// Builds one Product from its element. The run-state fields Found and Version are not
        /// read, so after a load they are false and null.
        /// </summary>
        private static Product ReadProduct(XmlElement e)
        {
            var product = new Product();
            product.Name = e.GetAttribute("Name");
            product.KeyFile = e.GetAttribute("KeyFile");
            product.ProductManifestVersion = e.GetAttribute("ProductManifestVersion");

            foreach (XmlElement f in e.SelectNodes("Files/PatchFile"))
            {
                var pf = new PatchFile();
                // With no SourceType attribute the field keeps the enum's zero value. A name that
                // is not in the enum throws and stops the load.
                if (f.GetAttribute("SourceType") != "")
                {
                    pf.SourceType = (PF_SOURCE_TYPE)Enum.Parse(typeof(PF_SOURCE_TYPE), f.GetAttribute("SourceType"), true);
                }
                pf.SourceFolder = f.GetAttribute("SourceFolder");
                pf.SourceFile = f.GetAttribute("SourceFile");
                pf.TargetFolder = f.GetAttribute("TargetFolder");
                pf.TargetFile = f.GetAttribute("TargetFile");
                pf.BackupFolder = f.GetAttribute("BackupFolder");
                pf.MinVersion = f.GetAttribute("MinVersion");
                pf.MaxVersion = f.GetAttribute("MaxVersion");
                pf.AppliesToConfigurations = f.GetAttribute("AppliesToConfigurations");
                pf.MustExist = ReadBool(f, "MustExist");
                pf.Backup = ReadBool(f, "Backup");
                pf.DeployOnlyIfFound = ReadBool(f, "DeployOnlyIfFound");
                pf.IgnoreDateTimeCheck = ReadBool(f, "IgnoreDateTimeCheck");
                pf.IsCountrySpecific = ReadBool(f, "IsCountrySpecific");
                pf.ComRegister = ReadBool(f, "ComRegister");
                pf.GACInstall = ReadBool(f, "GACInstall");
                pf.RegisterAssembly = ReadBool(f, "RegisterAssembly");
                product.Files.Add(pf);
            }

            foreach (XmlElement s in e.SelectNodes("Services/Service"))
            {
                var service = new Service();
                service.Name = s.GetAttribute("Name");
                service.Stop = ReadBool(s, "Stop");
                service.Restart = ReadBool(s, "Restart");
                service.UnInstall = ReadBool(s, "UnInstall");
                service.ReInstall = ReadBool(s, "ReInstall");
                service.BinaryPath = s.GetAttribute("BinaryPath");
                product.Services.Add(service);
            }

            // Relative to the Product element, so only that product's RegistryActions child is
            // read, never the root-level list.
            ReadRegistryActions(e, product.RegistryActions);

            foreach (XmlElement a in e.SelectNodes("ExternalActions/ExternalAction"))
            {
                var action = new ExternalAction();
                action.Name = a.GetAttribute("Name");
                action.ActionType = a.GetAttribute("ActionType");
                action.File = a.GetAttribute("File");
                action.Flags = a.GetAttribute("Flags");
                action.Wait = ReadBool(a, "Wait");
                action.AppliesToConfigurations = a.GetAttribute("AppliesToConfigurations");
                product.ExternalActions.Add(action);
            }

            return product;
        }

        /// <summary>
        /// Shared by the root and by each product, and appends to the list it is given. A parent
        /// with no RegistryActions child leaves the list unchanged.
        /// </summary>
        private static void ReadRegistryActions(XmlElement parent, ArrayList list)
        {
            foreach (XmlElement e in parent.SelectNodes("RegistryActions/RegistryAction"))
            {
                var ra = new RegistryAction();
                ra.Name = e.GetAttribute("Name");
                ra.Action = e.GetAttribute("Action");
                ra.BaseKey = e.GetAttribute("BaseKey");
                ra.SubKey = e.GetAttribute("SubKey");
                ra.ValueName = e.GetAttribute("ValueName");
                ra.ValueData = e.GetAttribute("ValueData");
                list.Add(ra);
            }
        }

        /// <summary>
        /// Only "true" in any case counts. For example, "TRUE" gives true, while "1", "yes", "" or
        /// a missing attribute give false.
        /// </summary>
        private static bool ReadBool(XmlElement e, string name)
        {
            return string.Equals(e.GetAttribute(name), "true", StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Writing

        /// <summary>
        /// Writes the manifest with this run's state (found products, versions, deployed files),
        /// in the format LoadXML reads.
        /// </summary>
        public void WriteXML(string path)
        {
            // GetDirectoryName gives "" for a bare file name and null for a root path; in both
            // cases nothing is created and the path is used as it stands.
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }

            var doc = new XmlDocument();
            doc.XmlResolver = null;
            // The declaration and the stylesheet instruction are appended before the root element,
            // so they come out in front of it in the saved file.
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            doc.AppendChild(doc.CreateProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\"PatchManifest.xsl\""));

            XmlElement root = doc.CreateElement("Patch");
            doc.AppendChild(root);
            SetAttribute(root, "Name", Name);
            SetAttribute(root, "Description", Description);
            SetAttribute(root, "PatchVersion", PatchVersion);
            SetAttribute(root, "PatchSuiteBuild", PatchSuiteBuild);
            SetAttribute(root, "SuiteName", SuiteName);
            SetAttribute(root, "SuiteVersion", SuiteVersion);
            SetAttribute(root, "AppliesTo", AppliesTo);
            SetAttribute(root, "AppliesToConfigurations", AppliesToConfigurations);
            SetAttribute(root, "AssociatedApplications", AssociatedApplications);
            SetAttribute(root, "SIMManagedProductName", SIMManagedProductName);
            SetAttribute(root, "SIMManagedProductVersion", SIMManagedProductVersion);
            SetAttribute(root, "PMProductVersionsMustContain", PMProductVersionsMustContain);
            SetAttribute(root, "SilentMode", SilentMode);
            SetAttribute(root, "PatchLocalLocation", PatchLocalLocation);

            // The handling is the same for all, so the first one's is written.
            XmlElement banned = AddElement(root, "BannedProcesses");
            // RETRY when there are no entries, matching LoadXML's default, so an empty list
            // reloads with the same handling.
            BANNED_PROC_HANDLING handling = BANNED_PROC_HANDLING.RETRY;
            if (BannedProcesses.Count > 0)
            {
                handling = ((BannedProcess)BannedProcesses[0]).GetHandlingType();
            }
            // Written even when the list is empty, so the BannedProcesses element is always
            // present.
            SetAttribute(banned, "Handling", handling.ToString());
            foreach (BannedProcess bp in BannedProcesses)
            {
                XmlElement e = AddElement(banned, "BannedProcess");
                SetAttribute(e, "Name", bp.Name);
                SetAttribute(e, "FailureMessage", bp.FailureMessage);
                SetAttribute(e, "AdviceMessage", bp.AdviceMessage);
            }

            // Container elements are written even for empty lists, and LoadXML reads an empty
            // container as an empty list.
            XmlElement dialogs = AddElement(root, "InputDialogs");
            foreach (InputDialog dialog in InputDialogs)
            {
                XmlElement e = AddElement(dialogs, "InputDialog");
                SetAttribute(e, "Name", dialog.Name);
                SetAttribute(e, "Caption", dialog.Caption);
                SetAttribute(e, "Text", dialog.Text);
                SetAttribute(e, "Show", dialog.Show);
            }

            WriteRegistryActions(root, RegistryActions);

            XmlElement products = AddElement(root, "Products");
            foreach (Product product in Products)
            {
                WriteProduct(products, product);
            }

            // The file is opened only after the whole document is built, so an exception while
            // building leaves any existing file untouched. FileMode.Create then truncates it.
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                doc.Save(stream);
            }
        }

        private static void WriteProduct(XmlElement parent, Product product)
        {
            XmlElement e = AddElement(parent, "Product");
            SetAttribute(e, "Name", product.Name);
            SetAttribute(e, "KeyFile", product.KeyFile);
            SetAttribute(e, "ProductManifestVersion", product.ProductManifestVersion);
            // Run state. ReadProduct does not read Found and Version back, so they are reset on
            // the next load.
            SetAttribute(e, "Found", product.Found);
            SetAttribute(e, "Version", product.Version);

            XmlElement files = AddElement(e, "Files");
            foreach (PatchFile pf in product.Files)
            {
                XmlElement f = AddElement(files, "PatchFile");
                // Written as the member name, which the case-insensitive Enum.Parse in ReadProduct
                // reads back.
                SetAttribute(f, "SourceType", pf.SourceType.ToString());
                SetAttribute(f, "SourceFolder", pf.SourceFolder);
                SetAttribute(f, "SourceFile", pf.SourceFile);
                SetAttribute(f, "TargetFolder", pf.TargetFolder);
                SetAttribute(f, "TargetFile", pf.TargetFile);
                SetAttribute(f, "BackupFolder", pf.BackupFolder);
                SetAttribute(f, "MinVersion", pf.MinVersion);
                SetAttribute(f, "MaxVersion", pf.MaxVersion);
                SetAttribute(f, "AppliesToConfigurations", pf.AppliesToConfigurations);
                SetAttribute(f, "MustExist", pf.MustExist);
                SetAttribute(f, "Backup", pf.Backup);
                SetAttribute(f, "DeployOnlyIfFound", pf.DeployOnlyIfFound);
                SetAttribute(f, "IgnoreDateTimeCheck", pf.IgnoreDateTimeCheck);
                SetAttribute(f, "IsCountrySpecific", pf.IsCountrySpecific);
                SetAttribute(f, "ComRegister", pf.ComRegister);
                SetAttribute(f, "GACInstall", pf.GACInstall);
                SetAttribute(f, "RegisterAssembly", pf.RegisterAssembly);
                // SourceVersion, TargetVersion and Deployed are only written; a reload leaves them
                // null and false.
                SetAttribute(f, "SourceVersion", pf.SourceVersion);
                SetAttribute(f, "TargetVersion", pf.TargetVersion);
                SetAttribute(f, "Deployed", pf.Deployed);
            }

            XmlElement services = AddElement(e, "Services");
            foreach (Service service in product.Services)
            {
                XmlElement s = AddElement(services, "Service");
                SetAttribute(s, "Name", service.Name);
                SetAttribute(s, "Stop", service.Stop);
                SetAttribute(s, "Restart", service.Restart);
                SetAttribute(s, "UnInstall", service.UnInstall);
                SetAttribute(s, "ReInstall", service.ReInstall);
                SetAttribute(s, "BinaryPath", service.BinaryPath);
            }

            WriteRegistryActions(e, product.RegistryActions);

            XmlElement actions = AddElement(e, "ExternalActions");
            foreach (ExternalAction action in product.ExternalActions)
            {
                XmlElement a = AddElement(actions, "ExternalAction");
                SetAttribute(a, "Name", action.Name);
                SetAttribute(a, "ActionType", action.ActionType);
                SetAttribute(a, "File", action.File);
                SetAttribute(a, "Flags", action.Flags);
                SetAttribute(a, "Wait", action.Wait);
                SetAttribute(a, "AppliesToConfigurations", action.AppliesToConfigurations);
            }
        }

        private static void WriteRegistryActions(XmlElement parent, ArrayList list)
        {
            XmlElement actions = AddElement(parent, "RegistryActions");
            foreach (RegistryAction ra in list)
            {
                XmlElement e = AddElement(actions, "RegistryAction");
                SetAttribute(e, "Name", ra.Name);
                SetAttribute(e, "Action", ra.Action);
                SetAttribute(e, "BaseKey", ra.BaseKey);
                SetAttribute(e, "SubKey", ra.SubKey);
                SetAttribute(e, "ValueName", ra.ValueName);
                SetAttribute(e, "ValueData", ra.ValueData);
            }
        }

        /// <summary>
        /// The element is created by the parent's document and appended last, so the order of calls
        /// is the order of elements in the file.
        /// </summary>
        private static XmlElement AddElement(XmlElement parent, string name)
        {
            XmlElement e = parent.OwnerDocument.CreateElement(name);
            parent.AppendChild(e);
            return e;
        }

        private static void SetAttribute(XmlElement e, string name, string value)
        {
            // A null value is written as "", so after a round trip through LoadXML a null string
            // field comes back as "".
            e.SetAttribute(name, value ?? "");
        }

        private static void SetAttribute(XmlElement e, string name, bool value)
        {
            // Lower-case text, which ReadBool accepts, so flags survive a round trip.
            e.SetAttribute(name, value ? "true" : "false");
        }

        #endregion
    }
}
