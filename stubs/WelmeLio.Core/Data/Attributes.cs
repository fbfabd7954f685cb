// Stand-in for the vendor framework WelmeLio.Core (not available): attributes that describe
// settings for help and editors.
using System;

namespace WelmeLio.Core.Data.Schema.PropertyType
{
    /// <summary>Marks a setting to be listed in help, with its help text.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ShowInHelpAttribute : Attribute
    {
        public string Help { get; set; }
    }
}
