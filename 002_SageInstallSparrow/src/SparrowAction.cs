/*
 * Two enums name the execution level and which behavior runs.
 */
namespace Sage.Install.Sparrow
{
    public enum EXECUTION_LEVEL {
        PATCH_LEVEL = 1,
        PRODUCT_LEVEL = 2
    };

    public enum SPARROW_BEHAVIOR {
        /// <summary>
        /// DEFAULT shares value 1 with EXECUTE_PATCH, so the two compare equal.
        /// </summary>
        DEFAULT = SPARROW_BEHAVIOR.EXECUTE_PATCH,
        EXECUTE_PATCH = 1,
        EXECUTE_TOOL_PMDVERSIONAUTOMATOR=2
    }
}
