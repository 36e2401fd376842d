/*
 * Turns XML nodes into typed objects: Deserialize reads one node with a serializer whose root name
 * and namespace come from the node itself, and DeserializeList does the same for each node in
 * order. XmlSerializerFactory supplies those serializers from a cache shared across threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace PrilaDex.PIT.ApplicationLayer
{
    public static class XmlNodeExtensions
    {
        public static List<T> DeserializeList<T>(this XmlNodeList nodes)
        {
            return nodes.Cast<XmlNode>().Select(n => Deserialize<T>(n)).ToList();
        }

        public static T Deserialize<T>(this XmlNode node)
        {
            // A null node gives default(T), which is null for reference types and the zero value
            // for structs.
            if (node == null) return default(T);

            // Using the node's own name and namespace as the root lets T be read from elements
            // whose name differs from T's default root.
            var serializer = XmlSerializerFactory.Create(
                    typeof(T),
                    node.LocalName,
                    node.NamespaceURI);

            using (var reader = new XmlNodeReader(node))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }

    public static class XmlSerializerFactory
    {
        static readonly Dictionary<Tuple<Type, string, string>, XmlSerializer> cache
                = new Dictionary<Tuple<Type, string, string>, XmlSerializer>();

        static readonly object padlock = new object();

        public static XmlSerializer Create(Type serializedType, string rootName, string rootNamespace)
        {
            if (serializedType == null)
            {
                throw new ArgumentNullException();
            }

            // With no root override, the plain constructor is used, and the framework itself
            // reuses serializers built this way.
            if (rootName == null && rootNamespace == null)
            {
                return new XmlSerializer(serializedType);
            }

            // Each serializer built with an XmlRootAttribute emits a new generated assembly that
            // is never unloaded, so one is kept per type, name and namespace; the lock makes
            // lookup and insert atomic because Dictionary is not safe for concurrent writes.
            lock (padlock)
            {
                XmlSerializer serializer;
                var key = Tuple.Create(serializedType, rootName, rootNamespace);

                if (!cache.TryGetValue(key, out serializer))
                {
                    cache[key] = serializer = new XmlSerializer(
                            serializedType,
                            new XmlRootAttribute
                            {
                                ElementName = rootName,
                                Namespace = rootNamespace,
                            });
                }

                return serializer;
            }
        }
    }
}
