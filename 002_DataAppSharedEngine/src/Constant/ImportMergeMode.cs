namespace DataApp.Shared.Engine.Constant
{
    /// <summary>An import merge mode.</summary>
    public enum ImportMergeMode
    {
        /// <summary>A constant representing the reset target option</summary>
        ResetTarget = 0,
        /// <summary>A constant representing the update target option</summary>
        UpdateTarget = 1,

    };

}
