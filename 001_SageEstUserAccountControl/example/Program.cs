using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ContractExample
{
    /// <summary>
    /// Prints each COM-visible interface of the contract library with its GUID, and each member's
    /// DispId and name, as late-bound callers bind to them.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            Assembly contracts = Assembly.Load("Sage.EstUserAccountControl");

            foreach (Type type in contracts.GetTypes().Where(t => t.IsInterface && IsComVisible(t)).OrderBy(t => t.FullName))
            {
                Console.WriteLine("{0} {{{1}}}", type.FullName, type.GUID.ToString().ToUpperInvariant());
                foreach (MemberInfo member in type.GetMembers().Where(m => !(m is MethodInfo) || !((MethodInfo)m).IsSpecialName))
                {
                    var dispId = member.GetCustomAttribute<DispIdAttribute>();
                    Console.WriteLine("  {0,4}  {1}", dispId == null ? "-" : dispId.Value.ToString(), member.Name);
                }
            }
        }

        private static bool IsComVisible(Type type)
        {
            var visible = type.GetCustomAttribute<ComVisibleAttribute>();
            return visible == null || visible.Value;
        }
    }
}
