namespace Sage.Install.Sparrow.CoreObjects
{
    /// <summary>
    /// A program a product runs after its files are deployed.
    /// </summary>
    public class ExternalAction
    {
        public string Name { get; set; }

        // Compared with the ACTION_TYPES constants.
        public string ActionType { get; set; }
        public string File { get; set; }

        // The arguments.
        public string Flags { get; set; }
        public bool Wait { get; set; }
        public string AppliesToConfigurations { get; set; }
    }
}
