namespace DataApp.Shared.Engine.DataLocation.Container.Constant
{
    /// <summary>An enum constant representing the storage option</summary>
    public enum Storage
    {
        /// <summary>A constant representing the online option</summary>
        Online = 0x00,
        /// <summary>A constant representing the near line option</summary>
        NearLine = 0x01,
        /// <summary>A constant representing the off line option</summary>
        Offline = 0x02,
    }
}
