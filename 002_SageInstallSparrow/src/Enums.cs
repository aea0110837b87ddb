using System;


namespace Sage.Install.Sparrow
{
  namespace CoreObjects
  {	
    /// <summary>
    /// Serializable enums store their numeric values, so renumbering a member changes how
    /// previously serialized data is read back.
    /// </summary>
    [Serializable()]
    public enum PF_SOURCE_TYPE
    {
      /// <summary>
      /// Numbering starts at 1, so the default value 0 matches no named source type.
      /// </summary>
      EMBEDDED = 1,
      LOCAL = 2,
      NETWORK = 3
    }

    [Serializable()]
    public enum ENTRY_TYPE
    {
      STANDARD_MESSAGE = 0,
      GENERAL_ERROR = 1,
      GENERAL_EXCEPTION = 2,
      FATAL_ERROR = 3,
      FATAL_EXCEPTION = 4
    }

    [Serializable()]
    public enum BANNED_PROC_HANDLING
    {
      RETRY = 0,
      ABORT = 1,
      LOG_ONLY = 2
    }
  }

  public enum TARGET_ENVIRONMENT
  {
    ALL_ENVIRONMENTS = 1,
    SERVER_ONLY = 2,
    WORKSTATION_ONLY = 3
  }

  /// <summary>
  /// unknown is 0, so an uninitialized status reads as unknown rather than as any outcome.
  /// </summary>
  public enum UPDATE_STATUS
  {
    unknown = 0,
    update_succeeded = 1,
    update_failed = 2,
    requirements_met = 3,
    requirements_failed = 4,
    rollback_required = 5,
    no_products_installed = 6,
    update_not_needed = 7,
    update_cancelled = 8     
  }

  namespace CoreObjects
  {
    /// <summary>
    /// The trailing comma after do_nothing is allowed and adds no member.
    /// </summary>
    public enum REGISTRY_ACTION
    {
      create_key = 1,
      delete_key = 2,
      create_value = 3,
      delete_value = 4,
      set_data = 5,
      get_data = 6,
      do_nothing = 7,
    }
  }

  namespace CoreObjects
  {
    /// <summary>
    /// Which message boxes and input dialogs a run may show.
    /// </summary>
    public enum DIALOG_MODE
    {
      show_all_dialogs = 0,
      suppress_all_dialogs = 1,
      suppress_all_user_input_dialogs = 2
    }

    /// <summary>
    /// The member names are used in the paths of country-specific source files.
    /// </summary>
    public enum COUNTRY_CODE
    {
      en_us = 0,
      en_aus = 1,
      en_can = 2
    }

    /// <summary>
    /// One bit per finding of the requirements check, so findings can be combined.
    /// </summary>
    [Flags]
    public enum CLIENT_MACHINE_STATE
    {
      is_undefined = 0,
      machine_invalid_configuration = 1,
      pm_product_version_failure = 2,
      file_is_missing = 4,
      file_is_up_to_date = 8,
      file_is_not_up_to_date = 16,
      file_is_too_old = 32,
      file_is_too_new = 64,
      file_meets_min_ver = 128,
      file_meets_max_ver = 256,
      file_meets_ver_requirement = 512
    }
  }
}
