/*
 * Reads and edits the product manifest XML at StdLib.GetProductManifestPath(). Each public method
 * loads the file anew and picks the suite under ProductManifest/Suites/Suite whose Version and
 * Name attributes equal the arguments exactly; the scan never breaks, so with duplicates the last
 * match wins. Within that suite the queries test whether a Product is listed and whether its
 * version contains a substring. The updates rewrite Version attributes of Product or
 * SIMManagedProduct children and save the whole document back to the same path. Every public
 * method reports failures as ApplicationException with the cause as inner exception.
 */
using System;
using System.Xml;

namespace Sage.Install.Sparrow.Libraries
{
    /// <summary>
    /// Summary description for ProductManifestWriter.
    /// </summary>
    internal class ProductManifestWriter
    {
        /// <summary>
        /// Splits the comma list and compares each entry case-insensitively without trimming:
        /// "ab,CD" with "cd" gives true, but "ab, CD" holds " cd" and gives false.
        /// </summary>
        private static bool IsAssociatedApplication(string sApplicationAbbreviation, string sAssociatedApplications)
        {
            bool bFoundAssociated;

            try
            {
                bFoundAssociated = false;

                string[] lstAssociatedApplications = sAssociatedApplications.Split(',');

                foreach (string sAssociatedApplication in lstAssociatedApplications)
                {
                    if (sAssociatedApplication.ToLower() == sApplicationAbbreviation.ToLower())
                    {
                        bFoundAssociated = true;
                        break;
                    }
                }

                return bFoundAssociated;
            }
            catch (Exception e)
            {
                // A null list or abbreviation throws here and is rewrapped with this method's
                // name.
                throw new ApplicationException("Error in IsAssociatedApplication()", e);
            }
        }

        /// <summary>
        /// Determines if a suite entry exists in the Manifest.xml for the provided application. The specified
        /// version must be installed
        /// </summary>
        public static bool DoesApplicationVersionMeetRequirements(string sSuiteName, string sSuiteVersion,
                                                                  string sApplicationAbbreviation, string sSubstring)
        {
            bool bRetval = false;

            // A product that is not installed counts as meeting the requirement, so true returns
            // without checking any version; otherwise the manifest is loaded a second time below.
            if (!IsApplicationInstalled(sSuiteName, sSuiteVersion, sApplicationAbbreviation))
            {
                return true;
            }

            try
            {
                var oDocument = new XmlDocument();
                oDocument.XmlResolver = null;
                oDocument.Load(StdLib.GetProductManifestPath());
                XmlNodeList nlSuites = oDocument.SelectNodes("ProductManifest/Suites/Suite");

                if (null != nlSuites)
                {
                    XmlNode oCurrentNode = null;
                    XmlNode oSuite = null;

                    for (int i = 0; i < nlSuites.Count; i++)
                    {
                        oCurrentNode = nlSuites[i];

                        // Suite Version and Name use ordinal, case-sensitive Equals; a missing
                        // attribute just skips the node.
                        if (oCurrentNode.Attributes["Version"] != null && oCurrentNode.Attributes["Version"].Value != null &&
                            oCurrentNode.Attributes["Version"].Value.Equals(sSuiteVersion))
                        {
                            if (oCurrentNode.Attributes["Name"] != null && oCurrentNode.Attributes["Name"].Value != null &&
                                oCurrentNode.Attributes["Name"].Value.Equals(sSuiteName))
                            {
                                oSuite = oCurrentNode;
                            }
                        }
                    }

                    if (null != oSuite)
                    {
                        XmlNodeList nlProducts = oSuite.SelectNodes("Products/Product");

                        for (int i = 0; i < nlProducts.Count; i++)
                        {
                            XmlNode oProduct = nlProducts[i];

                            // Product names compare with ==, ordinal and case-sensitive, unlike
                            // the case-insensitive IsAssociatedApplication.
                            if (oProduct.Attributes["ProductName"] != null && oProduct.Attributes["ProductName"].Value != null &&
                                oProduct.Attributes["ProductName"].Value == sApplicationAbbreviation)
                            {
                                // A matching product without a Version attribute throws here,
                                // surfacing as ApplicationException.
                                string sVersion = oProduct.Attributes["Version"].Value;

                                // Substring test, not a version comparison: "2.10" contains "2.1"
                                // and passes, and an empty sSubstring matches any version. Only
                                // the first product with the name is examined.
                                if (0 > sVersion.IndexOf(sSubstring))
                                {
                                    break;
                                }

                                bRetval = true;
                                break;
                            }
                        }
                    }
                }
                return bRetval;
            }
            catch (Exception e)
            {
                throw new ApplicationException("Error in DoesApplicationVersionMeetRequirements()", e);
            }
        }

        /// <summary>
        /// Determines if a suite entry exists in the Manifest.xml for the provided application.
        /// </summary>
        public static bool IsApplicationInstalled(string sSuiteName, string sSuiteVersion, string sApplicationAbbreviation)
        {
            // False when no suite or product matches; a missing or unparsable file throws instead.
            bool bRetval = false;

            try
            {
                var oDocument = new XmlDocument();
                oDocument.XmlResolver = null;
                oDocument.Load(StdLib.GetProductManifestPath());
                XmlNodeList nlSuites = oDocument.SelectNodes("ProductManifest/Suites/Suite");

                if (null != nlSuites)
                {
                    XmlNode oCurrentNode = null;
                    XmlNode oSuite = null;

                    for (int i = 0; i < nlSuites.Count; i++)
                    {
                        oCurrentNode = nlSuites[i];

                        if (oCurrentNode.Attributes["Version"] != null && oCurrentNode.Attributes["Version"].Value != null &&
                            oCurrentNode.Attributes["Version"].Value.Equals(sSuiteVersion))
                        {
                            if (oCurrentNode.Attributes["Name"] != null && oCurrentNode.Attributes["Name"].Value != null &&
                                oCurrentNode.Attributes["Name"].Value.Equals(sSuiteName))
                            {
                                oSuite = oCurrentNode;
                            }
                        }
                    }

                    if (null != oSuite)
                    {
                        XmlNodeList nlProducts = oSuite.SelectNodes("Products/Product");

                        for (int i = 0; i < nlProducts.Count; i++)
                        {
                            XmlNode oProduct = nlProducts[i];

                            // Presence of a product with this exact ProductName is enough; its
                            // version is not read.
                            if (oProduct.Attributes["ProductName"] != null && oProduct.Attributes["ProductName"].Value != null &&
                                oProduct.Attributes["ProductName"].Value == sApplicationAbbreviation)
                            {
                                bRetval = true;
                                break;
                            }
                        }
                    }
                }
                return bRetval;
            }
            catch (Exception e)
            {
                throw new ApplicationException("Error in IsApplicationInstalled()", e);
            }
        }

        /// <summary>
        /// Updates the SIM Data version in the manifest so a new patch can be detected.
        /// </summary>
        public static void UpdateSIMVersion(string sSuiteName, string sSuiteVersion, string sSIMManagedProductName,
                                            string sSIMManagedProductVersion)
        {
            try
            {
                // Any empty argument makes the call a no-op; null arguments pass this check.
                if (sSuiteName == "" || sSuiteVersion == "" || sSIMManagedProductName == "" || sSIMManagedProductVersion == "")
                {
                    return;
                }

                var oDocument = new XmlDocument();
                oDocument.XmlResolver = null;
                oDocument.Load(StdLib.GetProductManifestPath());
                XmlNodeList nlSuites = oDocument.SelectNodes("ProductManifest/Suites/Suite");

                if (null != nlSuites)
                {
                    XmlNode oCurrentNode = null;
                    XmlNode oSuite = null;

                    for (int i = 0; i < nlSuites.Count; i++)
                    {
                        oCurrentNode = nlSuites[i];

                        if (oCurrentNode.Attributes["Version"] != null && oCurrentNode.Attributes["Version"].Value != null &&
                            oCurrentNode.Attributes["Version"].Value.Equals(sSuiteVersion))
                        {
                            if (oCurrentNode.Attributes["Name"] != null && oCurrentNode.Attributes["Name"].Value != null &&
                                oCurrentNode.Attributes["Name"].Value.Equals(sSuiteName))
                            {
                                oSuite = oCurrentNode;
                            }
                        }
                    }

                    if (null != oSuite)
                    {
                        // SIM versions live under SIMManagedProducts, not the Products list the
                        // other methods read.
                        XmlNodeList nlProducts = oSuite.SelectNodes("SIMManagedProducts/SIMManagedProduct");

                        if (null != nlProducts)
                        {
                            for (int i = 0; i < nlProducts.Count; i++)
                            {
                                oCurrentNode = nlProducts[i];

                                if (oCurrentNode.Attributes["Name"] != null && oCurrentNode.Attributes["Name"].Value != null &&
                                    oCurrentNode.Attributes["Name"].Value.Equals(sSIMManagedProductName))
                                {
                                    // Every node with this name gets the given version verbatim,
                                    // without GetVersionString.
                                    oCurrentNode.Attributes["Version"].Value = sSIMManagedProductVersion;
                                }
                            }

                            // Saved once the suite is found, even when no SIM product matched.
                            oDocument.Save(StdLib.GetProductManifestPath());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new ApplicationException(Resources.Errors.ERROR_WRITING_MANIFESTTXT, e);
            }
        }

        /// <summary>
        /// Updates every product of the suite whose ProductName appears in the comma-separated
        /// sAssociatedApplications.
        /// </summary>
        public static void UpdateManifest(string sSuiteName, string sSuiteVersion, string sProductVersion,
                                          string sAssociatedApplications)
        {
            try
            {
                // sAssociatedApplications is not checked here; an empty string splits into one
                // empty entry that matches no non-empty name.
                if (sSuiteName == "" || sSuiteVersion == "" || sProductVersion == "")
                {
                    return;
                }

                var oDocument = new XmlDocument();
                oDocument.XmlResolver = null;
                oDocument.Load(StdLib.GetProductManifestPath());
                XmlNodeList nlSuites = oDocument.SelectNodes("ProductManifest/Suites/Suite");

                if (null != nlSuites)
                {
                    XmlNode oCurrentNode = null;
                    XmlNode oSuite = null;

                    for (int i = 0; i < nlSuites.Count; i++)
                    {
                        oCurrentNode = nlSuites[i];

                        if (oCurrentNode.Attributes["Version"] != null && oCurrentNode.Attributes["Version"].Value != null &&
                            oCurrentNode.Attributes["Version"].Value.Equals(sSuiteVersion))
                        {
                            if (oCurrentNode.Attributes["Name"] != null && oCurrentNode.Attributes["Name"].Value != null &&
                                oCurrentNode.Attributes["Name"].Value.Equals(sSuiteName))
                            {
                                oSuite = oCurrentNode;
                            }
                        }
                    }

                    if (null != oSuite)
                    {
                        XmlNodeList nlProducts = oSuite.SelectNodes("Products/Product");

                        for (int i = 0; i < nlProducts.Count; i++)
                        {
                            oCurrentNode = nlProducts[i];

                            if ((null != oCurrentNode.Attributes["ProductName"]) &&
                                (null != oCurrentNode.Attributes["ProductName"].Value) &&
                                (IsAssociatedApplication(oCurrentNode.Attributes["ProductName"].Value, sAssociatedApplications)))
                            {
                                // GetVersionString picks the new value from the colon spec and the
                                // product's current Version.
                                oCurrentNode.Attributes["Version"].Value = GetVersionString(sProductVersion,
                                                                                            oCurrentNode.Attributes["Version"].Value);
                            }
                        }

                        // Saved whenever the suite exists, even if no product matched; a missing
                        // suite means no save.
                        oDocument.Save(StdLib.GetProductManifestPath());
                    }
                }
            }
            catch (Exception e)
            {
                throw new ApplicationException(Resources.Errors.ERROR_WRITING_MANIFESTTXT, e);
            }
        }


        /// <summary>
        /// Updates only the first product whose ProductName equals sProductName exactly: Version
        /// through GetVersionString, CurrentVersion verbatim, then saves and returns.
        /// </summary>
        public static void UpdateManifest(string sSuiteName, string sSuiteVersion, string sProductName, string sVersion,
                                          string sCurrentVersion)
        {
            // Any empty argument returns before the manifest is touched.
            if (sSuiteName == "" || sSuiteVersion == "" || sProductName == "" || sVersion == "" || sCurrentVersion == "")
            {
                return;
            }

            try
            {
                var oDocument = new XmlDocument();
                oDocument.XmlResolver = null;
                oDocument.Load(StdLib.GetProductManifestPath());
                XmlNodeList nlSuites = oDocument.SelectNodes("ProductManifest/Suites/Suite");

                if (null != nlSuites)
                {
                    XmlNode oCurrentNode = null;
                    XmlNode oSuite = null;

                    for (int i = 0; i < nlSuites.Count; i++)
                    {
                        oCurrentNode = nlSuites[i];

                        if (oCurrentNode.Attributes["Version"] != null && oCurrentNode.Attributes["Version"].Value != null &&
                            oCurrentNode.Attributes["Version"].Value.Equals(sSuiteVersion))
                        {
                            if (oCurrentNode.Attributes["Name"] != null && oCurrentNode.Attributes["Name"].Value != null &&
                                oCurrentNode.Attributes["Name"].Value.Equals(sSuiteName))
                            {
                                oSuite = oCurrentNode;
                            }
                        }
                    }

                    if (null != oSuite)
                    {
                        XmlNodeList nlProducts = oSuite.SelectNodes("Products/Product");

                        if (nlProducts != null)
                        {
                            oCurrentNode = null;

                            for (int i = 0; i < nlProducts.Count; i++)
                            {
                                oCurrentNode = nlProducts[i];

                                if ((null != oCurrentNode.Attributes["ProductName"]) &&
                                    (null != oCurrentNode.Attributes["ProductName"].Value) &&
                                    (oCurrentNode.Attributes["ProductName"].Value.Equals(sProductName)))
                                {
                                    oCurrentNode.Attributes["Version"].Value = GetVersionString(sVersion,
                                                                                                oCurrentNode.Attributes["Version"
                                                                                                    ].Value);
                                    // A missing CurrentVersion attribute throws here after Version
                                    // was changed in memory only, so nothing is saved.
                                    oCurrentNode.Attributes["CurrentVersion"].Value = sCurrentVersion;

                                    // Saved only on a match; with no matching product the file is
                                    // left as it was.
                                    oDocument.Save(StdLib.GetProductManifestPath());

                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new ApplicationException(
                    Resources.Errors.ERROR_WRITING_MANIFESTTXT, e);
            }
        }

        /// <summary>
        /// Chooses a version from a colon-separated spec: every part but the last is a marker to
        /// look for in sFound, and the last part is the version text appended to the first marker
        /// found. Without any colon the spec is returned as is, and with no marker found sFound is
        /// kept.
        /// </summary>
        private static string GetVersionString(string sInitial, string sFound)
        {
            string sRetVal = "";

            try
            {
                // Example: sInitial "A:B:7" and sFound "B6" split into A, B, 7; "A" is absent from
                // "B6", "B" is present, so the result is "B7".
                string[] splitVersion = sInitial.Split(':');

                if (1 < splitVersion.Length)
                {
                    bool bFoundMatch = false;

                    for (int i = 0; i < splitVersion.Length - 1; i++)
                    {
                        // IndexOf tests containment anywhere, not only as a prefix; an empty
                        // marker, as from "::7", matches any sFound.
                        if (-1 != sFound.IndexOf(splitVersion[i]))
                        {
                            sRetVal = splitVersion[i] + splitVersion[splitVersion.Length - 1];
                            bFoundMatch = true;
                            break;
                        }
                    }

                    if (!bFoundMatch)
                    {
                        sRetVal = sFound;
                    }
                }
                else
                {
                    sRetVal = sInitial;
                }
            }
            catch (Exception)
            {
                // A null sFound with a colon spec throws in IndexOf and lands here, returning the
                // raw spec.
                sRetVal = sInitial;
            }

            return sRetVal;
        }
    }
}
