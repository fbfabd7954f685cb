/*
 * Holds shared engine constants. MAX_LIST_TASKS is a const of 3, so its value is compiled into
 * each caller.
 */
using System;

namespace DataApp.Shared.Engine.Constant
{
    public static class SystemContants
    {
        public const Int32 MAX_LIST_TASKS = 3;
    }
}
