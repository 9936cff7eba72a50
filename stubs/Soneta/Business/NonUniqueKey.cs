// Stand-in for the host ERP's SDK: an index whose key is not unique (e.g. goods by EAN), so a key gives all
// rows that have it.
using System;
using System.Collections.Generic;

namespace Soneta.Business
{
    public class NonUniqueKey<T> : Key<T> where T : Row
    {
        public NonUniqueKey(Func<IEnumerable<T>> rows, Func<T, object> keyOf) : base(rows, keyOf) { }

        /// <summary>All rows whose key equals the given value, in key order.</summary>
        public new IEnumerable<T> this[object key] => Find(key);
    }
}
