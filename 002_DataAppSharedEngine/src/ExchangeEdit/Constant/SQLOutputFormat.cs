namespace DataApp.Shared.Engine.ExchangeEdit.Constant
{
    /// <summary>Values that represent SQL output formats.</summary>
    public enum SQLOutputFormat
    {
        /// <summary>A constant representing the insert option</summary>
        INSERT,
        /// <summary>A constant representing the update option</summary>
        UPDATE,
        /// <summary>An insert whose values are passed as parameters (sp_executesql)</summary>
        Parameterized
    }
}
