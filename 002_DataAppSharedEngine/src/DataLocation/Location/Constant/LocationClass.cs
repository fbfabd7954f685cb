namespace DataApp.Shared.Engine.DataLocation.Location.Constant
{
    /// <summary>Values that represent location container classes.</summary>
    public enum LocationClass
    {
        /// <summary>A constant representing this</summary>
        None,
        /// <summary>A constant representing the folder of the physical device</summary>
        FileSystemFolder
    }
}
