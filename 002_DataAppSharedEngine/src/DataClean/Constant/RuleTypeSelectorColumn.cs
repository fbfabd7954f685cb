/*
 * Enumerates how columns are selected: all of them, a list, or a range.
 */
using System;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.DataClean.Constant
{
    public enum RuleTypeSelectorColumn
    {
        All,
        List,
        Range
    }
}
