/*
 * Extends the root with a Loading flag, usage counts by element ID, lookup of column and row
 * selectors by ID, Boolean-returning undo batch enter and exit calls, and a selector usage
 * refresh.
 */
using System;

namespace DataApp.Shared.Engine.DataClean.Rules.Interface
{
    public interface ICleanRuleRootFull : ICleanRuleRoot, ICleanRuleElement
    {
        Boolean Loading { get; }

        Int32 CountUsage(Guid elementID);

        ICleanRuleElement ResolveColumnSelector(Guid selectorID);

        ICleanRuleElement ResolveRowSelector(Guid selectorID);

        Boolean EnterUndoBatch();

        Boolean ExitUndoBatch();

        void RefreshSelectorUsageCount();
    }
}
