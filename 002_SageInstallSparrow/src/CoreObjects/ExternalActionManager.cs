/*
 * Runs the external actions of every product in a patch, skipping those whose configurations the
 * machine does not match. Only the LAUNCH_EXE type does anything: it expands variables in the file
 * path and starts it with the action's flags and wait setting. Launch results are AND-ed into one
 * flag, so a single false makes the call return false while later actions still run.
 */
using System;
using Sage.Install.Sparrow.Libraries;

namespace Sage.Install.Sparrow.CoreObjects
{
    /// <summary>
    /// Known types of external action.
    /// </summary>
    public struct ACTION_TYPES
    {
        public const string LAUNCH_EXE = "LAUNCH_EXE";
    }

    /// <summary>
    /// Runs the external actions defined for the products of a patch.
    /// </summary>
    public sealed class ExternalActionManager
    {
        public static bool LaunchExternalActions(Patch inPatch, Logger inLogger, tsRegistryAnalyzer inReg)
        {
            bool bRetval = true;
            var oConfigurationAnalyzer = new MachineConfigurationAnalyzer();

            inLogger.AddLogEntry("Entering LaunchExternalActions", ENTRY_TYPE.STANDARD_MESSAGE);

            try
            {
                foreach (Product oProduct in inPatch.Products)
                {
                    foreach (ExternalAction oAction in oProduct.ExternalActions)
                    {
                        if (oConfigurationAnalyzer.IsMachineInAValidConfiguration(oAction.AppliesToConfigurations))
                        {
                            inLogger.AddLogEntry("Current External Action: " + oAction.Name, ENTRY_TYPE.STANDARD_MESSAGE);

                            // Any other action type matches no case and leaves the result
                            // unchanged.
                            switch (oAction.ActionType)
                            {
                                case ACTION_TYPES.LAUNCH_EXE:
                                    inLogger.AddLogEntry("Launching EXE", ENTRY_TYPE.STANDARD_MESSAGE);
                                    bRetval &= StdLib.LaunchFile(StrMan.ExpVar(oAction.File), oAction.Flags, oAction.Wait);
                                    inLogger.AddLogEntry(oAction.Name + " launched successfully", ENTRY_TYPE.STANDARD_MESSAGE);
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // An exception anywhere ends both loops, so no further actions run.
                bRetval = false;
            }

            return bRetval;
        }
    }
}
