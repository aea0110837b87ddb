/*
 * Checks by reflection that no interface in the assembly holding IPathChecker gives the same
 * DispId to two of its own public instance members. Each clash is reported by interface name,
 * DispId value and the names of the members that share it.
 */
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Sage.EstUserAccountControl.PathChecker.ComCallableWrappers;
using Xunit;

namespace ContractTests
{
    public class DispIdTests
    {
        // Late-bound callers bind to DispIds: two members of one interface must never share one.
        [Fact]
        public void NoTwoMembersOfAnInterfaceShareADispId()
        {
            var interfaces = typeof(IPathChecker).Assembly.GetTypes().Where(t => t.IsInterface).ToList();
            // Guards against a pass that proves nothing: if the assembly held no interfaces, the
            // loop below would check nothing.
            Assert.NotEmpty(interfaces);
            foreach (var type in interfaces)
            {
                var clashes = type.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Select(m => new { m.Name, Attr = m.GetCustomAttribute<DispIdAttribute>() })
                    .Where(m => m.Attr != null)
                    .GroupBy(m => m.Attr.Value)
                    .Where(g => g.Count() > 1)
                    .Select(g => type.Name + " DispId " + g.Key + ": " + string.Join(", ", g.Select(m => m.Name)));
                Assert.Empty(clashes);
            }
        }
    }
}
