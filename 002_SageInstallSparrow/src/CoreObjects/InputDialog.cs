namespace Sage.Install.Sparrow.CoreObjects
{
    /// <summary>
    /// A dialog the patch may show before it is applied.
    /// </summary>
    public class InputDialog
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string Text { get; set; }
        public bool Show { get; set; }
    }
}
