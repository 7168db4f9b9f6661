using System;

namespace PokerKO
{
    // Reads attributes put on enum values.
    public static class EnumUtils
    {
        public static T GetAttribute<T>(this Enum value) where T : Attribute
        {
            var field = value.GetType().GetField(value.ToString());
            return field == null ? null : (T)Attribute.GetCustomAttribute(field, typeof(T));
        }

        public static bool HasAttribute<T>(this Enum value) where T : Attribute
        {
            return GetAttribute<T>(value) != null;
        }
    }
}
