/*
 * Config uses a policy to turn objects into text and back, and to get the file extension it
 * appends to names. The JSON policy passes both directions to JSonSerializer and gives ".json".
 */
using System;
using SyroLio.Core;

namespace SyroLio.Data.Serialization
{
    public interface ISerializationPolicy
    {
        string Extension { get; }

        string Serialize(object obj);

        object Deserialize(string data, Type type);
    }

    public sealed class JSonSerializationPolicy : ISerializationPolicy
    {
        public string Extension
        {
            get { return ".json"; }
        }

        public string Serialize(object obj)
        {
            return JSonSerializer.Serialize(obj, true);
        }

        public object Deserialize(string data, Type type)
        {
            return JSonSerializer.Deserialize(data, type);
        }
    }
}
