// Stand-in for TaskDialogResult of the maker's Sage.UserInteraction.TaskDialog assembly, which no registry serves.
// The 001 contracts only name this type and call none of its members, so it is a bare declaration.
namespace Sage.UserInteraction.TaskDialog
{
    public enum TaskDialogResult
    {
    }
}
