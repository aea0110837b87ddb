namespace Sage.Install.Sparrow.Resources {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Errors {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Errors() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Sage.Install.Sparrow.Resources.Errors", typeof(Errors).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string COULD_NOT_RETRIEVE {
            get {
                return ResourceManager.GetString("COULD_NOT_RETRIEVE", resourceCulture);
            }
        }

        internal static string COULD_NOT_RETRIEVE_TITLE {
            get {
                return ResourceManager.GetString("COULD_NOT_RETRIEVE_TITLE", resourceCulture);
            }
        }

        internal static string COULD_NOT_WRITE {
            get {
                return ResourceManager.GetString("COULD_NOT_WRITE", resourceCulture);
            }
        }

        internal static string COULD_NOT_WRITE_TITLE {
            get {
                return ResourceManager.GetString("COULD_NOT_WRITE_TITLE", resourceCulture);
            }
        }

        internal static string DEPLOYMENT_FAILED {
            get {
                return ResourceManager.GetString("DEPLOYMENT_FAILED", resourceCulture);
            }
        }

        internal static string DEPLOYMENT_FAILED_TITLE {
            get {
                return ResourceManager.GetString("DEPLOYMENT_FAILED_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_APPLYING_REGISTRY_ACTION_1 {
            get {
                return ResourceManager.GetString("ERROR_APPLYING_REGISTRY_ACTION_1", resourceCulture);
            }
        }

        internal static string ERROR_APPLYING_REGISTRY_ACTION_2 {
            get {
                return ResourceManager.GetString("ERROR_APPLYING_REGISTRY_ACTION_2", resourceCulture);
            }
        }

        internal static string ERROR_BACKINGUP_FILES {
            get {
                return ResourceManager.GetString("ERROR_BACKINGUP_FILES", resourceCulture);
            }
        }

        internal static string ERROR_BACKINGUP_FILES_TITLE {
            get {
                return ResourceManager.GetString("ERROR_BACKINGUP_FILES_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_CHECKING_LOCKED_FILES {
            get {
                return ResourceManager.GetString("ERROR_CHECKING_LOCKED_FILES", resourceCulture);
            }
        }

        internal static string ERROR_CHECKING_REQUIREMENTS {
            get {
                return ResourceManager.GetString("ERROR_CHECKING_REQUIREMENTS", resourceCulture);
            }
        }

        internal static string ERROR_CHECKING_REQUIREMENTS_TITLE {
            get {
                return ResourceManager.GetString("ERROR_CHECKING_REQUIREMENTS_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_DELETING_FILE {
            get {
                return ResourceManager.GetString("ERROR_DELETING_FILE", resourceCulture);
            }
        }

        internal static string ERROR_DELETING_FILE_TITLE {
            get {
                return ResourceManager.GetString("ERROR_DELETING_FILE_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_DEPLOYING_FILES {
            get {
                return ResourceManager.GetString("ERROR_DEPLOYING_FILES", resourceCulture);
            }
        }

        internal static string ERROR_DEPLOYING_FILES_TITLE {
            get {
                return ResourceManager.GetString("ERROR_DEPLOYING_FILES_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_DETERMINING_COUNTRY_CODE {
            get {
                return ResourceManager.GetString("ERROR_DETERMINING_COUNTRY_CODE", resourceCulture);
            }
        }

        internal static string ERROR_DETERMINING_COUNTRY_CODE_TITLE {
            get {
                return ResourceManager.GetString("ERROR_DETERMINING_COUNTRY_CODE_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_DETERMINING_UPDATE_FILE_VERSIONS {
            get {
                return ResourceManager.GetString("ERROR_DETERMINING_UPDATE_FILE_VERSIONS", resourceCulture);
            }
        }

        internal static string ERROR_DICT_CANNOT_UPGRADE {
            get {
                return ResourceManager.GetString("ERROR_DICT_CANNOT_UPGRADE", resourceCulture);
            }
        }

        internal static string ERROR_DICT_CANNOT_UPGRADE_TITLE {
            get {
                return ResourceManager.GetString("ERROR_DICT_CANNOT_UPGRADE_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_FINDING_SERVICE {
            get {
                return ResourceManager.GetString("ERROR_FINDING_SERVICE", resourceCulture);
            }
        }

        internal static string ERROR_FINDING_SERVICE_TITLE {
            get {
                return ResourceManager.GetString("ERROR_FINDING_SERVICE_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_GENERIC_AND_BAIL {
            get {
                return ResourceManager.GetString("ERROR_GENERIC_AND_BAIL", resourceCulture);
            }
        }

        internal static string ERROR_INITIALIZING {
            get {
                return ResourceManager.GetString("ERROR_INITIALIZING", resourceCulture);
            }
        }

        internal static string ERROR_INITIALIZING_TITLE {
            get {
                return ResourceManager.GetString("ERROR_INITIALIZING_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_INSTALLING_GAC_FILES {
            get {
                return ResourceManager.GetString("ERROR_INSTALLING_GAC_FILES", resourceCulture);
            }
        }

        internal static string ERROR_INSTALLING_SERVICE_1 {
            get {
                return ResourceManager.GetString("ERROR_INSTALLING_SERVICE_1", resourceCulture);
            }
        }

        internal static string ERROR_INSTALLING_SERVICE_1_TITLE {
            get {
                return ResourceManager.GetString("ERROR_INSTALLING_SERVICE_1_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_INSTALLING_SERVICE_2 {
            get {
                return ResourceManager.GetString("ERROR_INSTALLING_SERVICE_2", resourceCulture);
            }
        }

        internal static string ERROR_LAUNCHING_EXTERNAL_ACTION {
            get {
                return ResourceManager.GetString("ERROR_LAUNCHING_EXTERNAL_ACTION", resourceCulture);
            }
        }

        internal static string ERROR_LOCKED_FILE_FOUND {
            get {
                return ResourceManager.GetString("ERROR_LOCKED_FILE_FOUND", resourceCulture);
            }
        }

        internal static string ERROR_LOGFILE_WRITING {
            get {
                return ResourceManager.GetString("ERROR_LOGFILE_WRITING", resourceCulture);
            }
        }

        internal static string ERROR_MACHINE_TOO_NEW {
            get {
                return ResourceManager.GetString("ERROR_MACHINE_TOO_NEW", resourceCulture);
            }
        }

        internal static string ERROR_MACHINE_TOO_OLD {
            get {
                return ResourceManager.GetString("ERROR_MACHINE_TOO_OLD", resourceCulture);
            }
        }

        internal static string ERROR_MISSING_FILES {
            get {
                return ResourceManager.GetString("ERROR_MISSING_FILES", resourceCulture);
            }
        }

        internal static string ERROR_NO_PRODUCTS_INSTALLED {
            get {
                return ResourceManager.GetString("ERROR_NO_PRODUCTS_INSTALLED", resourceCulture);
            }
        }

        internal static string ERROR_POPULATING_UPDATES_FOLDER {
            get {
                return ResourceManager.GetString("ERROR_POPULATING_UPDATES_FOLDER", resourceCulture);
            }
        }

        internal static string ERROR_READING_COMMAND_LINE_PARAMETERS {
            get {
                return ResourceManager.GetString("ERROR_READING_COMMAND_LINE_PARAMETERS", resourceCulture);
            }
        }

        internal static string ERROR_REGISTERING_ASSEMBLY_FILES {
            get {
                return ResourceManager.GetString("ERROR_REGISTERING_ASSEMBLY_FILES", resourceCulture);
            }
        }

        internal static string ERROR_REGISTERING_COM_FILES {
            get {
                return ResourceManager.GetString("ERROR_REGISTERING_COM_FILES", resourceCulture);
            }
        }

        internal static string ERROR_ROLLING_BACK {
            get {
                return ResourceManager.GetString("ERROR_ROLLING_BACK", resourceCulture);
            }
        }

        internal static string ERROR_ROLLING_BACK_TITLE {
            get {
                return ResourceManager.GetString("ERROR_ROLLING_BACK_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_SOURCE_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERROR_SOURCE_FILE_NOT_FOUND", resourceCulture);
            }
        }

        internal static string ERROR_SOURCE_FILE_NOT_FOUND_TITLE {
            get {
                return ResourceManager.GetString("ERROR_SOURCE_FILE_NOT_FOUND_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_STARTING_SERVICE_1 {
            get {
                return ResourceManager.GetString("ERROR_STARTING_SERVICE_1", resourceCulture);
            }
        }

        internal static string ERROR_STARTING_SERVICE_1_TITLE {
            get {
                return ResourceManager.GetString("ERROR_STARTING_SERVICE_1_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_STARTING_SERVICE_2 {
            get {
                return ResourceManager.GetString("ERROR_STARTING_SERVICE_2", resourceCulture);
            }
        }

        internal static string ERROR_STARTING_SERVICE_2_TITLE {
            get {
                return ResourceManager.GetString("ERROR_STARTING_SERVICE_2_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_STOPPING_SERVICE_1 {
            get {
                return ResourceManager.GetString("ERROR_STOPPING_SERVICE_1", resourceCulture);
            }
        }

        internal static string ERROR_STOPPING_SERVICE_1_TITLE {
            get {
                return ResourceManager.GetString("ERROR_STOPPING_SERVICE_1_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_STOPPING_SERVICE_2 {
            get {
                return ResourceManager.GetString("ERROR_STOPPING_SERVICE_2", resourceCulture);
            }
        }

        internal static string ERROR_STOPPING_SERVICE_2_TITLE {
            get {
                return ResourceManager.GetString("ERROR_STOPPING_SERVICE_2_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_UNINSTALL_SERVICE_1 {
            get {
                return ResourceManager.GetString("ERROR_UNINSTALL_SERVICE_1", resourceCulture);
            }
        }

        internal static string ERROR_UNINSTALL_SERVICE_1_TITLE {
            get {
                return ResourceManager.GetString("ERROR_UNINSTALL_SERVICE_1_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_UNINSTALL_SERVICE_2 {
            get {
                return ResourceManager.GetString("ERROR_UNINSTALL_SERVICE_2", resourceCulture);
            }
        }

        internal static string ERROR_UNINSTALL_SERVICE_2_TITLE {
            get {
                return ResourceManager.GetString("ERROR_UNINSTALL_SERVICE_2_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_UPDATE_APPLIED {
            get {
                return ResourceManager.GetString("ERROR_UPDATE_APPLIED", resourceCulture);
            }
        }

        internal static string ERROR_UPDATE_APPLIED_TITLE {
            get {
                return ResourceManager.GetString("ERROR_UPDATE_APPLIED_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_UPDATE_PARTIALLY_APPLIED {
            get {
                return ResourceManager.GetString("ERROR_UPDATE_PARTIALLY_APPLIED", resourceCulture);
            }
        }

        internal static string ERROR_UPDATING_DICT_FILES {
            get {
                return ResourceManager.GetString("ERROR_UPDATING_DICT_FILES", resourceCulture);
            }
        }

        internal static string ERROR_UPDATING_DICT_FILES_TITLE {
            get {
                return ResourceManager.GetString("ERROR_UPDATING_DICT_FILES_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_UPDATING_PRODUCTMANIFEST {
            get {
                return ResourceManager.GetString("ERROR_UPDATING_PRODUCTMANIFEST", resourceCulture);
            }
        }

        internal static string ERROR_UPDATING_PRODUCTMANIFEST_TITLE {
            get {
                return ResourceManager.GetString("ERROR_UPDATING_PRODUCTMANIFEST_TITLE", resourceCulture);
            }
        }

        internal static string ERROR_WRITING_MANIFESTTXT {
            get {
                return ResourceManager.GetString("ERROR_WRITING_MANIFESTTXT", resourceCulture);
            }
        }

        internal static string ERROR_WRITING_MANIFESTTXT_TITLE {
            get {
                return ResourceManager.GetString("ERROR_WRITING_MANIFESTTXT_TITLE", resourceCulture);
            }
        }

        internal static string FAILURE_PATCHMANIFEST_READING {
            get {
                return ResourceManager.GetString("FAILURE_PATCHMANIFEST_READING", resourceCulture);
            }
        }

        internal static string FAILURE_PATCHMANIFEST_READING_TITLE {
            get {
                return ResourceManager.GetString("FAILURE_PATCHMANIFEST_READING_TITLE", resourceCulture);
            }
        }

        internal static string FAILURE_PATCHMANIFEST_WRITING {
            get {
                return ResourceManager.GetString("FAILURE_PATCHMANIFEST_WRITING", resourceCulture);
            }
        }

        internal static string FAILURE_PATCHMANIFEST_WRITING_TITLE {
            get {
                return ResourceManager.GetString("FAILURE_PATCHMANIFEST_WRITING_TITLE", resourceCulture);
            }
        }

        internal static string FAILURE_SCREENFILE_INITIALIZATION {
            get {
                return ResourceManager.GetString("FAILURE_SCREENFILE_INITIALIZATION", resourceCulture);
            }
        }

        internal static string FAILURE_SCREENFILE_READING {
            get {
                return ResourceManager.GetString("FAILURE_SCREENFILE_READING", resourceCulture);
            }
        }

        internal static string FAILURE_SCREENFILE_READINGACTIVATION {
            get {
                return ResourceManager.GetString("FAILURE_SCREENFILE_READINGACTIVATION", resourceCulture);
            }
        }

        internal static string FAILURE_SCREENFILE_READINGCOUNTRY {
            get {
                return ResourceManager.GetString("FAILURE_SCREENFILE_READINGCOUNTRY", resourceCulture);
            }
        }

        internal static string FAILURE_SCREENFILE_REGISTRATIONNAME {
            get {
                return ResourceManager.GetString("FAILURE_SCREENFILE_REGISTRATIONNAME", resourceCulture);
            }
        }

        internal static string FAILURE_SCREENFILE_REGISTRATIONNAME_TITLE {
            get {
                return ResourceManager.GetString("FAILURE_SCREENFILE_REGISTRATIONNAME_TITLE", resourceCulture);
            }
        }

        internal static string FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_1 {
            get {
                return ResourceManager.GetString("FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_1", resourceCulture);
            }
        }

        internal static string FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_1_TITLE {
            get {
                return ResourceManager.GetString("FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_1_TITLE", resourceCulture);
            }
        }

        internal static string FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_2 {
            get {
                return ResourceManager.GetString("FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_2", resourceCulture);
            }
        }

        internal static string FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_2_TITLE {
            get {
                return ResourceManager.GetString("FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_2_TITLE", resourceCulture);
            }
        }

        internal static string FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_3 {
            get {
                return ResourceManager.GetString("FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_3", resourceCulture);
            }
        }

        internal static string FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_3_TITLE {
            get {
                return ResourceManager.GetString("FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_3_TITLE", resourceCulture);
            }
        }

        internal static string FILE_ACCESS_PROBLEM {
            get {
                return ResourceManager.GetString("FILE_ACCESS_PROBLEM", resourceCulture);
            }
        }

        internal static string FILE_ACCESS_PROBLEM_TITLE {
            get {
                return ResourceManager.GetString("FILE_ACCESS_PROBLEM_TITLE", resourceCulture);
            }
        }

        internal static string MIN_VER_NOT_INSTALLED {
            get {
                return ResourceManager.GetString("MIN_VER_NOT_INSTALLED", resourceCulture);
            }
        }

        internal static string MIN_VER_NOT_INSTALLED_TITLE {
            get {
                return ResourceManager.GetString("MIN_VER_NOT_INSTALLED_TITLE", resourceCulture);
            }
        }

        internal static string NO_UPDATE_REQUIRED {
            get {
                return ResourceManager.GetString("NO_UPDATE_REQUIRED", resourceCulture);
            }
        }

        internal static string NO_UPDATE_REQUIRED_CAPTION {
            get {
                return ResourceManager.GetString("NO_UPDATE_REQUIRED_CAPTION", resourceCulture);
            }
        }

        internal static string PRODUCT_MANIFEST {
            get {
                return ResourceManager.GetString("PRODUCT_MANIFEST", resourceCulture);
            }
        }

        internal static string PRODUCT_MANIFEST_TITLE {
            get {
                return ResourceManager.GetString("PRODUCT_MANIFEST_TITLE", resourceCulture);
            }
        }

        internal static string READING_REGISTRY {
            get {
                return ResourceManager.GetString("READING_REGISTRY", resourceCulture);
            }
        }

        internal static string READING_REGISTRY_TITLE {
            get {
                return ResourceManager.GetString("READING_REGISTRY_TITLE", resourceCulture);
            }
        }

        internal static string REGISTRY_PERMISSIONS {
            get {
                return ResourceManager.GetString("REGISTRY_PERMISSIONS", resourceCulture);
            }
        }

        internal static string REGISTRY_PERMISSIONS_TITLE {
            get {
                return ResourceManager.GetString("REGISTRY_PERMISSIONS_TITLE", resourceCulture);
            }
        }

        internal static string UNABLE_TO_DETERMINE_VER {
            get {
                return ResourceManager.GetString("UNABLE_TO_DETERMINE_VER", resourceCulture);
            }
        }

        internal static string UNEXPECTED_VERSION {
            get {
                return ResourceManager.GetString("UNEXPECTED_VERSION", resourceCulture);
            }
        }
    }
}
