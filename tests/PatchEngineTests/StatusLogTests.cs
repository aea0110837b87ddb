/*
 * Checks that frmStatusLog joins appended lines with CR LF, and that Close only hides the window,
 * leaving it undisposed with its text intact.
 */
using Sage.Install.Sparrow.Libraries;
using Xunit;

namespace PatchEngineTests
{
    /// <summary>
    /// The status log window (needs a display: run under xvfb-run).
    /// </summary>
    public class StatusLogTests
    {
        [Fact]
        public void LinesAreJoinedByCrLfAndClosingOnlyHides()
        {
            using (var log = new frmStatusLog(""))
            {
                log.AppendLine("first");
                log.AppendLine("second");
                Assert.Equal("first\r\nsecond", log.LogText);

                log.Show();
                // The form survives Close, so the using block still disposes it.
                log.Close();
                Assert.False(log.Visible);
                Assert.False(log.IsDisposed);
                Assert.Equal("first\r\nsecond", log.LogText);
            }
        }
    }
}
