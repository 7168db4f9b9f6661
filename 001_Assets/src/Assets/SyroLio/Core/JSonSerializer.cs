using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

// The game names the serializer from SyroLio.Core (its users import only that namespace).
namespace SyroLio.Core
{
    public static class JSonSerializer
    {
        /// <summary>
        /// Logging settings: members that would loop back to an object already being written are
        /// skipped rather than throwing.
        /// </summary>
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsContractResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            // logging a message must never throw: members that can't be read are left out
            Error = (sender, args) => args.ErrorContext.Handled = true
        };

        // what is read replaces what a constructor filled in (a list made by the constructor is not added to)
        private static readonly JsonSerializerSettings ReadSettings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string Serialize(object obj, bool pretty = false)
        {
            return JsonConvert.SerializeObject(obj, pretty ? Formatting.Indented : Formatting.None, Settings);
        }

        /// <summary>
        /// ReadSettings has no error handler, so malformed JSON or a mismatched type throws to the
        /// caller.
        /// </summary>
        public static object Deserialize(string json, Type type)
        {
            return JsonConvert.DeserializeObject(json, type, ReadSettings);
        }

        // An object is its public fields, as Unity serializes it: computed properties are neither read nor written.
        private sealed class FieldsContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                // Inherited public fields are included too; private fields and all properties are
                // not.
                return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public).Cast<MemberInfo>().ToList();
            }
        }
    }
}
