// Stand-in for the vendor framework WelmeLio.Core (not available): a fixed snapshot of items (rows,
// known by their 64-bit IDs) in a given order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace WelmeLio.Core.Collections.IDCollection
{
    /// <summary>A snapshot of items in order; it does not change once made.</summary>
    public class IDIndexStatic64<T> : IEnumerable<T>
    {
        private readonly List<T> _items;

        public IDIndexStatic64(IEnumerable<T> items)
        {
            _items = items.ToList();
        }

        public int Count => _items.Count;

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }
}
