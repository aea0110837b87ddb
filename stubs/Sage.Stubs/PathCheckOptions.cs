// Stand-in for PathCheckOptions of the maker's Sage.UserInteraction.StandardUserInteraction.PathChecker assembly, which no registry serves.
// The 001 contracts only name this type and call none of its members, so it is a bare declaration.
namespace Sage.UserInteraction.StandardUserInteraction.PathChecker
{
    public class PathCheckOptions
    {
    }
}
