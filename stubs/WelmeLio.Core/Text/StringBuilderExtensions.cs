// Stand-in for the vendor framework WelmeLio.Core (not available): StringBuilder helpers.
using System.Text;

namespace WelmeLio.Core.Text.Extensions
{
    public static class StringBuilderExtensions
    {
        /// <summary>Removes trailing white space.</summary>
        public static void RTrim(this StringBuilder builder)
        {
            int length = builder.Length;
            while (length > 0 && char.IsWhiteSpace(builder[length - 1]))
                length--;
            builder.Length = length;
        }

        public static bool EndsWith(this StringBuilder builder, char value)
            => builder.Length > 0 && builder[builder.Length - 1] == value;

        public static bool EndsWithAny(this StringBuilder builder, char[] values)
            => builder.Length > 0 && System.Array.IndexOf(values, builder[builder.Length - 1]) >= 0;
    }
}
