namespace Sage.Install.Sparrow.Resources {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Progress {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Progress() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Sage.Install.Sparrow.Resources.Progress", typeof(Progress).Assembly);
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

        internal static string ACTION_APPLYING_REGISTRY_ACTION {
            get {
                return ResourceManager.GetString("ACTION_APPLYING_REGISTRY_ACTION", resourceCulture);
            }
        }

        internal static string ACTION_BACKING_UP_FILE {
            get {
                return ResourceManager.GetString("ACTION_BACKING_UP_FILE", resourceCulture);
            }
        }

        internal static string ACTION_BACKING_UP_PRODUCT {
            get {
                return ResourceManager.GetString("ACTION_BACKING_UP_PRODUCT", resourceCulture);
            }
        }

        internal static string ACTION_CHECKING_FILE_EXISTENCE {
            get {
                return ResourceManager.GetString("ACTION_CHECKING_FILE_EXISTENCE", resourceCulture);
            }
        }

        internal static string ACTION_CHECKING_FOR_LOCKED_FILE {
            get {
                return ResourceManager.GetString("ACTION_CHECKING_FOR_LOCKED_FILE", resourceCulture);
            }
        }

        internal static string ACTION_CHECKING_MAX_VERSION {
            get {
                return ResourceManager.GetString("ACTION_CHECKING_MAX_VERSION", resourceCulture);
            }
        }

        internal static string ACTION_CHECKING_MIN_VERSION {
            get {
                return ResourceManager.GetString("ACTION_CHECKING_MIN_VERSION", resourceCulture);
            }
        }

        internal static string ACTION_DEPLOYING_FILE {
            get {
                return ResourceManager.GetString("ACTION_DEPLOYING_FILE", resourceCulture);
            }
        }

        internal static string ACTION_DEPLOYING_PRODUCT {
            get {
                return ResourceManager.GetString("ACTION_DEPLOYING_PRODUCT", resourceCulture);
            }
        }

        internal static string ACTION_INSTALLING_GAC_FILE {
            get {
                return ResourceManager.GetString("ACTION_INSTALLING_GAC_FILE", resourceCulture);
            }
        }

        internal static string ACTION_INSTALLING_GAC_FILES {
            get {
                return ResourceManager.GetString("ACTION_INSTALLING_GAC_FILES", resourceCulture);
            }
        }

        internal static string ACTION_INSTALLING_SERVICE {
            get {
                return ResourceManager.GetString("ACTION_INSTALLING_SERVICE", resourceCulture);
            }
        }

        internal static string ACTION_POPULATING_UPDATE_FOLDER {
            get {
                return ResourceManager.GetString("ACTION_POPULATING_UPDATE_FOLDER", resourceCulture);
            }
        }

        internal static string ACTION_REGISTERING_ASSEMBLY_FILE {
            get {
                return ResourceManager.GetString("ACTION_REGISTERING_ASSEMBLY_FILE", resourceCulture);
            }
        }

        internal static string ACTION_REGISTERING_ASSEMBLY_FILES {
            get {
                return ResourceManager.GetString("ACTION_REGISTERING_ASSEMBLY_FILES", resourceCulture);
            }
        }

        internal static string ACTION_REGISTERING_COM_FILE {
            get {
                return ResourceManager.GetString("ACTION_REGISTERING_COM_FILE", resourceCulture);
            }
        }

        internal static string ACTION_REGISTERING_COM_FILES {
            get {
                return ResourceManager.GetString("ACTION_REGISTERING_COM_FILES", resourceCulture);
            }
        }

        internal static string ACTION_ROLLING_BACK {
            get {
                return ResourceManager.GetString("ACTION_ROLLING_BACK", resourceCulture);
            }
        }

        internal static string ACTION_STARTING_SERVICE {
            get {
                return ResourceManager.GetString("ACTION_STARTING_SERVICE", resourceCulture);
            }
        }

        internal static string ACTION_STOPPING_SERVICE {
            get {
                return ResourceManager.GetString("ACTION_STOPPING_SERVICE", resourceCulture);
            }
        }

        internal static string ACTION_TRANSFERING_SCREENFILE_ACTIVATION {
            get {
                return ResourceManager.GetString("ACTION_TRANSFERING_SCREENFILE_ACTIVATION", resourceCulture);
            }
        }

        internal static string ACTION_UNINSTALLING_SERVICE {
            get {
                return ResourceManager.GetString("ACTION_UNINSTALLING_SERVICE", resourceCulture);
            }
        }

        internal static string PROGRESS_CAPTION {
            get {
                return ResourceManager.GetString("PROGRESS_CAPTION", resourceCulture);
            }
        }

        internal static string PROGRESS_MAIN_MESSAGE {
            get {
                return ResourceManager.GetString("PROGRESS_MAIN_MESSAGE", resourceCulture);
            }
        }

        internal static string STAGE_APPLYING_REGISTRY_ACTION {
            get {
                return ResourceManager.GetString("STAGE_APPLYING_REGISTRY_ACTION", resourceCulture);
            }
        }

        internal static string STAGE_BACKINGUP_FILES {
            get {
                return ResourceManager.GetString("STAGE_BACKINGUP_FILES", resourceCulture);
            }
        }

        internal static string STAGE_CHECKING_FOR_LOCKED_FILES {
            get {
                return ResourceManager.GetString("STAGE_CHECKING_FOR_LOCKED_FILES", resourceCulture);
            }
        }

        internal static string STAGE_CHECKING_REQUIREMENTS {
            get {
                return ResourceManager.GetString("STAGE_CHECKING_REQUIREMENTS", resourceCulture);
            }
        }

        internal static string STAGE_DEPLOYING_FILES {
            get {
                return ResourceManager.GetString("STAGE_DEPLOYING_FILES", resourceCulture);
            }
        }

        internal static string STAGE_INSTALLING_GAC_FILES {
            get {
                return ResourceManager.GetString("STAGE_INSTALLING_GAC_FILES", resourceCulture);
            }
        }

        internal static string STAGE_INSTALLING_SERVICES {
            get {
                return ResourceManager.GetString("STAGE_INSTALLING_SERVICES", resourceCulture);
            }
        }

        internal static string STAGE_POPULATING_UPDATE_FOLDER {
            get {
                return ResourceManager.GetString("STAGE_POPULATING_UPDATE_FOLDER", resourceCulture);
            }
        }

        internal static string STAGE_REGISTERING_ASSEMBLY_FILES {
            get {
                return ResourceManager.GetString("STAGE_REGISTERING_ASSEMBLY_FILES", resourceCulture);
            }
        }

        internal static string STAGE_REGISTERING_COM_FILES {
            get {
                return ResourceManager.GetString("STAGE_REGISTERING_COM_FILES", resourceCulture);
            }
        }

        internal static string STAGE_ROLLING_BACK_FILES {
            get {
                return ResourceManager.GetString("STAGE_ROLLING_BACK_FILES", resourceCulture);
            }
        }

        internal static string STAGE_STARTING_SERVICES {
            get {
                return ResourceManager.GetString("STAGE_STARTING_SERVICES", resourceCulture);
            }
        }

        internal static string STAGE_STOPPING_SERVICES {
            get {
                return ResourceManager.GetString("STAGE_STOPPING_SERVICES", resourceCulture);
            }
        }

        internal static string STAGE_TRANSFERING_SCREENFILE_ACTIVATION {
            get {
                return ResourceManager.GetString("STAGE_TRANSFERING_SCREENFILE_ACTIVATION", resourceCulture);
            }
        }

        internal static string STAGE_UNINSTALL_SERVICES {
            get {
                return ResourceManager.GetString("STAGE_UNINSTALL_SERVICES", resourceCulture);
            }
        }

        internal static string STAGE_UPDATING_PRODUCTMANIFEST {
            get {
                return ResourceManager.GetString("STAGE_UPDATING_PRODUCTMANIFEST", resourceCulture);
            }
        }

        internal static string STAGE_WRITING_MANIFESTTXT {
            get {
                return ResourceManager.GetString("STAGE_WRITING_MANIFESTTXT", resourceCulture);
            }
        }
    }
}
