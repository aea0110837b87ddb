/*
 * Checks StrMan's global expansion: a registered bracketed name matches in any letter case, an
 * unregistered one is left as written, and [ExecutingAssemblyPath] names an existing directory.
 */
using System;
using System.IO;
using Sage.Install.Sparrow.Libraries;
using Xunit;

namespace PatchEngineTests
{
    /// <summary>
    /// Variable expansion; StrMan is global, so the names are unique.
    /// </summary>
    public class StrManTests
    {
        [Fact]
        public void KnownVariablesExpandInAnyCaseAndUnknownOnesStay()
        {
            string id = Guid.NewGuid().ToString("N");
            StrMan.AddVariable("[Name" + id + "]", "value");
            string unknown = "[Other" + id + "]";

            // The whole reference is upper-cased, id included, so the match must ignore case.
            Assert.Equal("a value " + unknown, StrMan.ExpandVariables("a [NAME" + id.ToUpperInvariant() + "] " + unknown));
            Assert.True(Directory.Exists(StrMan.ExpandVariables("[ExecutingAssemblyPath]")));
        }
    }
}
