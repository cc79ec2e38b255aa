// Stand-in for the host application's library torneTec.BusNavigator.BusConfigurationDocument: the XML serializer cache and helpers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace torneTec.BusNavigator.BusConfigurationDocument
{
    public partial class XMLSerializerCache
    {
        private readonly Dictionary<Type, XmlSerializer> serializers = new Dictionary<Type, XmlSerializer>();

        public static XMLSerializerCache Instance { get; } = new XMLSerializerCache();

        public XmlSerializer GetSerializer(Type type)
        {
            lock (serializers)
            {
                if (!serializers.TryGetValue(type, out var serializer))
                {
                    serializer = new XmlSerializer(type);
                    serializers.Add(type, serializer);
                }
                return serializer;
            }
        }
    }

    /// <summary>A string writer that reports the encoding it was given.</summary>
    public partial class StringWriterWithEncoding : StringWriter
    {
        private readonly Encoding encoding;

        public StringWriterWithEncoding(Encoding encoding)
        {
            this.encoding = encoding;
        }

        public override Encoding Encoding => encoding;
    }
}
