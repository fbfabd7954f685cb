/*
 * Enumerates script dialects with explicit values 0 to 4, so moving members does not change their
 * numbers.
 */
namespace DataApp.Shared.Engine.Scripting.Constant
{
    public enum ScriptDialect
    {
        Default = 0,
        CSV = 1,
        HTML = 2,
        JSON = 3,
        SQL_Server = 4
    }
}
