/*
 * Declares cloneable edit settings: a header flag, a read-only flag and a culture code string.
 */
using System;

namespace DataApp.Shared.Engine.ExchangeEdit.Interface
{
    public interface IConfiguration : ICloneable
    {
        Boolean HasHeader { get; set; }

        Boolean ReadOnly { get; set; }

        String CultureCode { get; set; }
    }
}
