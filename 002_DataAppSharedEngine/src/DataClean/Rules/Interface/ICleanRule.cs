/*
 * Declares a clean rule element that adds a Guid ID and a Name.
 */
using System;

namespace DataApp.Shared.Engine.DataClean.Rules.Interface
{
    public interface ICleanRule : ICleanRuleElement
    {
        Guid ID { get; }

        String Name { get; }
    }
}
