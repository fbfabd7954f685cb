/*
 * Enumerates the choices when a target table is missing: create it or skip the rule.
 */
namespace DataApp.Shared.Engine.Exchange.Target.Constant
{
    public enum TableMissingAction
    {
        CreateTable,
        SkipRule
    }
}
