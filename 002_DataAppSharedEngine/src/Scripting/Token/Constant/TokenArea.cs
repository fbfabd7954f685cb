/*
 * A flags enum with one bit: Job is 8, and All equals Job.
 */
using System;

namespace DataApp.Shared.Engine.Scripting.Token.Constant
{
    [Flags]
    public enum TokenArea
    {
        Job  = 0b0000_1000,

        All = Job
    }
}
