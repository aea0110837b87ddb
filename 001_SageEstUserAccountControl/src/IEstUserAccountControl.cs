/*
 * Declares the COM contracts through which clients reach the Estimating user-account-control
 * services: task dialogs for file-system, general, help and licensing errors, path checking,
 * program launching, Windows admin-rights checks, and per-application settings. Every interface is
 * dual, so a client can bind early through vtable slots in declaration order or late through
 * IDispatch using each member's DispId. The Guid on each interface fixes its identity.
 * ITaskDialogInvoker hands out the four dialog interfaces. Every IFileSystemTaskDlg method takes
 * the IPathCheckOptions type that IPathChecker.CreatePathCheckOptions returns. The enums give
 * their members explicit numbers, and those numbers are what crosses the COM boundary.
 */
using System;
using System.Runtime.InteropServices;

using Sage.Configuration;
using Sage.UserInteraction.TaskDialog;
using Sage.UserInteraction.StandardUserInteraction.PathChecker;

namespace Sage.EstUserAccountControl
{
    namespace Messages
    {
        namespace ComCallableWrappers
        {
            /// <summary>Traditional dialog for file system errors.</summary>																 
            [
			  Guid("E0991E04-5F52-4a9f-998C-B5333AFE1FA7"),
			  InterfaceType(ComInterfaceType.InterfaceIsDual),
			  ComVisible(true),
              AutomationProxy(true)
            ]
            public interface IFileSystemTaskDlg
            {
                /// <summary>
                /// DispIds in this interface run from 1 to 19 without gaps. Late-bound clients call
                /// by these numbers, so renumbering breaks them. Reordering the members shifts the
                /// vtable slots that early-bound clients were compiled against.
                /// </summary>
                [DispId(1)]
                bool ShowDirectoryNotFoundTaskDlg(string directory, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                /// <summary>
                /// Returns void, unlike the directory-not-found dialog above, so the caller
                /// receives no answer from this dialog.
                /// </summary>
                [DispId(2)]
                void ShowFileNotFoundTaskDlg(string fullPathToFile, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                [DispId(3)]
                void ShowCreateDirectoryFailedTaskDlg(string directory, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions );
                /// <summary>
                /// The open, save and browse variants of the non-compliant path dialog (DispIds 4
                /// to 6) share one parameter shape, and each returns a bool to its caller.
                /// </summary>
                [DispId(4)]
                bool ShowOpenNonCompliantFileTaskDlg(string nonCompliantPath, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                [DispId(5)]
                bool ShowSaveNonCompliantFileTaskDlg(string nonCompliantPath, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                [DispId(6)]
                bool ShowBrowseNonCompliantFileTaskDlg(string nonCompliantPath, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                /// <summary>
                /// The two invalid-character dialogs differ only in what they receive: a file name
                /// here, and a directory in DispId 8.
                /// </summary>
                [DispId(7)]
                void ShowInvalidCharsInFileTaskDlg(string invalidFilename, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                [DispId(8)]
                void ShowInvalidCharsInPathTaskDlg(string directory, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                [DispId(9)]
                void ShowFileInUseTaskDlg(string fullPathFileInUse, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                /// <summary>
                /// The two recently-used-file dialogs mirror the missing-file and in-use dialogs of
                /// DispIds 2 and 9, taking a full path in the same position.
                /// </summary>
                [DispId(10)]
                void ShowMRUFileMissingTaskDlg(string fullPathMRUFileMissing, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                [DispId(11)]
                void ShowMRUFileInUseTaskDlg(string fullPathMRUFileInUse, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                /// <summary>
                /// The only dialog in this interface with no path argument; it receives the options
                /// object alone.
                /// </summary>
                [DispId(12)]
                void ShowEmptyPathTaskDlg(PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                [DispId(13)]
                void ShowPathTooLongTaskDlg(string path, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                [DispId(14)]
                void ShowPervasivePathTooLongTaskDlg(string path, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                [DispId(15)]
                void ShowFilenameNoDirectoryTaskDlg(string filenameNoDir, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                [DispId(16)]
                void ShowDatabaseExistsTaskDlg(string fullPathToDataFile, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                /// <summary>
                /// The only member here that takes two strings before the options object: the
                /// offending file name, then the required filter.
                /// </summary>
                [DispId(17)]
                void ShowInvalidFileExtensionTaskDlg(string invalidFilenameExt, string requiredFilter, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                [DispId(18)]
                void ShowCreateNonCompliantDirectoryTaskDlg(string directory, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
                /// <summary>
                /// The only member of this interface that returns a TaskDialogResult rather than a
                /// bool or void. It is also the only one that takes an EstimatingDataRegistryKey.
                /// </summary>
                [DispId(19)]
                TaskDialogResult ShowDatabaseAssociationFailedTaskDlg(EstimatingDataRegistryKey keyValue, string fullPathToDataFile, PathChecker.ComCallableWrappers.IPathCheckOptions pcoptions);
            }

			/// <summary>Dialogs for general error cases.</summary>
			[
			  Guid("13B8B8DE-10FD-4cc2-B9DE-0EF15946F556"),
			  InterfaceType(ComInterfaceType.InterfaceIsDual),
			  ComVisible(true),
			  AutomationProxy(true)
		    ]
			public interface IGeneralTaskDlg
			{
			  /// <summary>
			  /// Every member of this interface returns void. Five of them (DispIds 1, 4, 5, 6 and
			  /// 11) take an EstimatingDataRegistryKey as their first argument.
			  /// </summary>
			  [DispId(1)]
			  void ShowBadExeReinstallTaskDlg(EstimatingDataRegistryKey keyValue);
			  [DispId(2)]
			  void ShowTypeLibRegistrationFailedTaskDlg(string typeLibName);
			  [DispId(3)]
			  void ShowCreateComponentFailedTaskDlg(string componentName);
			  /// <summary>
			  /// The error text arrives as a ready-made string, after the registry key.
			  /// </summary>
			  [DispId(4)]
			  void ShowRegionalSettingsFailedTaskDialog(EstimatingDataRegistryKey keyValue, string errorMessage);
			  [DispId(5)]
			  void ShowRequiresElevationTaskDlg(EstimatingDataRegistryKey keyValue, string taskName);
			  [DispId(6)]
			  void ShowRequiresAdminRightsTaskDlg(EstimatingDataRegistryKey keyValue, string taskName);
			  /// <summary>
			  /// A managed string array in a COM signature marshals by default as a SAFEARRAY of
			  /// BSTR, so native callers must build one rather than pass a C array.
			  /// </summary>
			  [DispId(7)]
			  void ShowMissingRegistryKeysOrValuesTaskDlg(string[] missingRegistryKeys);
			  /// <summary>
			  /// Unlike DispIds 5 and 6, this variant takes only the task name and no registry key.
			  /// </summary>
			  [DispId(8)]
			  void ShowRequiresAdminOrElevationGeneralTaskDlg(string taskName);
			  [DispId(9)]
			  void ShowLaunchProgramFailedTaskDlg(string program, string message);
			  /// <summary>
			  /// Takes no arguments at all; it is the only such member in this interface.
			  /// </summary>
			  [DispId(10)]
			  void ShowAddressBookSelectionTaskDlg();
			  [DispId(11)]
			  void ShowLaunchFirstTimeTaskDlg(EstimatingDataRegistryKey keyValue);
			}

			/// <summary>Task dialog for various help and publications errors.</summary>																 
			[
			  Guid("E8E6EB08-3446-404d-B3E5-C8473F317CC6"),
			  InterfaceType(ComInterfaceType.InterfaceIsDual),
			  ComVisible(true),
			  AutomationProxy(true)
		    ]
			public interface IHelpFileTaskDlg
			{
			  /// <summary>
			  /// All five members return void and take at most two strings. DispId 1 takes nothing.
			  /// </summary>
			  [DispId(1)]
			  void ShowNoHelpTaskDialog();
			  [DispId(2)]
			  void ShowHelpMissingTaskDialog(string fullPathHelpFile);
			  /// <summary>
			  /// Takes the help file path and a topic string. DispId 2 takes the path alone.
			  /// </summary>
			  [DispId(3)]
			  void ShowHelpFailedTaskDialog(string fullPathHelpFile, string topic);
			  [DispId(4)]
			  void ShowHTMLFileMissingTaskDialog(string url);
			  [DispId(5)]
			  void ShowWebBrowserFailedTaskDialog(string url);
			}

			/// <summary>Task dialog for License Manager (LocalActivations component) errors.</summary>																 
			[
            Guid("5F3159B2-07A9-4bf0-B316-2090A3E98C5A"),
            InterfaceType(ComInterfaceType.InterfaceIsDual),
            ComVisible(true),
			AutomationProxy(true)
		    ]
			public interface ILicenseMgrTaskDlg
			{
			  /// <summary>
			  /// The only member of this interface that returns a value, an ActivationDlgOption.
			  /// The allowDemo flag is its sole input.
			  /// </summary>
			  [DispId(1)]
			  ActivationDlgOption ShowRetryDemoOptionTaskDlg(bool allowDemo);
			  [DispId(2)]
			  void ShowFailedCreateInstallerTaskDlg();
			  [DispId(3)]
			  void ShowFailedToCreateActivatorTaskDlg();
			  [DispId(4)]
			  void ShowFailedToActivateTaskDlg();
			  /// <summary>
			  /// numDaysLeft is a signed 32-bit int. DispIds 5 and 6 share this shape.
			  /// </summary>
			  [DispId(5)]
			  void ShowDemoTaskDlg(int numDaysLeft);
			  [DispId(6)]
			  void ShowCommuterTaskDlg(int numDaysLeft);
			  [DispId(7)]
			  void ShowActiveOwnerFailedTaskDlg();
			  [DispId(8)]
			  void ShowLicenseMgrTaskDlg();
			  /// <summary>
			  /// DispIds 9 and 10 are two forms of one report: a numeric error id here, or
			  /// ready-made message text in DispId 10.
			  /// </summary>
			  [DispId(9)]
			  void ShowLicenseMgrErrorIdTaskDlg(int errorId);
			  [DispId(10)]
			  void ShowLicenseMgrErrorMsgTaskDlg(string errorMsg);
			  [DispId(11)]
			  void ShowFailedToAuthenticateTaskDlg();
			  [DispId(12)]
			  void ShowProtectionDeviceFailureTaskDlg();
			  [DispId(13)]
			  void ShowLicenseExpiredTaskDlg();
			  /// <summary>
			  /// DispIds 14, 15, 17 and 18 share the NoProtectionDevice prefix. Each is a separate
			  /// parameterless entry, so a client must pick the exact DispId.
			  /// </summary>
			  [DispId(14)]
			  void ShowNoProtectionDeviceAndUnableObtainLicenseTaskDlg();
			  [DispId(15)]
			  void ShowNoProtectionDeviceAndAllLicensesInUseTaskDlg();
			  [DispId(16)]
			  void ShowProtectionDeviceNotFoundTaskDlg();
			  [DispId(17)]
			  void ShowNoProtectionDeviceAndNoServerLicenseTaskDlg();
			  [DispId(18)]
			  void ShowNoProtectionDeviceAndNetworkErrorTaskDlg();
			  [DispId(19)]
			  void ShowNoLicenseAvailableForApplicationTaskDlg();
			  [DispId(20)]
			  void ShowNetworkErrorFindServerTaskDlg();
			  [DispId(21)]
			  void ShowLicenseServerNotFoundTaskDlg();
			  /// <summary>
			  /// DispId 22 ends this interface. A new member appended after it keeps existing slots
			  /// and DispIds intact.
			  /// </summary>
			  [DispId(22)]
			  void ShowAllLicensesInUseTaskDlg();
			}

			/// <summary>
			/// Its four getters each return one dialog interface declared above, so a client
			/// holding this one object reaches all four dialog groups.
			/// </summary>
			[
              Guid("32BB6EA6-DA9F-4f99-849A-D0E357192455"),
              InterfaceType(ComInterfaceType.InterfaceIsDual),
              ComVisible(true),
			  AutomationProxy(true)
		    ]
            public interface ITaskDialogInvoker
            {
                /// <summary>
                /// The DispId order (file system 1, license manager 2, general 3, help 4) differs
                /// from the declaration order of the interfaces above. Late-bound clients depend on
                /// these numbers.
                /// </summary>
                [DispId(1)]
                IFileSystemTaskDlg GetFileSystemTaskDlg();
                [DispId(2)]
                ILicenseMgrTaskDlg GetLicenseMgrTaskDlg();
                [DispId(3)]
			 	IGeneralTaskDlg GetGeneralTaskDlg();
                [DispId(4)]
				IHelpFileTaskDlg GetHelpFileTaskDlg();
            }
        }
    }
}


namespace Sage.EstUserAccountControl.PathChecker.ComCallableWrappers
{
	/// <summary>
	/// The options that can be used when doing path checks in Vista.
	/// </summary>
	[Flags]
	[ComVisible(true)]
	public enum PathCheckFlags
	{
		/// <summary>for validating things typed in a text box, we assume as valid</summary>
		None				= 0x01,

		/// <summary>For use in cmd line situations, FileScrub, etc., where the dir may not exist</summary>
		PathIsDirectory		= 0x02,		

		/// <summary>for use in cmd line situations, FileScrub, etc., where the file may not exist</summary>
		PathIsFile			= 0x04,	

		/// <summary>for validating things typed in a text box, we can create the Dirs</summary>
		CanCreateDirectory	= 0x08,		

		/// <summary>the user has the option of trying again</summary>
		TryAgain			= 0x10,		

		/// <summary>whether to notify the user or perform action silently</summary>
		Notify				= 0x20,		

		/// <summary>user is doing a file open via filedialog</summary>
		OpenFileDialog		= 0x40,		

		/// <summary>user is doing a file save via filedialog</summary>
		SaveFileDialog		= 0x80,		

		/// <summary>user is doing a folder browsing via treedialog</summary>
		BrowseFolderDialog	= 0x100		
	};

	/// <summary>
	/// Options for path validation in Vista.
	/// </summary>
	[
		Guid("AEC98A13-4F70-4071-8FC9-C550F60B5A0F"),
		InterfaceType(ComInterfaceType.InterfaceIsDual),
		AutomationProxy(true),
		ComVisible(true)
	]
	public interface IPathCheckOptions
	{
		/// <summary>
		/// Holds a combination of PathCheckFlags. Each member occupies its own bit, so a set of
		/// options is their bitwise OR; for example, Notify | TryAgain is 0x20 | 0x10 = 0x30.
		/// </summary>
		[DispId(1)]			
		PathCheckFlags Options
		{
			get;
			set;
		}

		[DispId(2)]			
		void ResetOptions();

		/// <summary>
		/// IntPtr is pointer-sized, so this value is 32 bits wide in a 32-bit process and 64 bits
		/// in a 64-bit one, and the client must match.
		/// </summary>
		[DispId(3)]			
		IntPtr Parent
		{
			get;
			set;
		}
	}

	/////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Interface for checking directories and files against Vista Estimating
	/// user rights.  In Vista Estimating uses User Account Control (UAC), which 
	/// relaxes the "run everything as Administrator" inherited from Windows XP ES.
	/// </summary>
	[
		Guid("2C7EA123-3336-4595-9E11-816E0A06E903"),
		InterfaceType(ComInterfaceType.InterfaceIsDual),
		ComVisible(true),
		AutomationProxy(true)
	]
	public interface IPathChecker
	{						 
		/// <summary>
		/// Returns the IPathCheckOptions type that every IFileSystemTaskDlg method takes as its
		/// last argument.
		/// </summary>
		[DispId(1)]
		IPathCheckOptions CreatePathCheckOptions();

		/// <summary>
		/// DispIds 2, 3 and 4 share one shape: a full path and a notify switch, returning bool.
		/// </summary>
		[DispId(2)]		
		bool CheckFolder(string fullPathToFolder, bool notify);
		
		[DispId(3)]		
		bool CheckFile(string fullPathToFile, bool notify);
		
		[DispId(4)]		
		bool CheckPath(string fullPath, bool notify);

		/// <summary>
		/// Validate only 1 filename (no '\' in name) passed not thorough as validating a full path, since
		/// there may be type characters in the file for which the user will be prompting.  This call also
		/// validates the full range of ANSI character set (null, ' ', 161, etc.) for which .NET Framework 
		/// InvalidFilenameChars() excludes.
		/// </summary>
		[DispId(5)]		
		bool ValidateFilename(string file, bool notify);

		[DispId(6)]		
		bool ValidateFolder(string fullPathToFolder, bool notify);
		
		/// <summary>
		/// Same (path, notify) to bool shape as DispIds 2 to 4. Only the name tells this check
		/// apart.
		/// </summary>
		[DispId(7)]		
		bool CheckFileInUse(string fullPathToFile, bool notify);

		/// <summary>
		/// Returns three results: the bool return value plus two out flags. Through COM, out
		/// parameters become pointers that the caller must supply.
		/// </summary>
		[DispId(8)]		
		bool CheckMRUFile(string fullPathToMRUFile, bool notify, out bool fileExists, out bool fileInUse);

		/// <summary>
		/// Takes the same (path, notify) shape as the other checks, with the data file path in the
		/// path position.
		/// </summary>
		[DispId(9)]		
		bool CheckNewDatabaseFile(string fullPathToDataFile, bool notify);

		[DispId(10)]		
		bool Exists(string path, bool notify);

		/// <summary>
		/// The only member of this interface that returns a string, and the only one taking an
		/// IntPtr and an EstimatingDataRegistryKey. The returned string marshals as a BSTR by
		/// default.
		/// </summary>
		[DispId(11)]		
		string CreateTitlePath(IntPtr hwnd, EstimatingDataRegistryKey keyValue, string prePathInfo, string databasePath);

		/// <summary>
		/// Supports passing the ComPathCheckOptions to provide additional options that can
		/// be checked against, and information that can be supplied to notifying the user about
		/// what's wrong with the path
		/// </summary>
		[DispId(12)]		
		bool CheckFolder(string fullPathToFolder, PathCheckOptions pcoptions);
	}
}


namespace Sage.EstUserAccountControl.ProgramsLauncher.ComCallableWrappers
{
	/// <summary>
	/// Explicit values are what COM clients send, so renumbering any member changes the meaning of
	/// calls already compiled against it.
	/// </summary>
	[ComVisible(true)]
	public enum EstimatingToolsAction
	{
		None				= 0,
		CheckFileIntegrity	= 1,
		Upgrade				= 2
	}

	/// <summary>
	/// Values 0 and 1 are fixed explicitly for the same reason: clients pass the raw integer.
	/// </summary>
	[ComVisible(true)]
	public enum LaunchContext
	{
	  // "normal" state
	  Normal = 0,

	  // running via DataBuilderWizard - need to return launched process status back to wizard process
	  DatabaseBuilderWizard  = 1
	}

	// passed to PathChecker and non-pathchecker components
	[ComVisible(true)]
	public struct LaunchDataOptions
	{
	  /// <summary>
	  /// BStr marshaling makes each string field travel as a length-prefixed COM BSTR inside the
	  /// struct, rather than as a character pointer.
	  /// </summary>
	  [MarshalAs(UnmanagedType.BStr)]
	  public string  Username;
	  
	  [MarshalAs(UnmanagedType.BStr)]
	  public string  Password;
	  
	  [MarshalAs(UnmanagedType.BStr)]
	  public string  FullPathFileOrFolder;
	  
	  /// <summary>
	  /// The enum field marshals as its underlying int, so the struct layout is three BSTR fields
	  /// followed by one 32-bit integer.
	  /// </summary>
	  public LaunchContext		Context;
	};

	/// <summary>
	/// All ten methods take an IntPtr first and a notify bool last, and return bool. Seven of them
	/// also take a LaunchDataOptions struct by value.
	/// </summary>
	[
		Guid("C9A0D5D3-9565-45cd-BDBE-89CA8270756A"),
		InterfaceType(ComInterfaceType.InterfaceIsDual),
		ComVisible(true),
		AutomationProxy(true)
	]
	public interface IProgramsLauncher
	{
		/// <summary>
		/// Takes a working directory string in place of the LaunchDataOptions struct.
		/// </summary>
		[DispId(1)]			
		bool LaunchFileTools(IntPtr hwnd, string workingDirectory, bool notify);
	  
		[DispId(2)]			
		bool LaunchSSV(IntPtr hwnd, bool notify);
	  
		/// <summary>
		/// The only launcher that also takes an EstimatingToolsAction, placed before the options
		/// struct.
		/// </summary>
		[DispId(3)]			
		bool LaunchEstimatingTools(IntPtr hwnd, EstimatingToolsAction action, LaunchDataOptions ldoptions, bool notify);
	  
		[DispId(4)]			
		bool LaunchMetricon(IntPtr hwnd, bool notify);
	  
		[DispId(5)]			
		bool LaunchReportManager(IntPtr hwnd, LaunchDataOptions ldoptions, bool notify);
	  
		[DispId(6)]			
		bool LaunchEstimating(IntPtr hwnd, LaunchDataOptions ldoptions, bool notify);
	  
		[DispId(7)]			
		bool LaunchBuyout(IntPtr hwnd, LaunchDataOptions ldoptions, bool notify);
	  
		[DispId(8)]			
		bool LaunchDatabaseEditor(IntPtr hwnd, LaunchDataOptions ldoptions, bool notify);

		[DispId(9)]			
		bool LaunchDigitizer(IntPtr hwnd, LaunchDataOptions ldoptions, bool notify);

		[DispId(10)]			
		bool LaunchAddressBook(IntPtr hwnd, LaunchDataOptions ldoptions, bool notify);
	};

}

namespace Sage.EstUserAccountControl.Security.ComCallableWrappers
{
	/// <summary>
	/// The two members differ in signature. DispId 1 takes no arguments. DispId 2 adds notify, a
	/// registry key and a task name, the same key and task-name pair as
	/// ShowRequiresAdminRightsTaskDlg.
	/// </summary>
	[
	Guid("8AE0EF79-EB98-41f3-BE2D-39A50855E340"),
	InterfaceType(ComInterfaceType.InterfaceIsDual),
	ComVisible(true),
	AutomationProxy(true)	
	]
	public interface IUACSecurity
	{
		[DispId(1)]			
		bool DoesHaveWindowsAdminRights();

		[DispId(2)]			
		bool CheckWindowsAdminRights(bool notify, EstimatingDataRegistryKey keyValue, string taskName);
	}
}


namespace Sage.EstUserAccountControl.Settings.ComCallableWrappers
{
	// ASSEMBLYGUIDE
	// -------------
	[
		Guid("49A97C30-018E-40da-9807-03467B0CA654"),
		InterfaceType(ComInterfaceType.InterfaceIsDual),
		ComVisible(true),
		AutomationProxy(true)				 
	]
	public interface IAssemblyGuideSettings : ILegacySettings
	{
	  /// <summary>
	  /// Every member of this interface is a read-write property with DispIds 1 to 13. The colours,
	  /// folders and earliest version are all plain strings, so no type here constrains their
	  /// format.
	  /// </summary>
	  [DispId(1)]			
	  string EarliestVersion
	  {
		get;
		set;
	  }  

	  [DispId(2)]			
	  string FormulaColor
	  {
		get;
		set;
	  }  

	  [DispId(3)]			
	  bool GenVariableAll
	  {
		get;
		set;
	  }  

	  /// <summary>
	  /// The only int-typed property in this interface. GenVariableAll beside it is the only bool.
	  /// </summary>
	  [DispId(4)]			
	  int GenAssemblySelect
	  {
		get;
		set;
	  }  

	  [DispId(5)]			
	  string TableColor
	  {
		get;
		set;
	  }  
    
	  [DispId(6)]			
	  string VariableColor
	  {
		get;
		set;
	  }  
    
	  [DispId(7)]			
	  string AssemblyFolder
	  {
		get;
		set;
	  }
    
	  [DispId(8)]			
	  string AttFileFolder
	  {
		get;
		set;
	  }
    
	  [DispId(9)]			
	  string GroupFolder
	  {
		get;
		set;
	  }
    
	  [DispId(10)]			
	  string RootFile
	  {
		get;
		set;
	  }
    
	  [DispId(11)]			
	  string RootFolder
	  {
		get;
		set;
	  }
    
	  [DispId(12)]			
	  string StandardFileFolder
	  {
		get;
		set;
	  }
    
	  [DispId(13)]			
	  string VariableFolder
	  {
		get;
		set;
	  }
	}

	//
	// ADDRESS BOOK WIZARD
	// -------------------
	[ 
        Guid("A53C14E2-2904-4fa5-ABEA-BEE473F83F41"), 
        InterfaceType(ComInterfaceType.InterfaceIsDual), 
        ComVisible(true),
		AutomationProxy(true)
    ]
	public interface IAddressBookWizardSettings : ILegacySettings
	{
	  /// <summary>
	  /// ServerPath and HasBeenRun are properties. The database list is reached only through the
	  /// three methods that follow, by integer index.
	  /// </summary>
	  [DispId(1)]			
	  string ServerPath
	  {
		get;
		set;
	  }  

	  [DispId(2)]			
	  bool HasBeenRun
	  {
		get;
		set;
	  }  

	  /// <summary>Clear all databases</summary>
	  [DispId(3)]			
	  void ClearDatabases();  

	  /// <summary>Passed vector/dbIndex, out string for full path db</summary>
	  [DispId(4)]			
	  bool GetDatabase(int dbIndex, out string fullPathDatabase);  

	  /// <summary>Passed vector/dbIndex, full path database</summary>
	  [DispId(5)]			
	  void AddDatabase(int dbIndex, string fullPathDatabase);  
	}


	//
	// DBE - DATABASE EDITOR
	// ---------------------
	[
        Guid("17EFAE24-3EE6-4275-939F-8A0441A77A52"), 
        InterfaceType(ComInterfaceType.InterfaceIsDual), 
        ComVisible(true),
		AutomationProxy(true)
    ]
	public interface IDBESettings : ILegacySettings
	{
	  /// <summary>
	  /// This interface mixes plain properties with method pairs keyed by a string argument, so
	  /// per-group or per-window values are read and written through methods rather than
	  /// properties.
	  /// </summary>
	  [DispId(1)]
	  int ButtonBarWidth
	  {
		get;
		set;
	  }
    
	  [DispId(2)]
	  bool EnableInformation
	  {
		get;
		set;
	  }
    
	  [DispId(3)]
	  bool EnableTips
	  {
		get;
		set;
	  }
    
	  [DispId(4)]
	  bool EnableWarnings
	  {
		get;
		set;
	  }
    
	  [DispId(5)]
	  bool EnableReferenceReporting
	  {
		get;
		set;
	  }

	  /// <summary>
	  /// Getter and setter pairs are split across DispIds: button bar 6 and 19, icon style 7 and
	  /// 21, filter layout 8 and 20, snap-in 9 and 22. A change to one pair must keep both numbers.
	  /// </summary>
	  [DispId(6)]
	  ButtonBar GetButtonBar();  

	  /// <summary>
	  /// Keyed by group name, with a plain int result. SetIconStyle at DispId 21 takes the same
	  /// name plus the int.
	  /// </summary>
	  [DispId(7)]
	  int GetIconStyle(string groupName);

	  [DispId(8)]
	  FilterLayout GetFilterLayout(string windowId);  

	  /// <summary>
	  /// Keyed by a string named clsId. The same key type is used by SetSnapin and by both snap-in
	  /// window placement methods (DispIds 25 and 26).
	  /// </summary>
	  [DispId(9)]
	  Snapin GetSnapin(string clsId);  

	  [DispId(10)]
	  int ItemNavSize
	  {
		get;
		set;
	  }
    
	  [DispId(11)]
	  bool IsTitleBarVisible
	  {
		get;
		set;
	  }
    
	  [DispId(12)]
	  bool ModifyItemNumberCheck
	  {
		get;
		set;
	  }
    
	  [DispId(13)]
	  string MRU
	  {
		get;
		set;
	  }
    
	  [DispId(14)]
	  bool PrefillJCDuringInsert
	  {
		get;
		set;
	  }
    
	  [DispId(15)]
	  bool PromptBeforeClean
	  {
		get;
		set;
	  }
    
	  [DispId(16)]
	  bool PromptForUpdateReferences
	  {
		get;
		set;
	  }
    
	  [DispId(17)]
	  bool PromptSaveLayout
	  {
		get;
		set;
	  }
    
	  [DispId(18)]
	  int ReportErrorCount
	  {
		get;
		set;
	  }

	  [DispId(19)]
	  void SetButtonBar(ButtonBar value);  

	  [DispId(20)]
	  void SetFilterLayout(string windowId, FilterLayout fLayout);  

	  [DispId(21)]
	  void SetIconStyle(string groupName, int iconStyle);

	  [DispId(22)]
	  void SetSnapin(string clsId, Snapin value);  
    
	  [DispId(23)]
	  SnapinContainer SnapinHolderContainer
	  {
		get;
		set;
	  }
    
	  [DispId(24)]
	  WindowPlacementSetting MainWindow
	  {
		get;
		set;
	  }

	  /// <summary>
	  /// Window placement is read and written per key here, while the main window at DispId 24 uses
	  /// a single property.
	  /// </summary>
	  [DispId(25)]
	  WindowPlacementSetting GetSnapinHolderWindowPlacement(string clsId);  

	  [DispId(26)]
	  void SetSnapinHolderWindowPlacement(string clsId, WindowPlacementSetting wpSetting);  

	  /// <summary>
	  /// DispIds 27 to 29 are read-only string getters with no arguments. No matching setters are
	  /// declared.
	  /// </summary>
	  [DispId(27)]
	  string GetFullPathToServicesFile();

	  [DispId(28)]
	  string GetFullPathToIntegrityChecksFile();

	  [DispId(29)]
	  string GetFullPathToConfigFile();

	  /// <summary>
	  /// Returns bool and hands the placement back through an out parameter. The matching writer at
	  /// DispId 31 is named Put rather than Set.
	  /// </summary>
	  [DispId(30)]
	  bool GetTipWindow(out WindowPlacementSetting wps);
	  
	  [DispId(31)]
	  void PutTipWindow (WindowPlacementSetting wps);

      /// <summary>
      /// Declared last, with the highest DispId in this interface. Appending here leaves earlier
      /// slots unchanged.
      /// </summary>
      [DispId(32)]
      bool ExclusiveAccess { get; set; }
	};


	//
	// BO - BUYOUT
	// -----------
	[
        Guid("DD4B5C7A-8D7B-4712-B8C8-8B145DE8BFB1"), 
        InterfaceType(ComInterfaceType.InterfaceIsDual), 
        ComVisible(true),
		AutomationProxy(true)
    ]
	public interface IBoWinSettings : ILegacySettings
	{
	  /// <summary>
	  /// Apart from CommandLineWorkFile and the four Text-typed properties at DispIds 11 to 14,
	  /// every property in this interface is a bool.
	  /// </summary>
	  [DispId(1)]
	  string CommandLineWorkFile
	  {
		get;
		set;
	  } 
   
	  [DispId(2)]
	  bool AutoIncPONumbers
	  {
		get;
		set;
	  } 
   
	  [DispId(3)]
	  bool CombineDebugger
	  {
		get;
		set;
	  } 
   
	  [DispId(4)]
	  bool FirstTime
	  {
		get;
		set;
	  } 
   
	  [DispId(5)]
	  bool OpenListsExpanded
	  {
		get;
		set;
	  } 
   
	  [DispId(6)]
	  bool OpenItemsExpanded
	  {
		get;
		set;
	  } 
   
	  [DispId(7)]
	  bool OpenLastWorkFile
	  {
		get;
		set;
	  } 
   
	  [DispId(8)]
	  bool OpenWorksheetExpanded
	  {
		get;
		set;
	  } 
   
	  [DispId(9)]
	  bool CreateQuoteSummariesBy
	  {
		get;
		set;
	  } 
   
	  [DispId(10)]
	  bool ShowImportSuccess
	  {
		get;
		set;
	  } 
   
	  /// <summary>
	  /// DispIds 11 to 14 share the Text type and are each read-write.
	  /// </summary>
	  [DispId(11)]
	  Text BlankAmount
	  {
		get;
		set;
	  } 
   
	  [DispId(12)]
	  Text LumpSum
	  {
		get;
		set;
	  } 
   
	  [DispId(13)]
	  Text UnassignedItems
	  {
		get;
		set;
	  } 
    
	  [DispId(14)]
	  Text UnusedQuotes
	  {
		get;
		set;
	  } 
	}


	//
	// CALCULATOR
	// ----------
	[ComVisible(true)]
	public enum CalculatorView
	{
	  /// <summary>
	  /// Scientific is 0 and Standard is 1. Clients store or send these numbers, not the names.
	  /// </summary>
	  Scientific = 0,
	  Standard = 1
	};


	//
	// PVXDataManagerConsoleApp
	// ------------------------
	[
        Guid("6C0EFBD4-1EBF-4ef4-A993-A20631DC366D"), 
        InterfaceType(ComInterfaceType.InterfaceIsDual), 
        ComVisible(true),
		AutomationProxy(true)
    ]
	public interface IDatabaseSerializationSettings : ILegacySettings
	{
	  /// <summary>
	  /// The only member here is the current database string, plus whatever ILegacySettings
	  /// declares.
	  /// </summary>
	  [DispId(1)]
	  string CurrentDatabase
	  {
		get;
		set;
	  }
	}

	//
	// DIGITIZER
	// ---------
	[ComVisible(true)]
	public enum DigitizerSoundEvent
	{
	  /// <summary>
	  /// Eight contiguous values from 0 to 7. Count = 2 is an ordinary event value, not the number
	  /// of members.
	  /// </summary>
	  Area = 0,
	  Confirmation = 1,
	  Count = 2,
	  Line = 3,
	  Segment = 4,
	  Text = 5,
	  ZoomPoint1 = 6,
	  ZoomPoint2 = 7
	};

}
