/*
 * Declares the handler signature for cleaner change events: a sender and a CleanerChangeEventArgs.
 */
using System;

namespace DataApp.Shared.Engine.DataClean.Events
{
    public delegate void CleanerChangeEventDelegate(
        Object sender,
        CleanerChangeEventArgs args);
}
