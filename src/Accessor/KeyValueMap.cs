using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
    /// <summary>
    /// Class KeyValueMap, based on dictionary.
    /// </summary>
    [Serializable]
    [XmlRootAttribute("Mapping")]
    public class KeyValueMap<TKeys, TValue> : IKeyValueMap<TKeys, TValue>, ISerializable
    {
        /// <summary>
        /// Accessor serialization error
        /// </summary>
        private const string SerializationAssertionText = "Accessor serialization error";
        /// <summary>
        /// keys
        /// </summary>
        private const string KeysKey = "keys";
        /// <summary>
        /// values
        /// </summary>
        private const string ValuesKey = "values";
        /// <summary>
        /// internal dictionary
        /// </summary>
        private readonly IDictionary<TKeys, TValue> internalDictionary = new Dictionary<TKeys, TValue>();

        /// <summary>
        /// constructor
        /// </summary>
        public KeyValueMap()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="info">serialization information</param>
        /// <param name="context">streaming context</param>
        public KeyValueMap(SerializationInfo info, StreamingContext context)
        {
            // Keys and values are stored as two parallel arrays of equal length; index i of one
            // belongs with index i of the other.
            var keys = (TKeys[])info.GetValue(KeysKey, typeof(TKeys[]));
            var values = (TValue[])info.GetValue(ValuesKey, typeof(TValue[]));
            // Duplicate keys in the stream do not throw: the later value overwrites the earlier
            // one.
            for (var i = 0; i < keys.Count(); ++i)
            {
                this.internalDictionary[keys[i]] = values[i];
            }
        }

        /// <summary>
        /// indexer
        /// </summary>
        public TValue this[TKeys key]
        {
            get
            {
                // Throws KeyNotFoundException for a missing key; call ContainsKey first when the
                // key may be absent.
                return this.internalDictionary[key];
            }

            set
            {
                this.internalDictionary[key] = value;
            }
        }

        /// <summary>
        /// Clears the dictionary.
        /// </summary>
        public void Clear()
        {
            this.internalDictionary.Clear();
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The context.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Both arrays are sized once from the count, so the dictionary must not change while
            // they are filled.
            var keys = new TKeys[this.internalDictionary.Count()];
            var values = new TValue[this.internalDictionary.Count()];
            var i = 0;
            // Keys and values are copied in the same pass so their array positions stay paired.
            foreach (var keyValue in this.internalDictionary)
            {
                keys[i] = keyValue.Key;
                values[i] = keyValue.Value;
                i++;
            }

            info.AddValue(KeysKey, keys);
            info.AddValue(ValuesKey, values);
        }

        /// <summary>
        /// Containses the key.
        /// </summary>
        /// <param name="k">The key.</param>
        /// <returns>Contains the key.</returns>
        public bool ContainsKey(TKeys k)
        {
            return this.internalDictionary.ContainsKey(k);
        }

        /// <summary>   
        /// Gets the Count of this dictionary in the form of: "Count".
        /// </summary>
        public int Count => this.internalDictionary.Count();
    }
}
