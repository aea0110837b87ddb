/*
 * Records, once at construction, whether estimating and each accounting role are present on this
 * machine, as reported by a registry analyzer, with each flag defaulting to false.
 */
using System;

namespace Sage.Install.Sparrow.Libraries
{
    public class MachineConfiguration
    {
        public bool Estimating { get; private set; }
        public bool AccountingServer { get; private set; }
        public bool AccountingWorkstationFull { get; private set; }
        public bool AccountingWorkstationPartial { get; private set; }
        /// <summary>
        /// Flags start false, so if the analyzer throws partway, flags not yet reached stay false
        /// while ones already set keep their value.
        /// </summary>
        public MachineConfiguration()
        {
            Estimating = false;
            AccountingServer = false;
            AccountingWorkstationFull = false;
            AccountingWorkstationPartial = false;           
            try
            {
                tsRegistryAnalyzer regAnalyzer = new tsRegistryAnalyzer();
                // Each accounting role also requires accounting to be installed, so IsServer true
                // without accounting leaves AccountingServer false.
                if ((regAnalyzer.IsAccountingInstalled) &&
                    (regAnalyzer.IsWorkstationPartial))
                {
                    AccountingWorkstationPartial = true;
                }

                if ((regAnalyzer.IsAccountingInstalled) &&
                    (regAnalyzer.IsServer))
                {
                    AccountingServer = true;
                }

                if ((regAnalyzer.IsAccountingInstalled) &&
                    (regAnalyzer.IsWorkstationFull))
                {
                    AccountingWorkstationFull = true;
                }

                // Estimating is copied directly, independent of accounting.
                Estimating = (regAnalyzer.IsEstimatingInstalled);
            }
            catch (Exception)
            {
                //Do nothing
            }
        }        
    }
}
