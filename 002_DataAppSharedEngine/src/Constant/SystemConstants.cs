/*
 * Holds engine-wide constants; MAX_LIST_TASKS is the only one defined.
 */
namespace DataApp.Shared.Engine.Constant
{
    public static class SystemConstants
    {
        public const int MAX_LIST_TASKS = 3;
    }
}
