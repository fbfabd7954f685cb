namespace DataApp.Shared.Engine.Exchange.Constant
{
    /// <summary>Values that represent ConflictState.</summary>
    public enum ConflictState
    {
        /// <summary>A constant representing the normal option</summary>
        Normal,
        /// <summary>A constant representing the source is target option</summary>
        SourceIsTarget,
        /// <summary>A constant representing the target multi source option</summary>
        TargetMultiSource
    }
}
