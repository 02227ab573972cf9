/*
 * Stores values of any type under a key and reads them back as a requested type.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Vellelor.Utilities
{
    public class Cache<Key>
    {
        private Dictionary<Key, object> data;

        public Cache()
        {
            data = new Dictionary<Key, object>();
        }

        public bool HasValue(Key key)
        {
            return data.ContainsKey(key);
        }

        /// <summary>
        /// Returns false with default(T) when the key is absent or the stored value is not a T; the
        /// is-check also accepts derived types.
        /// </summary>
        public bool TryGetValue<T>(Key key, out T value)
        {
            bool result = false;

            value = default(T);

            object cachedValue;
            if (data.TryGetValue(key, out cachedValue))
            {
                if (cachedValue is T)
                {
                    value = (T)cachedValue;
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Needs an exact runtime type match, so a value of a derived type yields default(T); a
        /// missing key throws KeyNotFoundException from the dictionary indexer.
        /// </summary>
        public T GetValue<T>(Key key)
        {
            T result = default(T);

            object o = data[key];
            if (o.GetType() == typeof(T))
            {
                result = (T)o;
            }

            return result;
        }

        /// <summary>
        /// Adds or overwrites the value for the key.
        /// </summary>
        public void SetValue(Key key, object value)
        {
            data[key] = value;
        }
    }
}
