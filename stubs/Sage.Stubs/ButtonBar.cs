// Stand-in for ButtonBar of the maker's Sage.Configuration assembly, which no registry serves.
// The 001 contracts only name this type and call none of its members, so it is a bare declaration.
namespace Sage.Configuration
{
    public class ButtonBar
    {
    }
}
