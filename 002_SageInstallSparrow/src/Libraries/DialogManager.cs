using System.Windows.Forms;
using Sage.Install.Sparrow.CoreObjects;

namespace Sage.Install.Sparrow.Libraries
{
    /// <summary>
    /// Shows the input dialogs the patch manifest declares.
    /// </summary>
    public static class DialogManager
    {
        /// <summary>
        /// Removes the dialogs not marked Show from the patch, then shows the rest in order.
        /// </summary>
        public static void DisplayInputDialogs(Patch patch)
        {
            for (int i = patch.InputDialogs.Count - 1; i >= 0; i--)
            {
                if (!((InputDialog)patch.InputDialogs[i]).Show)
                {
                    patch.InputDialogs.RemoveAt(i);
                }
            }

            foreach (InputDialog dialog in patch.InputDialogs)
            {
                PatchEngine.logger.AddLogEntry(dialog.Text, ENTRY_TYPE.STANDARD_MESSAGE, dialog.Caption,
                                               MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
