/*
 * Drives a manifest-based patch install as a fixed sequence of stages, all run from the
 * constructor that Main creates. Initialize loads the embedded manifest, settles the dialog mode
 * and fills in product and file versions. The requirements check then decides whether to go on;
 * after that, services are stopped, files are backed up, deployed and registered, services are
 * restored and product records updated. Each stage sets currentStage before it runs, and the
 * constructor's catch uses that value to decide whether RollBack must undo changes. The patch,
 * progress form, static logger and _oMCA are shared by the stages, so the stages depend on running
 * in this order.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.EnterpriseServices.Internal;

using Sage.Install.Sparrow.Libraries;
using Sage.Install.Sparrow.CoreObjects;
using Sage.Install.Sparrow.Resources;

namespace Sage.Install.Sparrow
{
	/// <summary>
	/// Holds all state for one patch run. The only way in is constructing it, and its private stage
	/// methods assume Initialize has already loaded patch and registry.
	/// </summary>
	public class PatchEngine
	{
		/// <summary>
		/// Static so it can be created at the very start of the constructor and used by every
		/// stage. Initialize copies the dialog mode into it, so its message boxes follow the silent
		/// modes.
		/// </summary>
		public static Logger logger;

		/// <summary>
		/// Set before each stage starts. On failure, any value at or above BACKINGUP_FILES, in
		/// PATCH_STAGE numeric order, makes the constructor call RollBack.
		/// </summary>
		private PATCH_STAGE currentStage;
		/// <summary>
		/// Total from CountPatchSteps, handed to the progress form so its bar is sized before the
		/// stages increment it.
		/// </summary>
		private int PatchSteps;
		/// <summary>
		/// Null until Initialize loads the manifest. Both the constructor's catch and Finalize use
		/// it, but only the catch checks for null.
		/// </summary>
		private Patch patch;
		private tsRegistryAnalyzer registry;
		/// <summary>
		/// Starts as show_all_dialogs, is replaced by the manifest's SilentMode and then by
		/// command-line switches, so the last source read wins.
		/// </summary>
		private DIALOG_MODE _DialogMode;
		/// <summary>
		/// Created in DoesMachineMeetRequirements, even for forced installs.
		/// TransferScreenFileActivation and UpdateDictionaries call it later, so they must not run
		/// before the requirements check.
		/// </summary>
		private MachineConfigurationAnalyzer _oMCA;
		/// <summary>
		/// Set by /f or /F. It makes the requirements check skip every configuration and file test
		/// and report requirements_met.
		/// </summary>
		private bool _bForceInstallation;

		/// <summary>
		/// Stays en_us unless DetermineCountryCode finds an Australian or Canadian screen file. Any
		/// other value switches country-specific patch files to per-country source names.
		/// </summary>
		private COUNTRY_CODE CountryCode = COUNTRY_CODE.en_us;
		/// <summary>
		/// Created with the engine but shown only after the banned-process check passes, and then
		/// only in show_all_dialogs or suppress_all_user_input_dialogs.
		/// </summary>
		private ProgressForm progressForm = new ProgressForm();

		/// <summary>
		/// Native entry point in the DLL that Initialize extracts into the registry's shared
		/// directory. UpdateDictionaries treats a return of 0 as failure.
		/// </summary>
		[DllImport("DictionaryUpdater.dll")]
		public static extern short UpdateDictionaryFiles();

		//////////////////////////////////////////////////////////////////////////////
		// 
		//    Purpose:  This function is the patch engine and is optomized to only
		//              be used within the following environments:  Advantage Series
		//              for version conversion and client / server upgrades.
		//
		//    Requirements of such an environment:
		//
		//      -- One Xml file containing Products and a series of files to be 
		//         deployed to a machine.  This will be found in the 
		//         support folder associated with the built code.
		//
		//      -- One Xsl file for transforming the Xml manifest file within Internet
		//         Explorer.  This will be found in the support folder 
		//         associated with the built code.
		//
		//      -- A Standard directory structure including a Program Files and 
		//         Common Files folder distribution.
		//
		//      -- The UpdateDictionaryFiles() funciton depends on Borland BDE and 
		//         BDE Administrator being installed on the client machine.
		//
		//
		//////////////////////////////////////////////////////////////////////////////
		[STAThread]
		private static void Main()
		{
			// All work, including Finalize and any rollback, happens inside the constructor, so
			// the created object is not used afterwards.
			new PatchEngine();
		}

		/// <summary>
		/// Runs every stage in order. Any exception ends the run in the catch, which logs the whole
		/// inner-exception chain, rolls back when the stage requires it and saves a temporary log.
		/// Finalize is reached on every path with the resulting status.
		/// </summary>
		public PatchEngine()
		{
			//variables
			logger = new Logger();

			// Track Update Status for the Finalize Function ...
			UPDATE_STATUS status = UPDATE_STATUS.unknown;

			try
			{
				//--------------------------------------------------------------------------
				// INITIALIZE PATCH ENGINE
				//--------------------------------------------------------------------------
				currentStage = PATCH_STAGE.INITIALIZING;
				logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.INITIALIZING.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
				try
				{
					Initialize();
				}
				catch (Exception ex)
				{
					// Initialize already wraps its own failures in an ApplicationException with
					// this same message, so an initialization failure appears twice in the
					// inner-exception chain logged below.
					throw new ApplicationException(Errors.ERROR_INITIALIZING, ex);
				}

				//--------------------------------------------------------------------------
				// SHOW WELCOME DIALOG, DISPLAY PATCH READMEPRE FILE
				//--------------------------------------------------------------------------
				if (ShowWelcomeMessage())
				{
					//--------------------------------------------------------------------------
					// CHECK SYSTEM REQUIREMENTS
					//--------------------------------------------------------------------------
					currentStage = PATCH_STAGE.CHECKING_REQUIREMENTS;
					logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.CHECKING_REQUIREMENTS.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
					// Any status other than requirements_met (failed requirements, no products, a
					// cancel at a prompt) skips every changing stage and goes straight to Finalize
					// with that status.
					status = DoesMachineMeetRequirements();
					if (status == UPDATE_STATUS.requirements_met)
					{
						//--------------------------------------------------------------------------
						// CHECK FOR BANNED PROCESSES
						//--------------------------------------------------------------------------
						currentStage = PATCH_STAGE.BANNED_SERVICES;
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.BANNED_SERVICES.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						// OK and Ignore mean no banned process blocks the run. Abort, Cancel, No
						// or any other result throws PATCH_CANCELLED before any file or service
						// has been changed.
						switch (CheckForBannedProcesses())
						{
							case DialogResult.OK:
							case DialogResult.Ignore:
								break;
							default:
								throw new ApplicationException(String.Format(Messages.PATCH_CANCELLED, this.patch.Name));
						}

						// Show the ProgressForm now that the user has chosen to perform the update
						if (_DialogMode == DIALOG_MODE.show_all_dialogs || _DialogMode == DIALOG_MODE.suppress_all_user_input_dialogs)
							this.progressForm.Show();

						// Check For Locked Files Within Patch
						this.currentStage = PATCH_STAGE.CHECKING_FOR_LOCKED_FILES;
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.CHECKING_FOR_LOCKED_FILES.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						// An empty string means every existing target could be opened exclusively.
						// Otherwise the newline-separated list of paths is placed in the error
						// message.
						string strLockedFiles = this.AreTargetFilesLocked();
						if (strLockedFiles != "") throw new ApplicationException(String.Format(Errors.ERROR_LOCKED_FILE_FOUND, this.patch.Name, strLockedFiles));

						// Populate Updates Folder
						currentStage = PATCH_STAGE.POPULATE_UPDATES_FOLDER;
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.POPULATE_UPDATES_FOLDER.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						// Populating the updates folder comes before the backup, so a failure here
						// stops the run before any installed file has been copied or replaced.
						PopulateUpdatesFolder();

						// Backup Files Within Patch
						this.currentStage = PATCH_STAGE.BACKINGUP_FILES;
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.BACKINGUP_FILES.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						// From this stage on, a failure makes the catch below call RollBack.
						BackupFiles();

						// Stop Services
						currentStage = PATCH_STAGE.STOPPING_SERVICES;
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.STOPPING_SERVICES.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						// Stopping and uninstalling come before DeployFiles. Services running from
						// target files would otherwise keep them open, which is the condition
						// AreTargetFilesLocked tests for.
						StopServices();

						//Uninstall Services
						currentStage = PATCH_STAGE.UNINSTALL_SERVICES;
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.UNINSTALL_SERVICES.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						UninstallServices();

						// Apply Registry Actions
						currentStage = PATCH_STAGE.APPLYING_REGISTRY_ACTIONS;
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.APPLYING_REGISTRY_ACTIONS.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						// Registry actions of found products run here, before deployment.
						// ReadRegistryValues only handled the manifest-level get_data actions,
						// during Initialize.
						ApplyingRegistryActions();

						// Deploy Files
						currentStage = PATCH_STAGE.DEPLOYING_FILES;
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.DEPLOYING_FILES.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						DeployFiles();

						// Register ComFiles
						currentStage = PATCH_STAGE.REGISTER_COM_FILES;
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.REGISTER_COM_FILES.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						// COM registration, GAC installation and assembly registration each
						// require the target file to exist, so they must follow DeployFiles.
						RegisterComFiles();

						//Install GAC Files
						currentStage = PATCH_STAGE.INSTALL_GAC_FILES;
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.INSTALL_GAC_FILES.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						InstallGACFiles();

						//Register Dot Net Assemblies
						currentStage = PATCH_STAGE.REGISTER_ASSEMBLY_FILES;
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.REGISTER_ASSEMBLY_FILES.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						RegisterAssemblies();

						//Transfer ScreenFile Activation
						currentStage = PATCH_STAGE.TRANSFER_SCREENFILE_ACTIVATION;
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.TRANSFER_SCREENFILE_ACTIVATION.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						// Reads the copies made by BackupFiles, so it depends on the .scr files
						// having been backed up earlier in this run.
						TransferScreenFileActivation();

						//Install Services
						currentStage = PATCH_STAGE.INSTALLING_SERVICES;
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.INSTALLING_SERVICES.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						// Reinstall comes before restart because StartServices only acts on
						// services that report Installed.
						InstallServices();

						//Start Services
						currentStage = PATCH_STAGE.STARTING_SERVICES;
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.STARTING_SERVICES.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						StartServices();

						//Update Dictionaries
						currentStage = PATCH_STAGE.UPDATING_DICTIONARIES;
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.UPDATING_DICTIONARIES.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						// Depends on _oMCA from the requirements check and on
						// DictionaryUpdater.dll extracted in Initialize.
						UpdateDictionaries();

						//Update Product Manifest
						currentStage = PATCH_STAGE.UPDATING_PRODUCTMANIFEST;
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.UPDATING_PRODUCTMANIFEST.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						// The new versions are recorded only after every file and service stage
						// has succeeded. A failure here still triggers RollBack, which restores
						// the product manifest from its saved copy when one exists.
						UpdateProductManifestXML();

						//Write Manifest.txt
						currentStage = PATCH_STAGE.WRITING_MANIFESTTXT;

						// [tsofficedirectory] is expanded by StrMan. When its Documents subfolder
						// is missing, the manifest text goes to the patch's local location
						// instead.
						string strWriteToPath = System.IO.Path.Combine(StrMan.ExpVar("[tsofficedirectory]"), "Documents");
						if (System.IO.Directory.Exists(strWriteToPath))
						{
							WriteManifestTXT(strWriteToPath);
						}
						else
						{
							// WriteManifestTXT itself writes nothing if this folder does not exist
							// either.
							WriteManifestTXT(StrMan.ExpVar(patch.PatchLocalLocation));
						}

						//-- THIS AREA CAN BE VERY CUSTOM FOR EACH PATCH -------------------------
						//
						//	Examples
						//
						//		-- Converting Databases 
						//		-- Display Postinstall message
						//		-- Launch Utilities
						//
						//------------------------------------------------------------------------
						// LAUNCHING EXTERNAL ACTIONS
						//------------------------------------------------------------------------
						currentStage = PATCH_STAGE.LAUNCHING_EXTERNAL_ACTIONS;
						// Hide the ProgressForm since we are finished with the update
						this.progressForm.Hide();
						// Refresh after Hide repaints, so no stale progress window stays on screen
						// while external actions run.
						this.progressForm.Refresh();
						logger.AddLogEntry("STAGE STARTED: " + PATCH_STAGE.LAUNCHING_EXTERNAL_ACTIONS.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
						// A false return is turned into an exception. By then currentStage is
						// LAUNCHING_EXTERNAL_ACTIONS, and the stage comparison in the catch
						// decides whether deployed files are restored.
						if (!ExternalActionManager.LaunchExternalActions(this.patch, logger, this.registry))
							throw new ApplicationException(Errors.ERROR_LAUNCHING_EXTERNAL_ACTION);

						//If we're here everything worked and completed correctly.
						status = UPDATE_STATUS.update_succeeded;

					} // end if(status == UPDATE_STATUS.requirements_met)

					// Hide ProgressForm
					this.progressForm.Hide();

				} // end if(ShowWelcomeMessage())
				else
				{
					// Declining the welcome box gives update_cancelled, for which Finalize shows
					// nothing further.
					status = UPDATE_STATUS.update_cancelled;
				}
			} // end try
			catch (Exception ex)
			{
				// Hide ProgressForm
				this.progressForm.Hide();

				// Show the Error
				logger.AddLogEntry(
					ex.Message + "\n\nView the installation log to view specific issues encountered.",
					ENTRY_TYPE.GENERAL_ERROR,
					Messages.ERROR_CAPTION);

				// Log and Display Inner Exception Messages
				while (ex != null)
				{
					// Walks from the outermost wrapper down to the root cause, so the log holds
					// one FATAL_EXCEPTION entry per nesting level. ex is null after the loop.
					logger.AddLogEntry("EXCEPTION: " + ex.Message, ENTRY_TYPE.FATAL_EXCEPTION);
					ex = ex.InnerException;
				}

				// A failure from the backups on rolls back what this run changed.
				status = UPDATE_STATUS.update_failed;
				// Compares PATCH_STAGE by numeric value, so every stage declared at or after
				// BACKINGUP_FILES counts as having changed the machine.
				if (currentStage >= PATCH_STAGE.BACKINGUP_FILES)
				{
					// Only informational: nothing after this point reads currentStage.
					currentStage = PATCH_STAGE.ROLLING_BACK;
					try
					{
						// An exception from RollBack is swallowed, so the temporary log below and
						// Finalize still run.
						RollBack();
					}
					catch
					{
						// RollBack logs its own failure
					}
				}

				// Write the Logs to the Temp Log Location, once the manifest is loaded
				if (patch != null)
				{
					// Uses the parent of the backup folder, the same place Finalize uses.
					// TempLog.xml is written there now, and Finalize writes its own log
					// afterwards.
					logger.GetNewXMLLogName(patch, StrMan.ExpVar(patch.PatchBackupFolder + "\\..\\"));
					logger.WriteXML(patch, StrMan.ExpVar(patch.PatchBackupFolder + "\\..\\" + "TempLog.xml"));
				}

			} // end catch(Exception ex)

			// status is never unknown here, because every path above assigns it: the catch sets
			// update_failed, the welcome branch sets update_cancelled, and otherwise the
			// requirements result or update_succeeded is kept.
			Finalize(status);

		} // end PatchEngine()

		/// <summary>
		/// Prepares a run in order: user token, manifest, registry-derived variables, dialog mode,
		/// local support folder, progress sizing, support files, file versions and country code.
		/// Later steps read what earlier ones set. Any failure is logged as fatal and rethrown
		/// wrapped in ERROR_INITIALIZING.
		/// </summary>
		public void Initialize()
		{
			try
			{
				AuthenticateUser();

				logger.AddLogEntry("Loading Patch Manifest XML", ENTRY_TYPE.STANDARD_MESSAGE);
				    // The manifest is extracted next to the running executable, overwriting any
				    // copy already there.
				    String strPatchManifestXmlPath =
					    Path.Combine(StrMan.ExpVar("[ExecutingAssemblyPath]"), "PatchManifest.xml");
					try
					{
					   EmbeddedResourceDeployer.DeployFile("Files.Support.PatchManifest.xml",
						   strPatchManifestXmlPath, true);
					}
					catch (Exception ex)
					{
						// A failed extraction is tolerated when a manifest already exists at that
						// path; that existing file is then loaded in place of the embedded one.
						if (!File.Exists(strPatchManifestXmlPath))
						{
							const string msg = "Unable to find the PatchManifest.xml file.";
							throw new ApplicationException(msg, ex);
						}
					}
				// patch stays null if loading throws, which the constructor's catch checks before
				// writing its temporary log.
				this.patch = Patch.LoadXML(strPatchManifestXmlPath);

				// Read Registry Values
				ReadRegistryValues();

				// Default used before the manifest and the command line are consulted.
				this._DialogMode = DIALOG_MODE.show_all_dialogs;

				// Check Silent Mode By PMD
				SetSilentModeByPMD();

				// Check for Command Line Arguments
				// Command line arguments can override any values
				// in the patch manifest declearation!!!
				ReadCommandLine();

				// Set the Dialog Mode in the Logger so that 
				// the correct message boxes are shown
				logger.DialogMode = this._DialogMode;

				// If we are in "show_all_dialogs" mode then proceed normally
				// Otherwise - we are in a silent mode so disable any input dialogs
				if (_DialogMode == DIALOG_MODE.show_all_dialogs)
				{
					// Check the patch manifest declarations to determine which
					// input dialogs are to be shown and remove those which are not
					// required.
					DialogManager.DisplayInputDialogs(this.patch);
				}


				// if the patch is unable to create the patch support folder,
				// uses an alternate method.
				try
				{
					// PatchLocalLocation may contain bracketed variables, including ones
					// ReadRegistryValues has just defined.
					System.IO.Directory.CreateDirectory(StrMan.ExpVar(this.patch.PatchLocalLocation));
				}
				catch (Exception)
				{
					// Fallback folder under Program Files named after the patch. It is stored back
					// into PatchLocalLocation, so every later use of that path gets the
					// replacement.
					this.patch.PatchLocalLocation =
						@"C:\Program Files\Sage\STO\Updates\" + this.patch.Name;
					System.IO.Directory.CreateDirectory(this.patch.PatchLocalLocation);
					if (!System.IO.Directory.Exists(this.patch.PatchLocalLocation))
					{
						throw new ApplicationException("Unable to create alternate patch support folder: " +
							this.patch.PatchLocalLocation);
					}
				}

				// Must exist before the SharedDirectory extraction below and before
				// DetermineCountryCode, which both read from it.
				this.registry = new tsRegistryAnalyzer();

				// Counting needs the loaded manifest. It runs before DetermineUpdateVersions, so
				// product Found flags are not yet set at this point.
				this.PatchSteps = CountPatchSteps();

				logger.AddLogEntry("Initializing Progress Form", ENTRY_TYPE.STANDARD_MESSAGE);
				this.progressForm.Initialize(String.Format(Resources.Progress.PROGRESS_CAPTION, this.patch.Name), String.Format(Resources.Progress.PROGRESS_MAIN_MESSAGE, this.patch.Name), this.PatchSteps);

				logger.AddLogEntry("Deploying Support Files", ENTRY_TYPE.STANDARD_MESSAGE);
				    EmbeddedResourceDeployer.DeployFile("Files.Support.PatchManifest.xsl", Path.Combine(StrMan.ExpVar(this.patch.PatchLocalLocation), "PatchManifest.xsl"), true);
				    EmbeddedResourceDeployer.DeployFile("Files.Support.PatchLog.xsl", Path.Combine(StrMan.ExpVar(this.patch.PatchLocalLocation), "PatchLog.xsl"), true);

					// With no shared directory, DictionaryUpdater.dll is not extracted, yet
					// UpdateDictionaries later calls it through DllImport.
					if (this.registry.SharedDirectory != "")
					{
					    EmbeddedResourceDeployer.DeployFile("Files.Support.DictionaryUpdater.dll", Path.Combine(this.registry.SharedDirectory, "DictionaryUpdater.dll"), true);
					}

				this.DetermineUpdateVersions();

				// This copy, beside PatchManifest.xsl and PatchLog.xsl, is written after
				// DetermineUpdateVersions has set Found and the version values on the loaded
				// objects.
				this.patch.WriteXML(Path.Combine(StrMan.ExpVar(this.patch.PatchLocalLocation), "PatchManifest.xml"));
				// Country code is decided last. PopulateUpdatesFolder and DeployFiles use it to
				// pick per-country sources.
				this.CountryCode = DetermineCountryCode();
				logger.AddLogEntry("Country Code is set to: " + this.CountryCode.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in Initialize() - " + Errors.ERROR_INITIALIZING + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_INITIALIZING, ex);
			}

		}// end Initialize

		/// <summary>
		/// Wraps the current process token in a new WindowsIdentity and impersonates it. The
		/// impersonation context returned by Impersonate is not stored.
		/// </summary>
		private void AuthenticateUser()
		{
			// This function first gets the current user token, then impersonation is asked for explicitly so that 
			// required privileges are set for a client that is already running.

			IntPtr currentUserToken = WindowsIdentity.GetCurrent().Token;
			WindowsIdentity currentUserIdentity = new WindowsIdentity(currentUserToken);
			currentUserIdentity.Impersonate();
		}

		/// <summary>
		/// Writes the final XML log and reports by status: update_not_needed and update_succeeded
		/// get information boxes, requirement failures and cancellations get nothing more, and
		/// update_failed asks whether to open the log. Any exception here ends in a single
		/// unrecoverable-failure box, shown only in show_all_dialogs. That includes the null
		/// reference from this.patch when Initialize failed before loading the manifest.
		/// </summary>
		public void Finalize(UPDATE_STATUS inStatus)
		{
			string log = "";
			// Defaults to No, so the log opens only when a returned result is Yes. The success box
			// offers only OK.
			DialogResult openWebResult = DialogResult.No;

			try
			{
				// Get the log name
				log = logger.GetNewXMLLogName(
					this.patch,
					StrMan.ExpVar(this.patch.PatchBackupFolder + "\\..\\"));

				// Write the log file
				logger.WriteXML(this.patch, log);

				// Give the user a message about the installation
				if (inStatus == UPDATE_STATUS.update_not_needed)
				{
					// Already Up To Date
					logger.AddLogEntry(String.Format(Resources.Errors.NO_UPDATE_REQUIRED, this.patch.AppliesTo), ENTRY_TYPE.STANDARD_MESSAGE, Resources.Errors.NO_UPDATE_REQUIRED_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else if (inStatus == UPDATE_STATUS.update_succeeded)
				{
					// Successfull
					openWebResult = logger.AddLogEntry(Resources.Messages.PATCH_COMPLETE, ENTRY_TYPE.STANDARD_MESSAGE, Resources.Messages.PATCH_COMPLETE_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else if (inStatus == UPDATE_STATUS.requirements_failed || inStatus == UPDATE_STATUS.update_cancelled || inStatus == UPDATE_STATUS.no_products_installed)
				{
					// Requirements Failed or Cancelled By User
					// Do Nothing!
				}
				else if (inStatus == UPDATE_STATUS.update_failed)
				{
					// Error Messages and Log Were Already Displayed
					// Unfortunately Log Name That Was Just Created Isn't Tracking the Last Logged Error
					openWebResult = logger.AddLogEntry(Resources.Messages.PATCH_FAILED + "\n\n" + Resources.Messages.VIEW_LOG, ENTRY_TYPE.FATAL_ERROR, Resources.Messages.ERROR_CAPTION, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
				}

				// Open the Log File in IE if requested by the user
				if (openWebResult == DialogResult.Yes)
				{
					// Passes the path of the log file just written by WriteXML.
					StdLib.LaunchWebPage(log);
				}
			}
			catch
			{
				// In the silent modes a failure here is not reported at all.
				if (_DialogMode == DIALOG_MODE.show_all_dialogs)
				{
					MessageBox.Show(
						Resources.Messages.PATCH_FAILURE_UNRECOVERABLE,
						Resources.Messages.ERROR_CAPTION,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1,
						MessageBoxOptions.DefaultDesktopOnly);
				}
			}

		}


		/// <summary>
		/// Runs only the manifest-level registry actions whose Action equals get_data, and turns
		/// each value read into a bracketed variable named after the action. A failure of a single
		/// read is swallowed, leaving that variable undefined. Only failures outside the inner try,
		/// such as enumerating RegistryActions, are logged and rethrown.
		/// </summary>
		private void ReadRegistryValues()
		{
			try
			{
				foreach (RegistryAction ra in this.patch.RegistryActions)
				{
					if (ra.Action == REGISTRY_ACTION.get_data.ToString())
					{
						// Progress is incremented here before progressForm.Initialize runs,
						// because Initialize calls this method ahead of CountPatchSteps.
						this.progressForm.IncrementProgress(
							Resources.Progress.STAGE_APPLYING_REGISTRY_ACTION,
							String.Format(Resources.Progress.ACTION_APPLYING_REGISTRY_ACTION, ra.Action));

						logger.AddLogEntry("Performing RegistryAction:", ENTRY_TYPE.STANDARD_MESSAGE);
						logger.AddLogEntry("      Action = " + ra.Action, ENTRY_TYPE.STANDARD_MESSAGE);
						logger.AddLogEntry("     BaseKey = " + ra.BaseKey, ENTRY_TYPE.STANDARD_MESSAGE);
						logger.AddLogEntry("      SubKey = " + ra.SubKey, ENTRY_TYPE.STANDARD_MESSAGE);
						logger.AddLogEntry("   ValueName = " + ra.ValueName, ENTRY_TYPE.STANDARD_MESSAGE);
						logger.AddLogEntry("   ValueData = " + ra.ValueData, ENTRY_TYPE.STANDARD_MESSAGE);
						try
						{
							ra.PerformAction();
							// Registers the value under the same [Name] form as the tokens passed
							// to StrMan.ExpVar, so later manifest paths can use it. A null
							// ValueData makes ToString throw, which the empty catch absorbs.
							StrMan.AddVariable("[" + ra.Name + "]", ra.ValueData.ToString());
						}
						catch
						{

						}
					}
				}
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in ApplyingRegistryActions() - " + Errors.ERROR_APPLYING_REGISTRY_ACTION_1 + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_APPLYING_REGISTRY_ACTION_1, ex);
			}
		}

		/// <summary>
		/// Command Line Switches are as follows:
		/// 
		/// /S:AD = Suppress All Dialogs
		/// /S:UI = Suppress All User Input Dialogs
		/// </summary>
		private void ReadCommandLine()
		{
			try
			{
				// GetCommandLineArgs includes the executable path as its first element, which
				// matches no case. /S:AD and /S:UI must match exactly, case included, while /f and
				// /F are both accepted. When both silent switches are given, the later one wins.
				foreach (string arg in Environment.GetCommandLineArgs())
				{
					switch (arg)
					{
						case "/S:AD":
							_DialogMode = DIALOG_MODE.suppress_all_dialogs;
							break;
						case "/S:UI":
							_DialogMode = DIALOG_MODE.suppress_all_user_input_dialogs;
							break;
						case "/f":
						case "/F":
							_bForceInstallation = true;
							break;
					}
				}
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in ReadCommandLine() - " + Errors.ERROR_READING_COMMAND_LINE_PARAMETERS + ": " + ex.Message, ENTRY_TYPE.GENERAL_ERROR);
				throw new ApplicationException(Errors.ERROR_READING_COMMAND_LINE_PARAMETERS, ex);
			}
		}

		private void SetSilentModeByPMD()
		{
			// Set Dialog Mode According to the Type of Silent Mode Specified in the Assembly
			try
			{
				// Compares the manifest's SilentMode text exactly, case included. A null value
				// falls to default, so anything unrecognised means show all dialogs.
				switch (this.patch.SilentMode)
				{
					case "True":
					case "AD":
					case "Suppress All Dialogs":
						// Suppress All Dialogs
						this._DialogMode = DIALOG_MODE.suppress_all_dialogs;
						break;

					case "UI":
					case "Suppress All User Input Dialogs":
						// Suppress All User Input Dialogs
						this._DialogMode = DIALOG_MODE.suppress_all_user_input_dialogs;
						break;
					default:
						// Show All Dialogs
						this._DialogMode = DIALOG_MODE.show_all_dialogs;
						break;
				}
			}
			catch
			{
				// Show All Dialogs
				this._DialogMode = DIALOG_MODE.show_all_dialogs;
			}

			return;
		}


		/// <summary>
		/// Only an OK result from the logger's OK/Cancel box continues. Cancel, or any other result
		/// the logger returns, counts as a user cancellation.
		/// </summary>
		private bool ShowWelcomeMessage()
		{
			if (DialogResult.OK == logger.AddLogEntry(
				String.Format(Messages.WELCOME_MESSAGE, this.patch.Name, this.patch.AppliesTo),
				ENTRY_TYPE.STANDARD_MESSAGE,
				String.Format(Messages.READY_TO_INSTALL, this.patch.Name),
				MessageBoxButtons.OKCancel,
				MessageBoxIcon.Information))
			{
				return true;
			}

			return false;
		}


		/// <summary>
		/// Determines whether each product is installed and the versions of its key file
		/// and of the source and target of each of its patch files.
		/// </summary>
		private void DetermineUpdateVersions()
		{
			try
			{
				foreach (Product product in this.patch.Products)
				{
					// Found is reset first, so a product counts as present only if this pass finds
					// its key file or a matching patch file.
					product.Found = false;
					if (File.Exists(StrMan.ExpVar(product.KeyFile)))
					{
						product.Found = true;
						// When the key file exists at the expanded path, its own FileVersion
						// becomes the product version.
						product.Version = FileVersionInfo.GetVersionInfo(StrMan.ExpVar(product.KeyFile)).FileVersion;
					}

					foreach (PatchFile pf in product.Files)
					{
						string strSourceFile = StrMan.ExpVar(pf.Source());
						string strTargetFile = StrMan.ExpVar(pf.Target());

						if (!product.Found)
						{
							// Fallback detection: a patch file whose source name equals the key
							// file ignoring case, and whose target exists, marks the product
							// found. Its version comes from the source file when SourceExists is
							// true, otherwise from the installed target.
							if (pf.SourceFile.ToLower() == product.KeyFile.ToLower() && pf.TargetExists())
							{
								product.Found = true;

								if (pf.SourceExists())
								{
									product.Version = StdLib.GetVersionInfoAsString(strSourceFile);
								}
								else
								{
									product.Version = StdLib.GetVersionInfoAsString(strTargetFile);
								}
							}
						}

						// Source and target versions are recorded for every file of every product,
						// found or not. A side that does not exist keeps whatever version value it
						// already had.
						if (pf.SourceExists())
						{
							pf.SourceVersion = StdLib.GetVersionInfoAsString(strSourceFile);
						}

						if (pf.TargetExists())
						{
							pf.TargetVersion = StdLib.GetVersionInfoAsString(strTargetFile);
						}
					}
				}
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in DetermineUpdateVersions() - " + Errors.ERROR_DETERMINING_UPDATE_FILE_VERSIONS + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_DETERMINING_UPDATE_FILE_VERSIONS, ex);
			}
		}



		/// <summary>
		/// This function is responsible for determing exactlyt how many steps are required
		/// to complete this patch.  This will be required to setup the progress bars for the
		/// stage and overall installation percentage.  This must be calculated in advance.
		/// </summary>
		/// <returns>An int containing the number of discrete steps required in this patch.</returns>
		private int CountPatchSteps()
		{
			// Starts at 2 for the product manifest backup and update. Example: one product with 3
			// files, one service flagged Stop and Restart, and 2 registry actions gives 2 + 5 +
			// 3×5 + 2 + 2 = 26.
			int PatchSteps = 2;  // Backup Product Manifest + Update ProductManifest.xml File

			logger.AddLogEntry("Counting Patch Steps", ENTRY_TYPE.STANDARD_MESSAGE);

			try
			{
				foreach (Product product in patch.Products)
				{
					// Five steps per product and five per file are counted for every product,
					// because Found is not consulted here.
					PatchSteps += 5;

					foreach (PatchFile pf in product.Files)
						PatchSteps += 5;

					foreach (Service service in product.Services)
					{
						if (service.Restart)
							PatchSteps++;
						if (service.Stop)
							PatchSteps++;
						if (service.UnInstall)
							PatchSteps++;
						if (service.ReInstall)
							PatchSteps++;
					}

					foreach (RegistryAction ra in product.RegistryActions)
						PatchSteps++;
				}
			}
			catch (Exception ex)
			{
				// A failure is only logged; the steps counted so far are still returned.
				logger.AddLogEntry("Exception Caught in CountPatchSteps(): " + ex.Message, ENTRY_TYPE.GENERAL_ERROR);
			}

			logger.AddLogEntry("Patch Steps Found: " + PatchSteps.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);

			return PatchSteps;

		}



		/// <summary>
		/// Checks whether the installed targets of found products can be opened for exclusive
		/// read-write access. It stops their started services first and afterwards restarts the
		/// stopped ones. Returns an empty string when nothing is locked; otherwise each locked path
		/// on its own line with a leading newline, e.g. "\n&lt;path1&gt;\n&lt;path2&gt;\n" for two.
		/// </summary>
		private string AreTargetFilesLocked()
		{
			string rslt = "";
			try
			{
				progressForm.IncrementProgress(Resources.Progress.STAGE_CHECKING_FOR_LOCKED_FILES, "");

				// First Stop All Related Services
				logger.AddLogEntry("Stopping all related services.", ENTRY_TYPE.STANDARD_MESSAGE);
				foreach (Product product in this.patch.Products)
				{
					if (product.Found)
					{
						foreach (Service service in product.Services)
						{
							if (service.Started)
							{
								logger.AddLogEntry("Stopping service: " + service.Name, ENTRY_TYPE.STANDARD_MESSAGE);
								// Because services are stopped first, a file held only by a
								// running service does not count as locked.
								service.StopService();
							} // end if(Service)

						} // end foreach(Service in Product.Services)

					} // end if(Product.Found)

				} // end foreach(Product in this.Patch.Products)

				// Now Determine if the Target Files are Locked or Not
				logger.AddLogEntry("Checking existing target files to determine if they're locked.", ENTRY_TYPE.STANDARD_MESSAGE);
				foreach (Product product in this.patch.Products)
				{

					if (product.Found)
					{
						foreach (PatchFile pf in product.Files)
						{
							string filename = StrMan.ExpVar(pf.Target());
							logger.AddLogEntry("Now checking to determine locked status of: " + filename, ENTRY_TYPE.STANDARD_MESSAGE);
							try
							{
								// A target that does not exist yet cannot be locked and is
								// skipped.
								if (File.Exists(filename))
								{
									logger.AddLogEntry("Attempting to open: " + filename, ENTRY_TYPE.STANDARD_MESSAGE);
									progressForm.IncrementProgress(Resources.Progress.STAGE_CHECKING_FOR_LOCKED_FILES,
										String.Format(Resources.Progress.ACTION_CHECKING_FOR_LOCKED_FILE, filename));
									// Opening with ReadWrite and FileShare.None fails while any
									// other handle is open on the file. Any exception here, access
									// denied included, is recorded as a locked file.
									FileStream fs = File.Open(filename,
										FileMode.Open, FileAccess.ReadWrite, FileShare.None);
									fs.Close();
									logger.AddLogEntry("Success, the file is now closed again.", ENTRY_TYPE.STANDARD_MESSAGE);
								}
							}
							catch
							{
								rslt += filename + "\n";
								logger.AddLogEntry("The following file was locked: " + filename, ENTRY_TYPE.FATAL_ERROR);

							} // end catch

						} // end foreach(PatchFile pf)
					}
				} // end foreach(Product product)

				// Restart Any and All Services
				foreach (Product product in this.patch.Products)
				{
					if (product.Found)
					{
						foreach (Service service in product.Services)
						{
							// Restarts only services that are now stopped and report
							// HasBeenStopped; others are left as they are.
							if (service.Stopped && service.HasBeenStopped)
							{
								logger.AddLogEntry("Restarting service: " + service.Name, ENTRY_TYPE.STANDARD_MESSAGE);
								service.StartService();
							} // end if(Service)

						} // end foreach(Service in Product.Services)

					} // end if(Product.Found)

				} // end foreach(Product in this.Patch.Products)

				// Register a new line at the head of the result for aesthetics
				if (rslt != "")
					rslt = "\n" + rslt;

			} // end try
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in AreTargetFilesLocked() - " + Errors.ERROR_CHECKING_LOCKED_FILES + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_CHECKING_LOCKED_FILES, ex);
			}

			return rslt;

		} // end AreTargetFilesLocked()


		/// <summary>
		/// Returns Ignore when no banned process is listed or none is running. Returns Abort when
		/// one is running and either the handling type is LOG_ONLY or any silent dialog mode is
		/// active. Otherwise it returns the outcome of the dialog loop. The constructor continues
		/// only on OK or Ignore. An exception during the check is logged and becomes Ignore, so the
		/// install continues.
		/// </summary>
		private DialogResult CheckForBannedProcesses()
		{
			DialogResult rslt = DialogResult.Ignore;
			bool isProcessRunning = false;
			BANNED_PROC_HANDLING handlingType = BANNED_PROC_HANDLING.LOG_ONLY;

			logger.AddLogEntry("Started Subroutine CheckForBannedProcesses()", ENTRY_TYPE.STANDARD_MESSAGE);

			try
			{
				if (0 < patch.BannedProcesses.Count)
				{
					// Since this is a global xml attribute, we can just look at the first banned process node
					// to determine how we're supposed to handle things.
					BannedProcess bp = (BannedProcess)patch.BannedProcesses[0];
					// Handling is read from the first entry only; the handling values of the other
					// entries are not consulted.
					handlingType = bp.GetHandlingType();
					logger.AddLogEntry("Process handling type set to: " + handlingType.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);

					if (patch.IsProcessRunning())
					{
						isProcessRunning = true;
						logger.AddLogEntry("The following Banned Process(es) were running:", ENTRY_TYPE.STANDARD_MESSAGE);
						foreach (BannedProcess sProcess in patch.BannedProcesses)
						{
							if (sProcess.IsRunning()) logger.AddLogEntry("  -> " + sProcess.Name, ENTRY_TYPE.STANDARD_MESSAGE);
						}
					}
				}

				// Branch Based On Rules
				if (isProcessRunning)
				{
					if (handlingType == BANNED_PROC_HANDLING.LOG_ONLY || _DialogMode == DIALOG_MODE.suppress_all_dialogs || _DialogMode == DIALOG_MODE.suppress_all_user_input_dialogs)
					{
						// Log, then abort...
						rslt = DialogResult.Abort;
					}
				}

				// Reached only in show_all_dialogs with a running banned process and a handling
				// type other than LOG_ONLY.
				if (isProcessRunning && rslt != DialogResult.Abort && _DialogMode == DIALOG_MODE.show_all_dialogs)
				{
					rslt = DialogResult.Retry;
					// Loops until the result is no longer Retry. Example: Retry while a process
					// still runs gives Retry and loops; Abort and then No at the confirmation
					// gives Retry and loops; Abort and then Yes gives Abort, and the constructor
					// throws PATCH_CANCELLED.
					while (rslt == DialogResult.Retry)
					{
						// Display Dialog To Have User Stop Banned Processes 
						frmBannedProcesses bannedProcesses = new frmBannedProcesses(patch);
						logger.AddLogEntry("Displaying the Banned Processes Dialog", ENTRY_TYPE.STANDARD_MESSAGE);
						rslt = bannedProcesses.ShowDialog();
						// A fresh form is built and disposed on every pass.
						bannedProcesses.Dispose();
						logger.AddLogEntry("Dialog result = " + rslt.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);

						// Branch Based On Dialog Result
						switch (rslt)
						{
							// Any result other than Retry or Abort, such as OK or Cancel, falls
							// through this switch unchanged, ends the loop and is returned as is.
							case DialogResult.Retry:
								// Determine Banned Processes Still Running
								if (patch.IsProcessRunning())
								{
									rslt = DialogResult.Retry;
									logger.AddLogEntry("The following Banned Process(es) are still running:", ENTRY_TYPE.STANDARD_MESSAGE);
									foreach (BannedProcess sProcess in patch.BannedProcesses)
									{
										if (sProcess.IsRunning()) logger.AddLogEntry(sProcess.Name, ENTRY_TYPE.STANDARD_MESSAGE);
									}
								}
								else
								{
									// Ignore means every banned process has exited, and the
									// constructor continues.
									rslt = DialogResult.Ignore;
									logger.AddLogEntry("All Banned Processes were stopped, continuing installation.", ENTRY_TYPE.STANDARD_MESSAGE);
								}
								break;
							case DialogResult.Abort:
								rslt = logger.AddLogEntry("Are you sure you want to exit the installation of " + patch.Name + "?", ENTRY_TYPE.STANDARD_MESSAGE, "Exit Installation?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
								if (rslt == DialogResult.Yes)
								{
									rslt = DialogResult.Abort;
									logger.AddLogEntry("The user has chosen to abort installation.", ENTRY_TYPE.STANDARD_MESSAGE);
								}
								else
								{
									rslt = DialogResult.Retry;
									logger.AddLogEntry("User aborted exit, attempting to continue installation.", ENTRY_TYPE.STANDARD_MESSAGE);
								}
								break;
						}
					}
				}

			}
			catch (Exception ex)
			{
				// Log The Issue!
				logger.AddLogEntry("Exception Caught in CheckForBannedProcesses() - " + Errors.ERROR_CHECKING_LOCKED_FILES + ": " + ex.Message, ENTRY_TYPE.GENERAL_ERROR);
				logger.AddLogEntry("Skipping Banned Process check, attempting to continue installation.", ENTRY_TYPE.GENERAL_ERROR);
				rslt = DialogResult.Ignore;
			}

			// return dialog result
			return rslt;
		}

		/// <summary>
		/// Builds a CLIENT_MACHINE_STATE flag set from the machine configuration, the product
		/// manifest version text and each patch file of each found product. It then maps that set
		/// to an UPDATE_STATUS through an ordered chain in which the first matching branch wins;
		/// some branches ask a Yes/No question. Any exception, such as a malformed version string,
		/// is logged and rethrown as ERROR_CHECKING_REQUIREMENTS.
		/// </summary>
		private UPDATE_STATUS DoesMachineMeetRequirements()
		{
			string mySource = "";
			string myFilename = "";
			UPDATE_STATUS rslt = UPDATE_STATUS.update_failed;
			bool foundProduct = false;
			CLIENT_MACHINE_STATE testVar = CLIENT_MACHINE_STATE.is_undefined;
			CLIENT_MACHINE_STATE currentState = CLIENT_MACHINE_STATE.is_undefined;
			try
			{
				progressForm.IncrementProgress(Resources.Progress.STAGE_CHECKING_REQUIREMENTS, "");

				//------------------------------------------------------
				// Product Selection
				//------------------------------------------------------
				_oMCA = new MachineConfigurationAnalyzer(this.patch.AppliesToConfigurations);

				// A forced run still creates _oMCA above, which later stages rely on, but leaves
				// currentState untouched.
				if (_bForceInstallation)
				{
					 //  Skipping the Requirements Checking because they forced the installation...
				}
				else
				{


					// An invalid configuration assigns currentState outright and skips every
					// product, which lets the equality test in the status chain recognise it.
					if (!_oMCA.IsMachineInAValidConfiguration())
					{
						logger.AddLogEntry("Machine is not in a valid configuration.", ENTRY_TYPE.FATAL_ERROR);
						currentState = CLIENT_MACHINE_STATE.machine_invalid_configuration;
					}
					else
					{
						//---------------------------------------------------------------------
						//	Determine Which Products Exist and
						//	Attempt to Evaluate the Requirements
						//---------------------------------------------------------------------
						foreach (Product product in this.patch.Products)
						{
							if (!product.Found)
							{
								logger.AddLogEntry("Product Not Found, Skipping Requirements Check for Product: " + product.Name, ENTRY_TYPE.STANDARD_MESSAGE);
							}
							else
							{
								foundProduct = true;

								logger.AddLogEntry("Product Found, Checking Requirements for Product: " + product.Name, ENTRY_TYPE.STANDARD_MESSAGE);

								// Runs only when the manifest declares a required version
								// substring and a product manifest path is found; product.Found is
								// already true here.
								if (this.patch.PMProductVersionsMustContain != "" &&
									StdLib.GetProductManifestPath() != "" &&
									product.Found)
								{
									logger.AddLogEntry("Verifying Product Manifest Contains Version Substring: " +
										this.patch.PMProductVersionsMustContain + " for product " + product.Name, ENTRY_TYPE.STANDARD_MESSAGE);

									if (!ProductManifestWriter.DoesApplicationVersionMeetRequirements(
										this.patch.SuiteName,
										this.patch.SuiteVersion,
										product.Name,
										this.patch.PMProductVersionsMustContain))
									{
										logger.AddLogEntry("Client machine failed Version Substring Check in Product Manifest!", ENTRY_TYPE.GENERAL_ERROR);
										currentState |= CLIENT_MACHINE_STATE.pm_product_version_failure;
									}
								}

								// Reset The Testing Variable Before Proceeding With New Product Patch Files                            
								testVar = CLIENT_MACHINE_STATE.is_undefined;

								foreach (PatchFile pf in product.Files)
								{
									logger.AddLogEntry("Checking Requirements for File " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);

									// Evaluate File Requirements
									if (pf.MinVersion != "" || pf.MaxVersion != "" || pf.MustExist)
									{
										// Alert User of Requirements
										if (pf.MinVersion != "")
										{
											logger.AddLogEntry("Check Minimum Version: " + pf.Target() + " against " + pf.MinVersion, ENTRY_TYPE.STANDARD_MESSAGE);
										}

										if (pf.MaxVersion != "")
										{
											logger.AddLogEntry("Check Maximum Version: " + pf.Target() + " against " + pf.MaxVersion, ENTRY_TYPE.STANDARD_MESSAGE);
										}

										if (pf.MustExist)
										{
											logger.AddLogEntry("Check For Existence: " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);
										}

										progressForm.SetMessage(Resources.Progress.STAGE_CHECKING_REQUIREMENTS,
													String.Format(Resources.Progress.ACTION_CHECKING_FILE_EXISTENCE, pf.Target()));

										myFilename = StrMan.ExpVar(pf.Target());

										// A required file that is absent sets only
										// file_is_missing, and no version test runs for it. An
										// absent file without MustExist sets nothing.
										if (pf.MustExist && !File.Exists(myFilename))
										{
											// If we get here its because this file cannot meet the requirements...
											logger.AddLogEntry("File does not exist on the client machine: " + pf.Target(), ENTRY_TYPE.GENERAL_ERROR);
											testVar |= CLIENT_MACHINE_STATE.file_is_missing;
										}
										else if (File.Exists(myFilename))
										{
											logger.AddLogEntry("File exists on the client machine: " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);

											// Get the Version Information First
											FileVersionInfo fvinfo = FileVersionInfo.GetVersionInfo(myFilename);
											Version currentVersion = new Version(
												fvinfo.FileMajorPart,
												fvinfo.FileMinorPart,
												fvinfo.FileBuildPart,
												fvinfo.FilePrivatePart);

											// Comparing with the source version decides up to date
											// versus outdated; an installed file newer than the
											// source sets neither flag here. new Version throws
											// unless SourceVersion has two to four numeric parts.
											if (pf.SourceExists() && currentVersion == new Version(pf.SourceVersion))
											{
												// File is Already Up to Date, No Update Necessary                                                    
												logger.AddLogEntry("Found file has same version as update file.  No update required for: " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);
												testVar |= CLIENT_MACHINE_STATE.file_is_up_to_date;
											}
											else if (pf.SourceExists() && currentVersion < new Version(pf.SourceVersion))
											{
												// File is Outdated, Update Necessary
												logger.AddLogEntry("Found file has a smaller version than the update file.  An update is required for: " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);
												testVar |= CLIENT_MACHINE_STATE.file_is_not_up_to_date;
											}

											logger.AddLogEntry("Found version of file: " + pf.Target() + " is " + currentVersion.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);

											if (pf.MinVersion != "")
											{
												progressForm.SetMessage(Resources.Progress.STAGE_CHECKING_REQUIREMENTS,
													String.Format(Resources.Progress.ACTION_CHECKING_MIN_VERSION, pf.Target(), pf.MinVersion));

												Version minVersion = new Version(pf.MinVersion);
												if (currentVersion < minVersion)
												{
													logger.AddLogEntry("Minimum version check failed for: " + pf.Target(), ENTRY_TYPE.GENERAL_ERROR);
													testVar |= CLIENT_MACHINE_STATE.file_is_too_old;
												}
												else
												{
													logger.AddLogEntry("Minimum version check succeeded for: " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);
													testVar |= CLIENT_MACHINE_STATE.file_meets_min_ver;
												}
											}

											if (pf.MaxVersion != "")
											{
												progressForm.SetMessage(Resources.Progress.STAGE_CHECKING_REQUIREMENTS,
													String.Format(Resources.Progress.ACTION_CHECKING_MAX_VERSION, pf.Target(), pf.MaxVersion));

												Version maxVersion = new Version(pf.MaxVersion);

												if ((maxVersion < currentVersion && pf.SourceExists() && currentVersion != new Version(pf.SourceVersion)) ||
														(maxVersion < currentVersion && !pf.SourceExists()))
												{
													logger.AddLogEntry("Maximum version check failed for: " + pf.Target(), ENTRY_TYPE.GENERAL_ERROR);
													testVar |= CLIENT_MACHINE_STATE.file_is_too_new;
												}
												else
												{
													// File is Not Too New!
													logger.AddLogEntry("Maximum version check succeeded for: " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);
													testVar |= CLIENT_MACHINE_STATE.file_meets_max_ver;
												}
											}
										}

										//Check to see if the client file matches the min and max version requirements but not the Files to be Installed list.
										//This should return true if the client file matches the requirements and also is not in the Files to be Installed list.
										if ((testVar & CLIENT_MACHINE_STATE.file_meets_min_ver) == CLIENT_MACHINE_STATE.file_meets_min_ver &&
												(testVar & CLIENT_MACHINE_STATE.file_meets_max_ver) == CLIENT_MACHINE_STATE.file_meets_max_ver &&
												(testVar & CLIENT_MACHINE_STATE.file_is_up_to_date) != CLIENT_MACHINE_STATE.file_is_up_to_date)
										{
											// Requires both the min and max flags already in
											// testVar and no up-to-date flag. A file with only one
											// bound reaches this only through another file of the
											// same product.
											testVar |= CLIENT_MACHINE_STATE.file_meets_ver_requirement;
										}

									} // end if
									else
									{
										mySource = StrMan.ExpVar(pf.Source());
										myFilename = StrMan.ExpVar(pf.Target());

										// When either the source or the target file is missing,
										// neither content nor date is compared and the file adds
										// no flag.
										if (File.Exists(mySource) && File.Exists(myFilename))
										{
											// Byte-identical files count as up to date whatever
											// their timestamps.
											if (StdLib.DoFilesMatch(mySource, myFilename))
											{
												// Files Match
												logger.AddLogEntry("Update file is binarily identical to existing file.  No update required for: " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);
												testVar |= CLIENT_MACHINE_STATE.file_is_up_to_date;
											}
											else
											{
												if (pf.IgnoreDateTimeCheck == false)
												{
													DateTime srcDateTime = System.IO.File.GetLastWriteTime(mySource);
													DateTime trgDateTime = System.IO.File.GetLastWriteTime(myFilename);
													int timeCompare = srcDateTime.CompareTo(trgDateTime);
													// Example: a source written later than the installed
													// file gives not up to date; an older source gives
													// file_is_too_new, which fails the requirements;
													// equal times with different content count as up to
													// date.
													if (timeCompare > 0)
													{
														// Source file is newer so an update is needed
														logger.AddLogEntry("Update file is newer than existing file.  File: " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);
														logger.AddLogEntry("Source File DateTime: " + srcDateTime.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
														logger.AddLogEntry("Target File DateTime: " + trgDateTime.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
														testVar |= CLIENT_MACHINE_STATE.file_is_not_up_to_date;
													}
													else if (timeCompare < 0)
													{
														// Source file is older so we don't want to update because the user might copy recently used files and place them over the top of a patch!
														logger.AddLogEntry("Update file is older than existing file.  File: " + pf.Target(), ENTRY_TYPE.GENERAL_ERROR);
														logger.AddLogEntry("Source File DateTime: " + srcDateTime.ToString(), ENTRY_TYPE.GENERAL_ERROR);
														logger.AddLogEntry("Target File DateTime: " + trgDateTime.ToString(), ENTRY_TYPE.GENERAL_ERROR);
														testVar |= CLIENT_MACHINE_STATE.file_is_too_new;
													}
													else
													{
														// Files are the Same!
														logger.AddLogEntry("Found file has same modification date as update file.  No update required for: " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);
														testVar |= CLIENT_MACHINE_STATE.file_is_up_to_date;
													}
												}
												else if (pf.IgnoreDateTimeCheck)
												{
													logger.AddLogEntry("Skipping date/time check on file: " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);
												}
											}

										} // end if(File.Exists(source) && File.Exists(mytarget) )

									} // end else !File.Exists(mytarget) || !File.Exists(mysource)

									// After Evaluating File Testing Variable Maintain State For Display Modes and Cancellation
									// File Requirements Evaluation Verified Minimum Version Requirements
									currentState |= testVar;
								} // foreach product.File 
							} // if(product.Found)
						} // foreach product

					} // end if/else Configuration
				} // end if _bForceInstallation


				//---------------------------------------------------------------
				//	Determine the Status of the Patch Installation
				//---------------------------------------------------------------

				if (_bForceInstallation) // skip the requirements and patch level checking
				{
					// A forced run bypasses the whole chain, so none of the failure branches below
					// can stop it.
					rslt = UPDATE_STATUS.requirements_met;
					logger.AddLogEntry("Forced installation indicated, skipping requirements check.", ENTRY_TYPE.STANDARD_MESSAGE);
				}
				else if (currentState == CLIENT_MACHINE_STATE.machine_invalid_configuration)
				{
					// Equality rather than a flag test works here because the
					// invalid-configuration path assigns currentState and adds nothing else.
					rslt = UPDATE_STATUS.no_products_installed;
					logger.AddLogEntry(String.Format(Errors.ERROR_NO_PRODUCTS_INSTALLED, patch.AppliesTo), ENTRY_TYPE.GENERAL_ERROR, Messages.ERROR_NO_PRODUCTS_INSTALLED_TITLE);
				}
				else if (foundProduct == false)
				{
					// The configuration is valid, but no product was found by its key file or by a
					// matching patch file.
					rslt = UPDATE_STATUS.no_products_installed;
					logger.AddLogEntry(String.Format(Errors.ERROR_NO_PRODUCTS_INSTALLED, patch.AppliesTo), ENTRY_TYPE.GENERAL_ERROR, Messages.ERROR_NO_PRODUCTS_INSTALLED_TITLE);
				}
				else if ((currentState & CLIENT_MACHINE_STATE.pm_product_version_failure) == CLIENT_MACHINE_STATE.pm_product_version_failure)
				{
					// Failure branches are tested in this order, so a product manifest failure is
					// reported even when files are also too old, too new or missing.
					rslt = UPDATE_STATUS.requirements_failed;
					logger.AddLogEntry("The required release was not found in the ProductManifest.xml.", ENTRY_TYPE.GENERAL_ERROR);
					logger.AddLogEntry(String.Format(Errors.ERROR_MACHINE_TOO_OLD, patch.AppliesTo), ENTRY_TYPE.GENERAL_ERROR, Messages.PATCH_WILL_NOT_BE_APPLIED);
				}
				else if ((currentState & CLIENT_MACHINE_STATE.file_is_too_old) == CLIENT_MACHINE_STATE.file_is_too_old)
				{
					rslt = UPDATE_STATUS.requirements_failed;
					logger.AddLogEntry("At least one file is too old for this update to be applied.", ENTRY_TYPE.GENERAL_ERROR);
					logger.AddLogEntry(String.Format(Errors.ERROR_MACHINE_TOO_OLD, this.patch.AppliesTo), ENTRY_TYPE.GENERAL_ERROR, Messages.PATCH_WILL_NOT_BE_APPLIED);
				}
				else if ((currentState & CLIENT_MACHINE_STATE.file_is_too_new) == CLIENT_MACHINE_STATE.file_is_too_new)
				{
					rslt = UPDATE_STATUS.requirements_failed;
					logger.AddLogEntry("At least one file is too new for this update to be applied.", ENTRY_TYPE.GENERAL_ERROR);
					logger.AddLogEntry(String.Format(Errors.ERROR_MACHINE_TOO_NEW, this.patch.AppliesTo), ENTRY_TYPE.GENERAL_ERROR, Messages.PATCH_WILL_NOT_BE_APPLIED);
				}
				else if ((currentState & CLIENT_MACHINE_STATE.file_is_missing) == CLIENT_MACHINE_STATE.file_is_missing)
				{
					rslt = UPDATE_STATUS.requirements_failed;
					logger.AddLogEntry("At least one file required for this update to be applied does not exist on the machine.", ENTRY_TYPE.GENERAL_ERROR);
					logger.AddLogEntry(String.Format(Errors.ERROR_MISSING_FILES, this.patch.AppliesTo), ENTRY_TYPE.GENERAL_ERROR, Messages.PATCH_WILL_NOT_BE_APPLIED);
				}
				else if (((currentState & CLIENT_MACHINE_STATE.file_meets_ver_requirement) == CLIENT_MACHINE_STATE.file_meets_ver_requirement ||
									(currentState & CLIENT_MACHINE_STATE.file_is_up_to_date) == CLIENT_MACHINE_STATE.file_is_up_to_date) &&
							System.IO.Directory.Exists(StrMan.ExpVar(patch.PatchBackupFolder)) == false)
				{
					//Verify code backup folder does not exist.  If folder does not exist then we can continue
					rslt = UPDATE_STATUS.requirements_met;
				}
				else if ((currentState & CLIENT_MACHINE_STATE.file_meets_ver_requirement) == CLIENT_MACHINE_STATE.file_meets_ver_requirement &&
						 (currentState & CLIENT_MACHINE_STATE.file_is_up_to_date) != CLIENT_MACHINE_STATE.file_is_up_to_date)
				{
					// Reached when the backup folder from an earlier run already exists, at least
					// one file meets its version range and none is up to date.
					rslt = UPDATE_STATUS.requirements_met;
				}

				else if ((currentState & CLIENT_MACHINE_STATE.file_meets_ver_requirement) != CLIENT_MACHINE_STATE.file_meets_ver_requirement &&
							(currentState & CLIENT_MACHINE_STATE.file_is_up_to_date) == CLIENT_MACHINE_STATE.file_is_up_to_date)
				{
					// Reached when no file meets a version range, at least one is up to date and a
					// backup folder exists. The user is asked whether to apply again; Yes or OK
					// continues, anything else cancels.
					DialogResult rtn = logger.AddLogEntry(String.Format(Errors.ERROR_UPDATE_APPLIED, this.patch.AppliesTo), ENTRY_TYPE.GENERAL_ERROR, Errors.ERROR_UPDATE_APPLIED_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (rtn == DialogResult.Yes || rtn == DialogResult.OK)
					{
						rslt = UPDATE_STATUS.requirements_met;
					}
					else
					{
						rslt = UPDATE_STATUS.update_cancelled;
					}
				}
				else if ((currentState & CLIENT_MACHINE_STATE.file_meets_ver_requirement) == CLIENT_MACHINE_STATE.file_meets_ver_requirement &&
							(currentState & CLIENT_MACHINE_STATE.file_is_up_to_date) == CLIENT_MACHINE_STATE.file_is_up_to_date &&
							(currentState & CLIENT_MACHINE_STATE.file_is_not_up_to_date) == CLIENT_MACHINE_STATE.file_is_not_up_to_date)
				{
					// Files meet their ranges and some are up to date while others are still
					// outdated, and a backup folder exists; this is reported as a partially
					// applied update.
					DialogResult rtn = logger.AddLogEntry(String.Format(Errors.ERROR_UPDATE_PARTIALLY_APPLIED, this.patch.AppliesTo), ENTRY_TYPE.GENERAL_ERROR, Errors.ERROR_UPDATE_APPLIED_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (rtn == DialogResult.Yes || rtn == DialogResult.OK)
					{
						rslt = UPDATE_STATUS.requirements_met;
					}
					else
					{
						rslt = UPDATE_STATUS.update_cancelled;
					}
				}
				else if ((currentState & CLIENT_MACHINE_STATE.file_meets_ver_requirement) == CLIENT_MACHINE_STATE.file_meets_ver_requirement &&
							(currentState & CLIENT_MACHINE_STATE.file_is_up_to_date) == CLIENT_MACHINE_STATE.file_is_up_to_date &&
							(currentState & CLIENT_MACHINE_STATE.file_is_not_up_to_date) != CLIENT_MACHINE_STATE.file_is_not_up_to_date)
				{
					// Same as the previous case but with nothing outdated, so it is reported as
					// already applied.
					DialogResult rtn = logger.AddLogEntry(
						String.Format(Errors.ERROR_UPDATE_APPLIED, this.patch.AppliesTo), ENTRY_TYPE.GENERAL_ERROR,
						Errors.ERROR_UPDATE_APPLIED_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (rtn == DialogResult.Yes || rtn == DialogResult.OK)
					{
						rslt = UPDATE_STATUS.requirements_met;
					}
					else
					{
						rslt = UPDATE_STATUS.update_cancelled;
					}
				}
				else
				{
					// Also reached by a state holding neither file_meets_ver_requirement nor
					// file_is_up_to_date. Examples: only file_is_not_up_to_date from newer-dated
					// sources, or no flags at all when the found products list no files.
					logger.AddLogEntry("The update was unable to determine the machine's configuration.  The installation has been cancelled.", ENTRY_TYPE.GENERAL_ERROR);
					rslt = UPDATE_STATUS.update_cancelled;
				}

			} // end try
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in DoesMachineMeetRequirements() - " + Errors.ERROR_CHECKING_REQUIREMENTS + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_CHECKING_REQUIREMENTS, ex);
			}

			// Logged only when no exception occurred. A forced run logs the initial undefined
			// state.
			logger.AddLogEntry("Client machine state has been determined to be: " + currentState.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);

			return rslt;
		}


		/// <summary>
		/// Stops each installed service flagged Stop, for found products only. The first failure is
		/// rethrown, ending the stage at that service.
		/// </summary>
		private void StopServices()
		{
			try
			{
				foreach (Product product in this.patch.Products)
				{
					if (product.Found)
					{
						foreach (Service service in product.Services)
						{
							if (service.Installed && service.Stop)
							{
								progressForm.IncrementProgress(Resources.Progress.STAGE_STOPPING_SERVICES,
									String.Format(Resources.Progress.ACTION_STOPPING_SERVICE, service.Name));
								logger.AddLogEntry("Stopping Service: " + service.Name, ENTRY_TYPE.STANDARD_MESSAGE);
								service.StopService();
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in StopServices() - " + Errors.ERROR_STOPPING_SERVICE_1 + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_STOPPING_SERVICE_1, ex);
			}
		}



		/// <summary>
		/// Starts installed services flagged Restart. It runs after InstallServices, so reinstalled
		/// services are included once they report Installed.
		/// </summary>
		private void StartServices()
		{
			try
			{
				foreach (Product product in this.patch.Products)
				{
					if (product.Found)
					{
						foreach (Service service in product.Services)
						{
							if (service.Installed && service.Restart)
							{
								progressForm.IncrementProgress(Resources.Progress.STAGE_STARTING_SERVICES,
									String.Format(Resources.Progress.ACTION_STARTING_SERVICE, service.Name));
								logger.AddLogEntry("Starting Service: " + service.Name, ENTRY_TYPE.STANDARD_MESSAGE);
								service.StartService();
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in StartServices() - " + Errors.ERROR_STARTING_SERVICE_1 + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_STARTING_SERVICE_1, ex);
			}
		}

		/// <summary>
		/// Runs every registry action of each found product in list order, logging its fields
		/// first. Unlike ReadRegistryValues, a failing action stops the stage.
		/// </summary>
		private void ApplyingRegistryActions()
		{
			try
			{
				foreach (Product product in this.patch.Products)
				{
					if (product.Found)
					{
						foreach (RegistryAction ra in product.RegistryActions)
						{
							this.progressForm.IncrementProgress(
								Resources.Progress.STAGE_APPLYING_REGISTRY_ACTION,
								String.Format(Resources.Progress.ACTION_APPLYING_REGISTRY_ACTION, ra.Action));

							logger.AddLogEntry("Performing RegistryAction:", ENTRY_TYPE.STANDARD_MESSAGE);
							logger.AddLogEntry("      Action = " + ra.Action, ENTRY_TYPE.STANDARD_MESSAGE);
							logger.AddLogEntry("     BaseKey = " + ra.BaseKey, ENTRY_TYPE.STANDARD_MESSAGE);
							logger.AddLogEntry("      SubKey = " + ra.SubKey, ENTRY_TYPE.STANDARD_MESSAGE);
							logger.AddLogEntry("   ValueName = " + ra.ValueName, ENTRY_TYPE.STANDARD_MESSAGE);
							logger.AddLogEntry("   ValueData = " + ra.ValueData, ENTRY_TYPE.STANDARD_MESSAGE);
							ra.PerformAction();
						}
					}
				}
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in ApplyingRegistryActions() - " + Errors.ERROR_APPLYING_REGISTRY_ACTION_1 + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_APPLYING_REGISTRY_ACTION_1, ex);
			}
		}


		/// <summary>
		/// Uninstalls installed services flagged UnInstall; by now StopServices has stopped the
		/// ones flagged Stop.
		/// </summary>
		private void UninstallServices()
		{
			try
			{
				foreach (Product product in this.patch.Products)
				{
					if (product.Found)
					{
						foreach (Service service in product.Services)
						{
							if (service.Installed && service.UnInstall)
							{
								progressForm.IncrementProgress(
									Resources.Progress.STAGE_UNINSTALL_SERVICES,
									String.Format(Resources.Progress.ACTION_UNINSTALLING_SERVICE, service.Name));
								logger.AddLogEntry("Uninstalling Service: " + service.Name, ENTRY_TYPE.STANDARD_MESSAGE);
								service.Uninstall();
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in UninstallServices() - " + Errors.ERROR_UNINSTALL_SERVICE_1 + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_UNINSTALL_SERVICE_1, ex);
			}
		}


		/// <summary>
		/// Installs every service flagged ReInstall for found products, whether or not it is
		/// currently installed, since UninstallServices may have just removed it.
		/// </summary>
		private void InstallServices()
		{
			try
			{
				foreach (Product product in this.patch.Products)
				{
					if (product.Found)
					{
						foreach (Service service in product.Services)
						{
							if (service.ReInstall)
							{
								progressForm.IncrementProgress(
									Resources.Progress.STAGE_INSTALLING_SERVICES,
									String.Format(Resources.Progress.ACTION_INSTALLING_SERVICE, service.Name));
								logger.AddLogEntry("Installing Service: " + service.Name, ENTRY_TYPE.STANDARD_MESSAGE);
								service.Install();
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in InstallServices() - " + Errors.ERROR_INSTALLING_SERVICE_1 + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_INSTALLING_SERVICE_1, ex);
			}
		}


		/// <summary>
		/// Rebuilds the updates folder from scratch with a copy of every patch file of every
		/// product, found or not, placed in the file's BackupFolder subfolder. Embedded names put
		/// the country code between folder and file with dots and have no fallback. File paths use
		/// a country subfolder and fall back to the default source when that file is missing.
		/// </summary>
		private void PopulateUpdatesFolder()
		{
			try
			{
				string target = "";
				string source = "";
				string backupDir = "";

				// First Determine if the Updates Folder Exists, if so delete it!

				string updatesDir = StrMan.ExpVar(this.patch.PatchUpdatesFolder);

				// The recursive delete removes leftovers from an earlier run, so afterwards the
				// folder holds only this run's files.
				if (Directory.Exists(updatesDir)) Directory.Delete(updatesDir, true);

				if (!Directory.Exists(updatesDir))
					Directory.CreateDirectory(updatesDir);

				foreach (Product product in this.patch.Products)
				{
					progressForm.IncrementProgress(Resources.Progress.STAGE_POPULATING_UPDATE_FOLDER,
						String.Format(Resources.Progress.ACTION_POPULATING_UPDATE_FOLDER,
						this.patch.PatchUpdatesFolder, "All Files"));

					foreach (PatchFile pf in product.Files)
					{
						progressForm.IncrementProgress(Resources.Progress.STAGE_POPULATING_UPDATE_FOLDER,
							String.Format(Resources.Progress.ACTION_POPULATING_UPDATE_FOLDER,
							this.patch.PatchUpdatesFolder, pf.Target()));

						backupDir = Path.Combine(updatesDir, pf.BackupFolder);
						target = Path.Combine(backupDir, pf.TargetFile);

						if (pf.SourceType == PF_SOURCE_TYPE.EMBEDDED)
						{
							logger.AddLogEntry("Deploying file to Updates Folder: " + target, ENTRY_TYPE.STANDARD_MESSAGE);
							// This deploys the file from the Embedded Resource to the target
							if (this.CountryCode == COUNTRY_CODE.en_us || !pf.IsCountrySpecific)
							{
								source = pf.Source();
							}
							else
							{
								// Example with country en_can: SourceFolder F and SourceFile x.dll
								// give the resource name F.en_can.x.dll.
								source = pf.SourceFolder + "." + this.CountryCode.ToString() + "." + pf.SourceFile;
							}
							EmbeddedResourceDeployer.DeployFile(source, target , true);
						}
						else if (pf.SourceType == PF_SOURCE_TYPE.LOCAL || pf.SourceType == PF_SOURCE_TYPE.NETWORK)
						{
							logger.AddLogEntry("Deploying file to Updates Folder: " + target, ENTRY_TYPE.STANDARD_MESSAGE);

							if (this.CountryCode == COUNTRY_CODE.en_us || !pf.IsCountrySpecific)
							{
								source = StrMan.ExpVar(pf.Source());
							}
							else
							{
								// Example with country en_aus: SourceFolder D and file x.dll give
								// D\en_aus\x.dll. If that file does not exist, the default
								// expanded source is used.
								source = StrMan.ExpVar(pf.SourceFolder) + @"\" + this.CountryCode.ToString() + @"\" + pf.SourceFile;
								if (!System.IO.File.Exists(source))
									source = StrMan.ExpVar(pf.Source());
							}

							// The second argument is the destination folder, so the copy keeps the
							// source file's name.
							StdLib.CopyFile(source, backupDir);
						} // end else-if
					} // end foreach PatchFile in PatchFiles						

				} // end foreach(Product in Patch.Product)
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in PopulateUpdatesFolder() - " + Errors.ERROR_POPULATING_UPDATES_FOLDER + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_POPULATING_UPDATES_FOLDER, ex);
			}
		}

		/// <summary>
		/// Copies the product manifest, and each existing target with its Backup flag set, into the
		/// backup folder under the file's BackupFolder subfolder; this covers every product, found
		/// or not. An existing backup is kept, so a rerun preserves the copy from the first run
		/// rather than overwriting it with files that run may have replaced.
		/// </summary>
		private void BackupFiles()
		{
			try
			{
				string destination = "";
				string myproductmanifestpath = StdLib.GetProductManifestPath();

				string backupDir = StrMan.ExpVar(this.patch.PatchBackupFolder);
				if (!Directory.Exists(backupDir)) Directory.CreateDirectory(backupDir);

				if (myproductmanifestpath != "")
				{
					logger.AddLogEntry("Backing up Product Manifest:  " + myproductmanifestpath, ENTRY_TYPE.STANDARD_MESSAGE);
					StdLib.CopyFile(myproductmanifestpath, backupDir);
				}

				foreach (Product product in this.patch.Products)
				{
					progressForm.IncrementProgress(Resources.Progress.STAGE_BACKINGUP_FILES,
						String.Format(Resources.Progress.ACTION_BACKING_UP_PRODUCT, product.Name));

					foreach (PatchFile pf in product.Files)
					{
						progressForm.IncrementProgress(Resources.Progress.STAGE_BACKINGUP_FILES,
							String.Format(Resources.Progress.ACTION_BACKING_UP_FILE, pf.Target()));

						// Targets that do not exist yet have nothing to back up. RollBack only
						// copies backups back, so such newly added files stay in place after a
						// rollback.
						if (File.Exists(StrMan.ExpVar(pf.Target())) && pf.Backup)
						{
							destination = Path.Combine(backupDir, pf.BackupFolder);
							if (!File.Exists(StrMan.ExpVar(Path.Combine(destination, pf.TargetFile))))
							{
								logger.AddLogEntry("Backing up file: " + pf.Target() + " to " + pf.BackupFolder, ENTRY_TYPE.STANDARD_MESSAGE);
								StdLib.CopyFile(StrMan.ExpVar(pf.Target()), destination);
							}
							else
							{
								logger.AddLogEntry("Skipping file backup, already exists in backup folder: " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);
							}
						}
					} // end foreach(PatchFile pf IN Product.PatchFiles)

				} // end foreach(Product in this.Patch.Products)
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in BackupFiles() - " + Errors.ERROR_BACKINGUP_FILES + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_BACKINGUP_FILES, ex);
			}

		} // end BackupFiles()


		/// <summary>
		/// Installs each file of each found product whose target folder already exists, following
		/// DeployOnlyIfFound and the per-file date check, and sets Deployed on success so RollBack
		/// knows which targets to restore. Embedded files deploy regardless of configuration. Local
		/// and network files also need the machine to match the file's AppliesToConfigurations.
		/// </summary>
		private void DeployFiles()
		{
			try
			{
				bool skipTest;
				string source = "";
				DateTime srcTime, trgTime;
				MachineConfigurationAnalyzer mca = new MachineConfigurationAnalyzer();

				foreach (Product product in this.patch.Products)
				{
					if (product.Found)
					{
						progressForm.IncrementProgress(Resources.Progress.STAGE_DEPLOYING_FILES,
							String.Format(Resources.Progress.ACTION_DEPLOYING_PRODUCT, product.Name));

						foreach (PatchFile pf in product.Files)
						{
							// Target folders are never created here. A file whose folder is
							// missing is skipped silently and stays undeployed.
							if (Directory.Exists(Path.GetDirectoryName(StrMan.ExpVar(pf.Target()))))
							{
								progressForm.IncrementProgress(Resources.Progress.STAGE_DEPLOYING_FILES,
									String.Format(Resources.Progress.ACTION_DEPLOYING_FILE, pf.Target()));

								// DeployOnlyIfFound limits the file to machines where the target
								// already exists; otherwise the file deploys whether or not the
								// target exists.
								if ((File.Exists(StrMan.ExpVar(pf.Target())) && pf.DeployOnlyIfFound == true) ||
										pf.DeployOnlyIfFound == false)
								{
									skipTest = false;

									// added 01/18/05
									if (pf.IgnoreDateTimeCheck == false &&
											File.Exists(StrMan.ExpVar(pf.Source())) &&
											File.Exists(StrMan.ExpVar(pf.Target())))
									{
										if (CountryCode == COUNTRY_CODE.en_us || !pf.IsCountrySpecific)
										{
											srcTime = System.IO.File.GetLastWriteTime(StrMan.ExpVar(pf.Source()));
										}
										else
										{
											source = StrMan.ExpVar(pf.SourceFolder) + @"\" + this.CountryCode.ToString() + @"\" + pf.SourceFile;
											if (!System.IO.File.Exists(source))
												source = StrMan.ExpVar(pf.Source());
											srcTime = System.IO.File.GetLastWriteTime(StrMan.ExpVar(source));
										}
										trgTime = System.IO.File.GetLastWriteTime(StrMan.ExpVar(pf.Target()));
										// Skips only when the source is strictly older, so equal
										// timestamps still deploy. Example: source 10:00 and
										// target 10:05 is skipped; both 10:00 is deployed.
										skipTest = (srcTime.CompareTo(trgTime) < 0);

										if (skipTest == true)
										{
											logger.AddLogEntry("Source file is older to or equal to the target, not deploying " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);
											logger.AddLogEntry("Source file date: " + srcTime.ToString() + "   Target file date: " + trgTime.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
										}
									}

									// An embedded file deploys unless the date test skipped it.
									// For such files, the test applies only when the expanded
									// source name also exists as a file on disk.
									if (pf.SourceType == PF_SOURCE_TYPE.EMBEDDED && !skipTest)
									{
										// This deploys the file from the Embedded Resource to the target
										if (this.CountryCode == COUNTRY_CODE.en_us || !pf.IsCountrySpecific)
										{
											source = pf.Source();
										}
										else
										{
											source = pf.SourceFolder + "." + this.CountryCode.ToString() + "." + pf.SourceFile;
										}
										// Any existing copy is written over; DeployOnlyIfFound
										// was already checked above.
										EmbeddedResourceDeployer.DeployFile(source,
											StrMan.ExpVar(pf.Target()),
											true);

										// Indicate Success!
										pf.Deployed = true;
									}
									else if (pf.SourceType == PF_SOURCE_TYPE.LOCAL ||
											pf.SourceType == PF_SOURCE_TYPE.NETWORK)
									{
										if (!skipTest)
										{
											// This copies the file from a local location to the target
											if (CountryCode == COUNTRY_CODE.en_us || !pf.IsCountrySpecific)
											{
												source = StrMan.ExpVar(pf.Source());
											}
											else
											{
												source = StrMan.ExpVar(pf.SourceFolder) + @"\" + CountryCode.ToString() + @"\" + pf.SourceFile;
												if (!System.IO.File.Exists(source))
													source = StrMan.ExpVar(pf.Source());
											}

											// Configuration is checked for each file against its
											// own AppliesToConfigurations, using a fresh analyzer
											// rather than _oMCA.
											if (mca.IsMachineInAValidConfiguration(pf.AppliesToConfigurations))
											{
												logger.AddLogEntry("Deploying file: " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);
												StdLib.CopyFile(source, StrMan.ExpVar(pf.TargetFolder));

												// Indicate Success!
												pf.Deployed = true;
											}
											else
											{
												logger.AddLogEntry("Machine not in required configuration, not deploying: " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);
											}
										}

									}
								}
							}
						} // end foreach(PatchFile pf)						

					} // end if(product.Found)
				} // foreach(Product product)
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in DeployFiles() - " + Errors.ERROR_DEPLOYING_FILES + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_DEPLOYING_FILES, ex);
			}
		} // end DeployFiles


		/// <summary>
		/// Runs regsvr32 silently for each existing target flagged ComRegister in found products,
		/// one process at a time, waiting for each to exit. Only a failure to launch the process
		/// reaches the catch; the exit code is not read.
		/// </summary>
		private void RegisterComFiles()
		{
			try
			{
				foreach (Product product in this.patch.Products)
				{
					if (product.Found)
					{
						progressForm.IncrementProgress(Resources.Progress.STAGE_REGISTERING_COM_FILES,
							String.Format(Resources.Progress.ACTION_REGISTERING_COM_FILES, product.Name));

						foreach (PatchFile pf in product.Files)
						{
							if (File.Exists(StrMan.ExpVar(pf.Target())) && pf.ComRegister)
							{
								progressForm.IncrementProgress(Resources.Progress.STAGE_REGISTERING_COM_FILES,
									String.Format(Resources.Progress.ACTION_REGISTERING_COM_FILE, pf.Target()));

								Process proc = new Process();
								proc.StartInfo.FileName = "regsvr32.exe";
								// The quotes keep a path containing spaces as a single argument.
								proc.StartInfo.Arguments = "/s \"" + StrMan.ExpVar(pf.Target()) + "\"";
								proc.StartInfo.UseShellExecute = false;
								proc.StartInfo.RedirectStandardOutput = true;
								proc.Start();
								proc.WaitForExit();
								proc.Dispose();
								logger.AddLogEntry("Registering COM file: " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);
							}
						} // end foreach(PatchFile pf)
					} // end if(Product.Found)
				} // end foreach(Product product)
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in RegisterComFiles() - " + Errors.ERROR_REGISTERING_COM_FILES + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_REGISTERING_COM_FILES, ex);
			} // end catch(Exception ex)
		}


		/// <summary>
		/// Adds each existing target flagged GACInstall to the global assembly cache through
		/// System.EnterpriseServices.Internal.Publish, created once when first needed. The first
		/// failure stops the stage.
		/// </summary>
		private void InstallGACFiles()
		{
			try
			{
				Publish p = null;

				foreach (Product product in this.patch.Products)
				{
					if (product.Found)
					{
						// GAC files to be installed
						progressForm.IncrementProgress(Resources.Progress.STAGE_INSTALLING_GAC_FILES,
							String.Format(Resources.Progress.ACTION_INSTALLING_GAC_FILES, product.Name));

						foreach (PatchFile pf in product.Files)
						{
							if (File.Exists(StrMan.ExpVar(pf.Target())) && pf.GACInstall)
							{
								progressForm.IncrementProgress(Resources.Progress.STAGE_INSTALLING_GAC_FILES,
									String.Format(Resources.Progress.ACTION_INSTALLING_GAC_FILE, pf.Target()));

								logger.AddLogEntry("Installing file in GAC: " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);
								if (p == null)
								{
									p = new Publish();
								}
								p.GacInstall(StrMan.ExpVar(pf.Target()));
							}
						} // end foreach(PatchFile pf)
					} // end if(Product.Found)
				} // end foreach(Product product)
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in RegisterGACFiles() - " + Errors.ERROR_INSTALLING_GAC_FILES + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_INSTALLING_GAC_FILES, ex);
			} // end catch
		}


		/// <summary>
		/// Registers existing targets flagged RegisterAssembly through Publish.RegisterAssembly.
		/// Per-file exceptions are logged and skipped, and the outer catch also only logs, so this
		/// stage never throws and never triggers RollBack.
		/// </summary>
		private void RegisterAssemblies()
		{
			try
			{
				Publish p = null;
				foreach (Product product in this.patch.Products)
				{
					if (product.Found)
					{
						// Register Dot Net Assembly files
						progressForm.IncrementProgress(Resources.Progress.STAGE_REGISTERING_ASSEMBLY_FILES,
							String.Format(Resources.Progress.ACTION_REGISTERING_ASSEMBLY_FILES, product.Name));

						foreach (PatchFile pf in product.Files)
						{
							if (File.Exists(StrMan.ExpVar(pf.Target())) && pf.RegisterAssembly)
							{
								progressForm.IncrementProgress(Resources.Progress.STAGE_REGISTERING_ASSEMBLY_FILES,
									String.Format(Resources.Progress.ACTION_REGISTERING_ASSEMBLY_FILE, pf.Target()));

								logger.AddLogEntry("Registering .NET Assembly: " + pf.Target(), ENTRY_TYPE.STANDARD_MESSAGE);
								if (p == null)
								{
									p = new Publish();
								}

								// Register Assemblies can throw an exception here if the assembly is already registered but 
								// we're ignoring that here
								try
								{
									p.RegisterAssembly(StrMan.ExpVar(pf.Target()));
								}
								catch (Exception ex)
								{
									logger.AddLogEntry("Exception Caught in RegisterAssemblies.RegisterAssembly() - " + Errors.ERROR_REGISTERING_ASSEMBLY_FILES + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
								}
							}
						} // end foreach(PatchFile pf)
					} // end if(Product.Found)
				} // end foreach(Product product)
			} // end try
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in RegisterAssemblies() - " + Errors.ERROR_REGISTERING_ASSEMBLY_FILES + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
			}
		}


		/// <summary>
		/// Runs only when _oMCA reports an ACC_SERVER or ESTIMATING machine and that name appears
		/// as a substring of the analyzer's AppliesToConfigurations. For each .scr file of a found
		/// product whose new target and backup copy both exist, ScreenFile carries activation data
		/// from the backup folder into the newly deployed screen file.
		/// </summary>
		private void TransferScreenFileActivation()
		{
			try
			{
				if ((_oMCA.tcACC_SERVER() && _oMCA.AppliesToConfigurations.IndexOf("ACC_SERVER") != -1) ||
					(_oMCA.tcESTIMATING() && _oMCA.AppliesToConfigurations.IndexOf("ESTIMATING") != -1))
				{
					foreach (Product product in this.patch.Products)
					{
						if (product.Found)
						{
							this.progressForm.IncrementProgress(Resources.Progress.STAGE_TRANSFERING_SCREENFILE_ACTIVATION, "");

							// Screen File Activation
							foreach (PatchFile pf in product.Files)
							{
								if (pf.SourceFile.ToLower().EndsWith(".scr"))
								{
									// The backup path is built from the backup folder, the file's
									// BackupFolder and its SourceFile name.
									string backupFile = StrMan.ExpVar(patch.PatchBackupFolder);
									backupFile = Path.Combine(backupFile, pf.BackupFolder);
									backupFile = Path.Combine(backupFile, pf.SourceFile);
									string targetFile = StrMan.ExpVar(pf.Target());

									if (File.Exists(targetFile) && File.Exists(backupFile))
									{
										progressForm.IncrementProgress(Resources.Progress.STAGE_TRANSFERING_SCREENFILE_ACTIVATION, String.Format(Resources.Progress.ACTION_TRANSFERING_SCREENFILE_ACTIVATION, pf.Target()));
										logger.AddLogEntry("Transferring screen file information from: " + backupFile + " to " + targetFile, ENTRY_TYPE.STANDARD_MESSAGE);
										ScreenFile sf = new ScreenFile(targetFile, StrMan.ExpVar(Path.Combine(this.registry.LocalApplicationDataDirectory, "Accounting")), Path.GetFileNameWithoutExtension(pf.TargetFile));
										sf.TransferActivationInformation(Path.GetFileNameWithoutExtension(pf.TargetFile), Path.Combine(StrMan.ExpVar(patch.PatchBackupFolder), pf.BackupFolder));
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in TransferScreenFileActivation() - " + Errors.FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_1 + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_1, ex);
			}
		}

		/// <summary>
		/// Acts only on an ACC_SERVER machine that has an Accounting\Wininst folder. It clears that
		/// folder's .dct files, copies back the backed-up originals of dictionary targets, runs the
		/// native updater and, on success, clears the .dct files again. A return of 0 becomes
		/// ERROR_DICT_CANNOT_UPGRADE, which is then wrapped as ERROR_UPDATING_DICT_FILES.
		/// </summary>
		public void UpdateDictionaries()
		{
			// Only delete dictionaries if they currently exist:
			try
			{
				if (_oMCA.tcACC_SERVER() && Directory.Exists(Path.Combine(this.registry.ApplicationDataDirectory, @"Accounting\Wininst")))
				{
					logger.AddLogEntry("Deleting dictionary files found in Wininst folder.", ENTRY_TYPE.STANDARD_MESSAGE);
					StdLib.CleanFolderByExtension(Path.Combine(this.registry.ApplicationDataDirectory, @"Accounting\Wininst"), "*.dct");

					//check for .dct files indicate in the update that are not deployed to the wininst folder.  Copy them from the existing folder to the updated folder
					foreach (Product product in this.patch.Products)
					{
						if (product.Found)
						{
							foreach (PatchFile pf in product.Files)
							{
								if (pf.TargetExists())
								{
									FileInfo fi = new FileInfo(pf.Target());

									// Only dictionary targets with an empty BackupFolder are
									// copied, so Path.Combine leaves the source at the root of the
									// backup folder.
									if (fi.Extension.ToLower() == ".dct" && pf.BackupFolder == "")  // If the dictionary is already deployed to Wininst, don't bother copying it again
									{
										// This means we're not deploying a new version of the dct file to the wininst and it needs to be copied
										logger.AddLogEntry("Copying original dictionary file to Wininst folder: " + pf.TargetFile, ENTRY_TYPE.STANDARD_MESSAGE);
										StdLib.CopyFile(StrMan.ExpVar(Path.Combine(Path.Combine(this.patch.PatchBackupFolder, pf.BackupFolder), pf.TargetFile)), Path.Combine(this.registry.ApplicationDataDirectory, @"Accounting\Wininst"));
									}
								}
							}
						}
					}

					// Update Dictionary Files
					logger.AddLogEntry("Updating dictionary files.", ENTRY_TYPE.STANDARD_MESSAGE);
					// Any nonzero short means success.
					if (PatchEngine.UpdateDictionaryFiles() == 0)
					{
						// Failure...
						throw new ApplicationException(Errors.ERROR_DICT_CANNOT_UPGRADE);
					}
					else
					{
						// Success!  Delete Dictionaries from the Wininst folder
						logger.AddLogEntry("Deleting dictionary files found in Wininst folder.", ENTRY_TYPE.STANDARD_MESSAGE);
						StdLib.CleanFolderByExtension(Path.Combine(this.registry.ApplicationDataDirectory, @"Accounting\Wininst"), "*.dct");
					}
				}
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in UpdateDictionaries() - " + Errors.ERROR_UPDATING_DICT_FILES + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_UPDATING_DICT_FILES, ex);
			} // end catch
		}


		/// <summary>
		/// Does nothing when no product manifest path is found. Otherwise it records the
		/// SIM-managed product version, then each found product's name and versions, then the patch
		/// version for the associated applications. That last update happens only when the manifest
		/// lists at least one product.
		/// </summary>
		private void UpdateProductManifestXML()
		{
			if (StdLib.GetProductManifestPath() == "") return;

			progressForm.IncrementProgress(Resources.Progress.STAGE_UPDATING_PRODUCTMANIFEST, "");

			try
			{
				ProductManifestWriter.UpdateSIMVersion(this.patch.SuiteName, this.patch.SuiteVersion, this.patch.SIMManagedProductName, this.patch.SIMManagedProductVersion);

				// Attempt to lazy load the product name and its version into the manifest
				Product prod = null;
				foreach (Product product in patch.Products)
				{
					if (product.Found)
					{
						logger.AddLogEntry("Updating ProductManifest.xml file: " + this.patch.SuiteName + ", " + this.patch.SuiteVersion + ", " + product.Name + ", " + product.ProductManifestVersion + ", " + product.Version, ENTRY_TYPE.STANDARD_MESSAGE);
						ProductManifestWriter.UpdateManifest(this.patch.SuiteName, this.patch.SuiteVersion, product.Name, product.ProductManifestVersion, product.Version);
					}

					// prod ends as the last product in the list, found or not. Below, only whether
					// it is null is used.
					prod = product; // since we're going to use the last product in the list...
				}

				// Bug Fix Adding Lazy Load Ability On Successfully Completed Installs Only
				// The last product should be what is assigned to the pseudo-product that
				// will be used for tracking client-based servcie packs at the suite level.
				if (prod != null)
				{
					logger.AddLogEntry("Updating ProductManifest.xml file for applications: " + this.patch.AssociatedApplications, ENTRY_TYPE.STANDARD_MESSAGE);
					ProductManifestWriter.UpdateManifest(this.patch.SuiteName, this.patch.SuiteVersion, this.patch.PatchVersion, this.patch.AssociatedApplications);
				}
			} // end try
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in UpdateProductManifestXML() - " + Errors.ERROR_UPDATING_PRODUCTMANIFEST + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_UPDATING_PRODUCTMANIFEST, ex);
			} // end catch(Exception ex)

			return;
		}


		/// <summary>
		/// Writes "&lt;patch name&gt; MANIFEST.txt" with description, version, suite build and the
		/// local date and time, replacing any earlier file of that name. It writes nothing when the
		/// folder does not exist.
		/// </summary>
		private void WriteManifestTXT(string WriteToPath)
		{
			progressForm.IncrementProgress(Resources.Progress.STAGE_WRITING_MANIFESTTXT, "");

			try
			{
				if (Directory.Exists(WriteToPath))
				{
					logger.AddLogEntry("Writing Manifest.txt: " + Path.Combine(WriteToPath, this.patch.Name + " MANIFEST.txt"), ENTRY_TYPE.STANDARD_MESSAGE);
					TextWriter outfileManifest = new StreamWriter(Path.Combine(WriteToPath, this.patch.Name + " MANIFEST.txt"));

					// Output Major Version Information

					outfileManifest.WriteLine("Patch Description: " + this.patch.Description);
					outfileManifest.WriteLine("Version:" + this.patch.PatchVersion);
					outfileManifest.WriteLine("Suite Build Version: " + this.patch.PatchSuiteBuild);
					outfileManifest.WriteLine("Last Applied on: " + DateTime.Now.ToLongDateString() + " at " + DateTime.Now.ToLongTimeString());

					outfileManifest.Close();
				}
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in WriteManifestTXT() - " + Errors.ERROR_WRITING_MANIFESTTXT + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_WRITING_MANIFESTTXT, ex);
			}
		}

		/// <summary>
		/// Returns en_us unless the application data directory has an Accounting\Screen folder and
		/// the first matching .scr patch file reports Australia or Canada. If both flags were true,
		/// Canada wins because it is tested last.
		/// </summary>
		private COUNTRY_CODE DetermineCountryCode()
		{
			COUNTRY_CODE rslt = COUNTRY_CODE.en_us;
			try
			{
				if (System.IO.Directory.Exists(System.IO.Path.Combine(this.registry.ApplicationDataDirectory, @"Accounting\Screen")))
				{
					// let's use a user.scr file for a country code query
					PatchFile userscr = null;
					foreach(Product product in this.patch.Products)
					{
						foreach (PatchFile pf in product.Files)
						{
							// The name length must exceed 5, so a five-character name such as
							// a.scr is ignored; user.scr (8 characters) passes, and its last four
							// characters match .scr ignoring case.
							if (5 < pf.TargetFile.Length && pf.TargetFile.Substring(pf.TargetFile.Length - 4, 4).ToLower() == ".scr")
							{
								// A file counts if it exists at the expanded target or inside the
								// Screen folder. The first such file ends both loops.
								if(File.Exists(StrMan.ExpVar(pf.Target())) ||
									System.IO.File.Exists(Path.Combine(this.registry.ApplicationDataDirectory, @"Accounting\Screen\" + pf.TargetFile)))
								{
									userscr = pf;
									logger.AddLogEntry("Found screen file for country code analysis: " + StrMan.ExpandVariables(pf.Target()), ENTRY_TYPE.STANDARD_MESSAGE);
									break;
								}
							}
						}
						if(userscr != null) break;
					} // end foreach(Product product)

					if(userscr != null)
					{
						// Drops the four-character extension, so user.scr becomes user.
						string scrname = userscr.TargetFile.Substring(0, userscr.TargetFile.Length - 4);
						ScreenFile sf = new ScreenFile(StrMan.ExpVar(userscr.Target()), StrMan.ExpVar( Path.Combine(this.registry.ApplicationDataDirectory, @"Accounting")), scrname);
						if (sf.IsCountryCodeAustralia)
						{
							rslt = COUNTRY_CODE.en_aus;
						}
						if (sf.IsCountryCodeCanada)
						{
							rslt = COUNTRY_CODE.en_can;
						}

						logger.AddLogEntry("Country code being set to: " + rslt.ToString(), ENTRY_TYPE.STANDARD_MESSAGE);
					}

				} // end if(Directory.Exists(ApplicationDataDirectory\Accounting\Screen))
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in DetermineCountryCode() - " + Errors.ERROR_DETERMINING_COUNTRY_CODE + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_DETERMINING_COUNTRY_CODE, ex);
			}

			return rslt;
		}



		/// <summary>
		/// Undoes a failed run in three passes. First it restores the product manifest, stops
		/// installed services and uninstalls those this run reinstalled. Then it copies backups
		/// over each deployed target. Finally it reinstalls services this run uninstalled and
		/// starts those it stopped. Any exception ends the remaining passes and is rethrown
		/// wrapped; the constructor swallows it.
		/// </summary>
		private void RollBack()
		{
			try
			{
				// Roll Back Product Manifest

				string myproductmanifestpath = StdLib.GetProductManifestPath();
				// The Backups path is expanded after combining, so bracketed variables in
				// PatchLocalLocation still resolve.
				string source = StrMan.ExpVar(Path.Combine(this.patch.PatchLocalLocation, "Backups"));

				// Restored only when both a saved copy and a current product manifest path exist;
				// the copy goes into that path's folder.
				if (File.Exists(Path.Combine(source, "ProductManifest.xml")) && myproductmanifestpath != "")
				{
					logger.AddLogEntry("Restoring Product Manifest:  " + myproductmanifestpath, ENTRY_TYPE.STANDARD_MESSAGE);
					StdLib.CopyFile(Path.Combine(source, "ProductManifest.xml"), Path.GetDirectoryName(myproductmanifestpath));
				}

				foreach (Product product in this.patch.Products)
				{
					foreach (Service service in product.Services)
					{
						if (service.Installed)
						{
							this.progressForm.DecrementProgress(Resources.Progress.STAGE_ROLLING_BACK_FILES, String.Format(Resources.Progress.ACTION_STOPPING_SERVICE, service.Name));
							logger.AddLogEntry(String.Format(Resources.Progress.ACTION_STOPPING_SERVICE, service.Name), ENTRY_TYPE.STANDARD_MESSAGE);

							// Always Stop Each Service
							service.StopService();

							// If The Service Has Been Installed or UnInstalled, then Inverse the Action!
							if (service.HasBeenReInstalled)
							{
								this.progressForm.DecrementProgress(Resources.Progress.STAGE_ROLLING_BACK_FILES, String.Format(Resources.Progress.ACTION_UNINSTALLING_SERVICE, service.Name));
								logger.AddLogEntry(String.Format(Resources.Progress.ACTION_UNINSTALLING_SERVICE, service.Name), ENTRY_TYPE.STANDARD_MESSAGE);
								service.Uninstall();
							}
						}
					}
				}

				foreach (Product product in this.patch.Products)
				{
					// All Patch Files Are To Be Considered
					foreach (PatchFile pf in product.Files)
					{
						// Every file decrements the progress bar three times whether deployed or
						// not: twice here and once more in whichever branch below runs.
						this.progressForm.DecrementProgress(Resources.Progress.STAGE_ROLLING_BACK_FILES, Resources.Progress.STAGE_ROLLING_BACK_FILES);
						this.progressForm.DecrementProgress();

						if (pf.Deployed)
						{
							this.progressForm.DecrementProgress(Resources.Progress.STAGE_ROLLING_BACK_FILES,
								String.Format(Resources.Progress.ACTION_ROLLING_BACK, pf.Target()));

							logger.AddLogEntry(
								String.Format(Resources.Progress.ACTION_ROLLING_BACK, pf.Target()),
								ENTRY_TYPE.STANDARD_MESSAGE);

							string backupFile = Path.Combine(Path.Combine(source, pf.BackupFolder), pf.TargetFile);
							string destination = StrMan.ExpVar(pf.TargetFolder);

							// A deployed file with no backup, such as one new to the machine, is
							// left as deployed.
							if (File.Exists(backupFile))
							{
								StdLib.CopyFile(backupFile, destination);
							}
						}
						else
						{
							this.progressForm.DecrementProgress();
						}
					} // end foreach(PatchFile pf in Product.PatchFiles)
				} // end foreach(Product in this.Patch.Products)

				// Start Services
				foreach (Product product in this.patch.Products)
				{
					foreach (Service service in product.Services)
					{
						// Services are reinstalled before they are started, the same order
						// InstallServices and StartServices follow on the way forward.
						if (service.HasBeenUnInstalled)
						{
							this.progressForm.DecrementProgress(Resources.Progress.STAGE_ROLLING_BACK_FILES, String.Format(Resources.Progress.ACTION_INSTALLING_SERVICE, service.Name));
							logger.AddLogEntry(String.Format(Resources.Progress.ACTION_INSTALLING_SERVICE, service.Name), ENTRY_TYPE.STANDARD_MESSAGE);
							service.Install();
						}

						if (service.HasBeenStopped)
						{
							this.progressForm.DecrementProgress(Resources.Progress.STAGE_ROLLING_BACK_FILES, String.Format(Resources.Progress.ACTION_STARTING_SERVICE, service.Name));
							logger.AddLogEntry(String.Format(Resources.Progress.ACTION_STARTING_SERVICE, service.Name), ENTRY_TYPE.STANDARD_MESSAGE);
							service.StartService();
						}
					}
				}
			}
			catch (Exception ex)
			{
				logger.AddLogEntry("Exception Caught in RollBack() - " + Errors.ERROR_ROLLING_BACK + ": " + ex.Message, ENTRY_TYPE.FATAL_ERROR);
				throw new ApplicationException(Errors.ERROR_ROLLING_BACK, ex);
			}
		}


	} // end class PatchEngine
} // end namespace
