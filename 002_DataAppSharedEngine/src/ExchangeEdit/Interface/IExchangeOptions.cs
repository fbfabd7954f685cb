using System;

namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    /// <summary>
    /// Options for one exchange (such as ExchangeOptionsCSV); adapters take them with the
    /// configuration and container.
    /// </summary>
    public interface IExchangeOptions : ICloneable
    {
    }
}
