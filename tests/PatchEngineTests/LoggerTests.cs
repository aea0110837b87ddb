/*
 * Exercises Logger in two ways. It checks that both suppressing dialog modes return
 * DialogResult.OK from AddLogEntry without waiting on a message box. It also checks that each new
 * XML log name is an unwritten path and that WriteXML reaches a target whose path passes through a
 * Backups folder that does not exist.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Sage.Install.Sparrow.CoreObjects;
using Sage.Install.Sparrow.Libraries;
using Xunit;

namespace PatchEngineTests
{
    /// <summary>
    /// The Logger's silent answers and its log files.
    /// </summary>
    public class LoggerTests
    {
        [Fact]
        public async Task SuppressingModesAnswerAQuestionOKWithoutABox()
        {
            foreach (DIALOG_MODE mode in new[] { DIALOG_MODE.suppress_all_dialogs, DIALOG_MODE.suppress_all_user_input_dialogs })
            {
                var logger = new Logger { DialogMode = mode };
                // A box would block; the answer must come at once.
                Task<DialogResult> answer = Task.Run(() => logger.AddLogEntry(
                    "Go on?", ENTRY_TYPE.STANDARD_MESSAGE, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question));
                // The call runs on a pool thread, so a blocking box shows up here as a ten second
                // timeout rather than a hung test. OK is expected even though the buttons offered
                // were Yes and No.
                Assert.True(await Task.WhenAny(answer, Task.Delay(10000)) == answer, mode + " showed a box");
                Assert.Equal(DialogResult.OK, await answer);
            }
        }

        [Fact]
        public void LogNamesAreNewAndLogsGoThroughAMissingBackupsFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pe-log-" + Guid.NewGuid().ToString("N"));
            try
            {
                var logger = new Logger();
                var patch = new Patch { Name = "Example" };
                logger.AddLogEntry("an entry", ENTRY_TYPE.STANDARD_MESSAGE);
                string first = logger.GetNewXMLLogName(patch, dir);
                logger.WriteXML(patch, first);
                Assert.True(File.Exists(first));
                // Once the first log exists, asking again must give a different path that has not
                // been written yet.
                Assert.False(File.Exists(logger.GetNewXMLLogName(patch, dir)));

                // The backslashes and the '..' through the never-created Backups folder must
                // resolve to dir/TempLog.xml, which the next line reads.
                logger.WriteXML(patch, dir + "\\Backups\\..\\TempLog.xml");
                Assert.Contains("an entry", File.ReadAllText(Path.Combine(dir, "TempLog.xml")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
