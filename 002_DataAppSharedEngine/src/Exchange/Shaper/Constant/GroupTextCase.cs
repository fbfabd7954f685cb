namespace DataApp.Shared.Engine.Exchange.Shaper.Constant
{
    /// <summary>An enum constant representing the group text case option</summary>
    public enum GroupTextCase
    {
        /// <summary>A constant representing the source option</summary>
        Source,
        /// <summary>A constant representing the upper option</summary>
        Upper,
        /// <summary>A constant representing the lower option</summary>
        Lower
    }
}
