/*
 * Internal disposable contract for resetting an index and setting the owning LocationCollection.
 */
using System;

namespace DataApp.Shared.Engine.DataLocation.Location.Interface
{
    internal interface ILocationInt : IDisposable
    {
        void ResetIndex();
        void SetOwner(LocationCollection ruleElement);
    }
}
