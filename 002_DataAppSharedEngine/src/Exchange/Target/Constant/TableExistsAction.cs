/*
 * Enumerates the choices when a target table exists: recreate, truncate, append, or skip the rule.
 */
namespace DataApp.Shared.Engine.Exchange.Target.Constant
{
    public enum TableExistsAction
    {
        RecreateTable,
        TruncateTable,
        AppendData,
        SkipRule
    }
}
