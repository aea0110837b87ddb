namespace Sage.Install.Sparrow.Libraries
{
    /// <summary>
    /// Tells whether the machine is in one of a comma-separated list of configurations
    /// (ACC_SERVER, ACC_WORKSTATION_FULL, ACC_WORKSTATION_PARTIAL, ESTIMATING).
    /// </summary>
    public class MachineConfigurationAnalyzer
    {
        // The machine's flags, read once.
        private readonly MachineConfiguration machine;

        public string AppliesToConfigurations { get; private set; }

        public MachineConfigurationAnalyzer() : this("")
        {
        }

        public MachineConfigurationAnalyzer(string appliesToConfigurations)
        {
            AppliesToConfigurations = appliesToConfigurations;
            machine = new MachineConfiguration();
        }

        public bool IsMachineInAValidConfiguration()
        {
            return IsMachineInAValidConfiguration(AppliesToConfigurations);
        }

        /// <summary>
        /// True when the list is empty or the machine is in one of the listed configurations
        /// (entries trimmed, case-insensitive).
        /// </summary>
        public bool IsMachineInAValidConfiguration(string configurations)
        {
            if (configurations.Trim() == "")
            {
                return true;
            }

            foreach (string configuration in configurations.Split(','))
            {
                if (IsInConfiguration(configuration.Trim().ToUpperInvariant()))
                {
                    return true;
                }
            }

            return false;
        }

        public bool tcACC_SERVER()
        {
            return machine.AccountingServer;
        }

        public bool tcESTIMATING()
        {
            return machine.Estimating;
        }

        private bool IsInConfiguration(string configuration)
        {
            switch (configuration)
            {
                case "ACC_SERVER":
                    return machine.AccountingServer;
                case "ACC_WORKSTATION_FULL":
                    return machine.AccountingWorkstationFull;
                case "ACC_WORKSTATION_PARTIAL":
                    return machine.AccountingWorkstationPartial;
                case "ESTIMATING":
                    return machine.Estimating;
                default:
                    return false;
            }
        }
    }
}
