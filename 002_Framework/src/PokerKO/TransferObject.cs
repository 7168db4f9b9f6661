/*
 * Converts public fields marked with an index attribute to and from nested Dictionary<byte,
 * object> maps. Serialize walks each marked field, and SerializeValue handles the elements of
 * arrays, lists and dictionaries. Deserialize creates the instance and ApplyFields fills it,
 * recursing into nested objects and collections, while DeserializeValue restores enums and dates.
 * Enums travel as name strings, DateTime as file-time longs, and collections as maps keyed by
 * element position or by numeric key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SyroLio.Core;

namespace PokerKO
{
	public abstract class TransferObject : Observable
	{
		/// <summary>
		/// Marks a field for transfer under a byte key; the parameterless form leaves Index at 0.
		/// Keys must be unique across a type and its base types, because Serialize adds each key
		/// with Dictionary.Add, which throws on a repeat.
		/// </summary>
		public sealed class Field : Attribute
		{
			public readonly byte Index;
			
			public Field (byte index)
			{
				Index = index;
			}
			
			public Field ()
			{
			}
		}
		
		protected TransferObject ()
		{
		}
		
		/// <summary>
		/// Key types allowed for dictionary fields; keys of any other non-enum type are skipped
		/// when serializing.
		/// </summary>
		private static HashSet<Type> NumericTypes = new HashSet<Type> {
			typeof(int),
	        typeof(uint),
	        typeof(double),
			typeof(decimal),
			typeof(short),
			typeof(long),
			typeof(byte)
		};

		/// <summary>
		/// Only public fields are visited, inherited ones included, and a field without the
		/// attribute is ignored, so properties such as computed flags never travel.
		/// </summary>
		public static Dictionary<byte, object> Serialize (TransferObject transferObject)
		{
			var dictionary = new Dictionary<byte, object> ();
			
			var fields = transferObject.GetType ().GetFields ();
			foreach (var fieldInfo in fields) {
				var attributes = fieldInfo.GetCustomAttributes (typeof(Field), true);
				foreach (Field fieldAttribute in attributes) {
					var value = fieldInfo.GetValue (transferObject);
					
					if (fieldInfo.FieldType.IsEnum) {
						dictionary.Add (fieldAttribute.Index, value.ToString ());
					} else if (fieldInfo.FieldType.IsClass &&
					           fieldInfo.FieldType.IsSubclassOf (typeof(TransferObject))) {
						var item = (TransferObject)value;
						// A null nested object is left out rather than sent as null, so the
						// receiver keeps whatever its constructor set, such as the new HandRankTO
						// for Person.HighestHand.
						if (item == null)
							continue;
						var itemDictionary = Serialize (item);
						dictionary.Add (fieldAttribute.Index, itemDictionary);
					} else if (fieldInfo.FieldType.IsArray) {
						var array = (Array) fieldInfo.GetValue (transferObject);
						if (array != null) {
							var arrayDictionary = new Dictionary<byte, object> ();
							for (int i = 0; i < Math.Min (array.Length, 0xff); i++) {
								var item = array.GetValue (i);
								arrayDictionary.Add ((byte)i, item == null ? null : SerializeValue (item, item.GetType ()));
							}
							dictionary.Add (fieldAttribute.Index, arrayDictionary);
						}
					} else if (IsGenericDictionary (fieldInfo.FieldType)) {
						var collection = (IDictionary)value;
						if (collection != null) {
							var collectionDictionary = new Dictionary<byte, object> ();
							foreach (var key in collection.Keys) {
								var item = collection[key];
								// Keys are narrowed to a byte, so a key outside 0 to 255 makes
								// Convert.ToByte throw OverflowException, as an int key of 300
								// would. Values must be non-null because their runtime type is
								// read.
								if (NumericTypes.Contains (key.GetType ()) || key.GetType ().IsEnum) {
									var index = Convert.ToByte (key);
									collectionDictionary.Add (index, SerializeValue (item, item.GetType ()));
								}
							}
					
							dictionary.Add (fieldAttribute.Index, collectionDictionary);
						}
					} else if (IsGenericList (fieldInfo.FieldType)) {
						var list = (IList)value;
						if (list != null) {
							var listDictionary = new Dictionary<byte, object> ();
							// Items are keyed by (byte)i, so a 257th item wraps to key 0 and Add
							// throws on the repeat; items must be non-null.
							for (int i = 0; i < list.Count; i++) {
								var item = list [i];
								listDictionary.Add ((byte)i, SerializeValue (item, item.GetType ()));
							}
							dictionary.Add (fieldAttribute.Index, listDictionary);
						}
					} else if (fieldInfo.FieldType == typeof(DateTime)) {
						// A DateTime goes out as a UTC Windows file time; dates before 1601 make
						// ToFileTimeUtc throw.
						dictionary.Add (fieldAttribute.Index, ((DateTime)value).ToFileTimeUtc ());
					} else
						dictionary.Add (fieldAttribute.Index, value);
				}
			}
			
			return dictionary;
		}
		
		/// <summary>
		/// Converts one collection element by its runtime type under the same rules as Serialize. A
		/// reference type that is none of TransferObject, string, array, dictionary or list comes
		/// back null.
		/// </summary>
		private static object SerializeValue (object item, Type type)
		{
			object result = null;
			if (type.IsSubclassOf (typeof(TransferObject))) {
				result = Serialize ((TransferObject)item);
				// value is based on sockets data type, it can contains only simple types
			} else if ((type.IsValueType && type != typeof(DateTime) && !type.IsEnum) || type == typeof(string)) {
				result = item;
			} else if (type == typeof(DateTime)) {
				result = ((DateTime)item).ToFileTimeUtc ();
			} else if (type.IsEnum) {
				return item.ToString ();
			} else if (type.IsArray) {
				var array = (Array) item;
				if (array != null) {
					var arrayDictionary = new Dictionary<byte, object> ();
					for (int i = 0; i < Math.Min (array.Length, 0xff); i++) {
						var element = array.GetValue (i);
						arrayDictionary.Add ((byte)i, element == null ? null : SerializeValue (element, element.GetType ()));
					}
					result = arrayDictionary;
				}
			} else if (IsGenericDictionary (type)) {
				var collection = (IDictionary)item;
				if (collection != null) {
					var collectionDictionary = new Dictionary<byte, object> ();
					foreach (var key in collection.Keys) {
						var collectionValue = collection [key];
						if (NumericTypes.Contains (key.GetType ()) || key.GetType ().IsEnum) {
							var index = Convert.ToByte (key);
							collectionDictionary.Add (index, SerializeValue (collectionValue, collectionValue.GetType ()));
						}
					}
					result = collectionDictionary;
				}
			} else if (IsGenericList (type)) {
				var list = (IList)item;
				var listDictionary = new Dictionary<byte, object> ();
				for (int i = 0; i < list.Count; i++) {
					var listValue = list [i];
					listDictionary.Add ((byte)i, SerializeValue (listValue, listValue.GetType ()));
				}
				result = listDictionary;
			}
			
			return result;
		}

		// reads back an element that SerializeValue wrote as a simple type
		private static object DeserializeValue (object value, Type type)
		{
			// Enum.Parse accepts the name string written by serialization and also a numeric
			// string such as "3".
			if (type.IsEnum) {
				return Enum.Parse (type, value.ToString ());
			}
			if (type == typeof(DateTime)) {
				// The unboxing cast needs exactly a boxed long; a boxed int here throws
				// InvalidCastException.
				return DateTime.FromFileTimeUtc ((long)value);
			}
			// Any other value is returned as received, so it must already have the element type.
			return value;
		}

		/// <summary>
		/// Requires a public parameterless constructor on type, which Activator.CreateInstance
		/// calls before the fields are applied.
		/// </summary>
		public static TransferObject Deserialize (Type type, Dictionary<byte, object> data)
		{
			if (type == null) {
				throw new ArgumentNullException ("type");
			}
			if (!typeof(TransferObject).IsAssignableFrom (type)) {
				throw new ArgumentException ("Type is not a transfer object", "type");
			}
			var transferObject = (TransferObject)Activator.CreateInstance (type);
			ApplyFields (transferObject, data);
			return transferObject;
		}

		/// <summary>
		/// Fills an existing instance in place. Indices missing from data are skipped, so those
		/// fields keep their current values; a NetworkMessage, for example, keeps its constructor's
		/// fresh Id when 0xFE is absent.
		/// </summary>
		public static void ApplyFields (TransferObject transferObject, Dictionary<byte, object> data)
		{
			var fields = transferObject.GetType ().GetFields ();
			foreach (var fieldInfo in fields) {
				var attributes = fieldInfo.GetCustomAttributes (typeof(Field), true);
				foreach (Field fieldAttribute in attributes) {
					if (!data.ContainsKey (fieldAttribute.Index)) {
						continue;
					}

					if (fieldInfo.FieldType.IsEnum) {
						fieldInfo.SetValue (transferObject, Enum.Parse (fieldInfo.FieldType, data [fieldAttribute.Index].ToString ()));
					} else if (fieldInfo.FieldType.IsClass &&
					           fieldInfo.FieldType.IsSubclassOf (typeof(TransferObject)) &&
					           data [fieldAttribute.Index] is Dictionary<byte, object>) {
						// Built fresh rather than merged into the existing object. An entry that
						// is not a map, such as null, skips this branch and reaches the final
						// plain assignment.
						var item = (TransferObject)Activator.CreateInstance (fieldInfo.FieldType);
						ApplyFields (item, (Dictionary<byte, object>)data [fieldAttribute.Index]);
						fieldInfo.SetValue (transferObject, item);
					} else if (fieldInfo.FieldType.IsArray) {
						var collection = (Dictionary<byte, object>)data [fieldAttribute.Index];
						// Length is the entry count and each byte key is an element position, so
						// keys must run from 0 to count-1. Null entries, and element types that
						// are neither transfer objects, value types nor strings, stay null.
						var array = Array.CreateInstance (fieldInfo.FieldType.GetElementType (), collection.Count);
						foreach (var key in collection.Keys) {
							if (collection [key] != null && fieldInfo.FieldType.GetElementType ().IsSubclassOf (typeof(TransferObject))) {
								var item = (TransferObject)Activator.CreateInstance (fieldInfo.FieldType.GetElementType ());
								ApplyFields (item, (Dictionary<byte, object>)collection [key]);
								array.SetValue (item, key);
							} else if (fieldInfo.FieldType.GetElementType ().IsValueType ||
								           fieldInfo.FieldType.GetElementType () == typeof(string)) {
								array.SetValue (DeserializeValue (collection [key], fieldInfo.FieldType.GetElementType ()), key);
							}
						}
						fieldInfo.SetValue (transferObject, array);
					} else if (IsGenericDictionary (fieldInfo.FieldType)) {
						var keyType = fieldInfo.FieldType.GetGenericArguments () [0];
						var valueType = fieldInfo.FieldType.GetGenericArguments () [1];
						var collection = (IDictionary)Activator.CreateInstance (typeof(Dictionary<,>).MakeGenericType (keyType, valueType));
						var collectionDictionary = (Dictionary<byte, object>)data [fieldAttribute.Index];
						// The Keys and Values of one Dictionary enumerate in matching order, so
						// keys[i] pairs with values[i]. Each byte key is widened back, for example
						// byte 3 to int 3 or to the enum member with value 3. Value types of any
						// other kind leave the dictionary empty.
						var keys = collectionDictionary.Keys.ToList ();
						if (valueType.IsSubclassOf (typeof(TransferObject))) {
							var values = collectionDictionary.Values.Cast<Dictionary<byte, object> > ().ToList ();
							for (int i = 0; i < collectionDictionary.Count; i++) {
								var key = keyType.IsEnum ? Enum.ToObject (keyType, keys[i]) : Convert.ChangeType (keys[i], keyType);
								var item = Activator.CreateInstance (valueType);
								ApplyFields ((TransferObject)item, values [i]);
								collection.Add (key, item);
							}
						} else if (valueType.IsValueType || valueType == typeof(string)) {
							var values = collectionDictionary.Values.ToList ();
							for (int i = 0; i < collectionDictionary.Count; i++) {
								var key = keyType.IsEnum ? Enum.ToObject (keyType, keys[i]) : Convert.ChangeType (keys[i], keyType);
								var item = Convert.ChangeType (DeserializeValue (values [i], valueType), valueType);
								collection.Add (key, item);
							}
						}
						fieldInfo.SetValue (transferObject, collection);
					} else if (IsGenericList (fieldInfo.FieldType)) {
						var itemType = fieldInfo.FieldType.GetGenericArguments ().SingleOrDefault ();
						var collectionDictionary = (Dictionary<byte, object>)data [fieldAttribute.Index];
						var collection = (IList)Activator.CreateInstance (typeof(List<>).MakeGenericType (itemType));
						// Items are appended in the map's key enumeration order, not sorted by
						// key; items of any other type are skipped.
						foreach (var key in collectionDictionary.Keys) {
							if (itemType.IsSubclassOf (typeof(TransferObject))) {
								var item = (TransferObject)Activator.CreateInstance (itemType);
								ApplyFields (item, (Dictionary<byte, object>)collectionDictionary [key]);
								collection.Add (item);
							} else if (itemType.IsValueType || itemType == typeof(string)) {
								collection.Add (DeserializeValue (collectionDictionary [key], itemType));
							}
						}
						fieldInfo.SetValue (transferObject, collection);
					} else if (fieldInfo.FieldType == typeof(DateTime)) {
						fieldInfo.SetValue (transferObject, DateTime.FromFileTimeUtc ((long)data [fieldAttribute.Index]));
					} else
						fieldInfo.SetValue (transferObject, data [fieldAttribute.Index]);
				}
			}
		}

		/// <summary>
		/// Same as Deserialize(Type, data), but the type is fixed at compile time, so no type
		/// checks are needed.
		/// </summary>
		public static T Deserialize<T> (Dictionary<byte, object> data) where T : TransferObject, new()
		{
			var transferObject = new T ();
			ApplyFields (transferObject, data);
			return transferObject;
		}
	
		/// <summary>
		/// Matches a type that implements IDictionary&lt;,&gt;. A field declared as the interface
		/// itself does not match, because GetInterfaces on an interface lists only its base
		/// interfaces.
		/// </summary>
		private static bool IsGenericDictionary (Type type)
		{
			if (type == null) {
				throw new ArgumentNullException ("type");
			}
			var interfaceTypes = type.GetInterfaces ();
			foreach (var interfaceType in interfaceTypes) {
				if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition () == typeof(IDictionary<,>)) {
					return true;
				}
			}
			return false;
		}
	
		/// <summary>
		/// Same test for IList&lt;&gt;, which arrays also pass; callers check IsArray first.
		/// </summary>
		private static bool IsGenericList (Type type)
		{
			if (type == null) {
				throw new ArgumentNullException ("type");
			}
			var interfaceTypes = type.GetInterfaces ();
			foreach (var interfaceType in interfaceTypes) {
				if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition () == typeof(IList<>)) {
					return true;
				}
			}
			return false;
		}
	}
}
