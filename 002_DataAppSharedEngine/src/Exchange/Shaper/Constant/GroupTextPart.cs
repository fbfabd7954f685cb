namespace DataApp.Shared.Engine.Exchange.Shaper.Constant
{
    /// <summary>An enum constant representing the group text part option</summary>
    public enum GroupTextPart
    {
        /// <summary>A constant representing the field option</summary>
        Field,
        /// <summary>A constant representing the field front option</summary>
        FieldFront,
        /// <summary>A constant representing the field end option</summary>
        FieldEnd
    }
}
