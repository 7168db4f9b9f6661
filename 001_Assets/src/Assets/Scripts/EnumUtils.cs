using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace PokerKO
{
    // Reads attributes put on enum values (on any of the names a value has).
    public static class EnumUtils
    {
        /// <summary>
        /// Returns null when no name of the value carries T. Several names may share one value, and
        /// the first one carrying T wins.
        /// </summary>
        public static T GetAttribute<T>(this Enum value) where T : Attribute
        {
            // Reflection on every call; nothing is cached.
            return value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(field => Equals(field.GetValue(null), value))
                .Select(field => (T)Attribute.GetCustomAttribute(field, typeof(T)))
                .FirstOrDefault(attribute => attribute != null);
        }

        public static bool HasAttribute<T>(this Enum value) where T : Attribute
        {
            return GetAttribute<T>(value) != null;
        }

        // The value's [Description] (e.g. a card number's "J"), else its name.
        public static string GetDescription(this Enum value)
        {
            var description = GetAttribute<DescriptionAttribute>(value);
            return description != null ? description.Description : value.ToString();
        }
    }
}
