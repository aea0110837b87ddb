/*
 * Names the stages of a patch run with one value per stage, numbered 0 to 20.
 */
namespace Sage.Install.Sparrow
{
  /// <summary>
  /// Internal, so only code in the same assembly can use these stages.
  /// </summary>
  internal enum PATCH_STAGE
  {
    INITIALIZING = 0,
    CHECKING_REQUIREMENTS = 1,
    BANNED_SERVICES = 2,
    CHECKING_FOR_LOCKED_FILES = 3,
    POPULATE_UPDATES_FOLDER = 4,
    BACKINGUP_FILES = 5,
    STOPPING_SERVICES = 6,
    UNINSTALL_SERVICES = 7,
    APPLYING_REGISTRY_ACTIONS = 8,
    DEPLOYING_FILES = 9,
    REGISTER_COM_FILES = 10,
    INSTALL_GAC_FILES = 11,
    REGISTER_ASSEMBLY_FILES = 12,
    TRANSFER_SCREENFILE_ACTIVATION = 13,
    INSTALLING_SERVICES = 14,
    STARTING_SERVICES = 15,
    UPDATING_DICTIONARIES = 16,
    UPDATING_PRODUCTMANIFEST = 17,
    WRITING_MANIFESTTXT = 18,
    LAUNCHING_EXTERNAL_ACTIONS = 19,
    /// <summary>
    /// At 20, the highest value, so numeric comparisons of stages place rolling back after every
    /// other stage.
    /// </summary>
    ROLLING_BACK = 20
  }
}
