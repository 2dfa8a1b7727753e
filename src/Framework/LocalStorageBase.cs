/*
 * Keeps a subclass's state in a JSON file. The constructor parses the file with LitJson, converts
 * the JsonData tree into plain dictionaries, lists and boxed primitives, and passes the result to
 * FromJsonObject. Save goes the other way: it sends ToJsonObject's value through a recursive
 * writer and overwrites the file. Nested JsonSerializable values are flattened through their own
 * ToJsonObject when written, but they come back as plain dictionaries when read.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using Zenmera.PopStars;

namespace Zenmera.Framework
{
	/// <summary>
	/// Saved data kept as JSON in one file under Application.persistentDataPath. The constructor
	/// reads the file back through FromJsonObject when it exists; Save writes ToJsonObject.
	/// </summary>
	public abstract class LocalStorageBase<T> : JsonSerializable where T : LocalStorageBase<T>
	{
		private string filePath;

		/// <summary>
		/// FromJsonObject runs inside this constructor. The subclass's field initializers have run
		/// by then, its constructor body has not.
		/// </summary>
		public LocalStorageBase(string fileName)
		{
			filePath = Path.Combine(Application.persistentDataPath, fileName);
			// When the file does not exist nothing is read, so the subclass keeps its initial
			// values; the filePath set above is reused by every Save.
			if (File.Exists(filePath))
			{
				FromJsonObject(ToPlainObject(JsonMapper.ToObject(File.ReadAllText(filePath))));
			}
		}

		public void Save()
		{
			JsonWriter writer = new JsonWriter();
			WriteValue(writer, ToJsonObject());
			File.WriteAllText(filePath, writer.ToString());
		}

		/// <summary>
		/// Converts recursively so that FromJsonObject never sees JsonData: {"a":[1,true]} becomes
		/// a Dictionary whose "a" entry is a List holding int 1 and bool true.
		/// </summary>
		private static object ToPlainObject(JsonData data)
		{
			if (data == null)
			{
				return null;
			}
			if (data.IsObject)
			{
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (string key in data.Keys)
				{
					dict[key] = ToPlainObject(data[key]);
				}
				return dict;
			}
			if (data.IsArray)
			{
				List<object> list = new List<object>();
				for (int i = 0; i < data.Count; i++)
				{
					list.Add(ToPlainObject(data[i]));
				}
				return list;
			}
			// Int is tested before long, so 5 comes back as int, and only values past the int
			// range, such as 3000000000, come back as long.
			if (data.IsInt)
			{
				return (int)data;
			}
			if (data.IsLong)
			{
				return (long)data;
			}
			if (data.IsDouble)
			{
				return (double)data;
			}
			if (data.IsBoolean)
			{
				return (bool)data;
			}
			return (string)data;
		}

		private static void WriteValue(JsonWriter writer, object value)
		{
			if (value == null)
			{
				writer.Write((string)null);
			}
			else if (value is JsonSerializable)
			{
				WriteValue(writer, ((JsonSerializable)value).ToJsonObject());
			}
			else if (value is string)
			{
				writer.Write((string)value);
			}
			else if (value is bool)
			{
				writer.Write((bool)value);
			}
			else if (value is int)
			{
				writer.Write((int)value);
			}
			else if (value is long)
			{
				writer.Write((long)value);
			}
			else if (value is float)
			{
				// Floats are written as numbers but read back as double, since ToPlainObject has
				// no float case.
				writer.Write((float)value);
			}
			else if (value is double)
			{
				writer.Write((double)value);
			}
			else if (value is IDictionary)
			{
				writer.WriteObjectStart();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					writer.WritePropertyName(entry.Key.ToString());
					WriteValue(writer, entry.Value);
				}
				writer.WriteObjectEnd();
			}
			else
			{
				// Lists, arrays and any other IEnumerable become a JSON array; the string test
				// must stay above this branch, because a string is enumerable too.
				writer.WriteArrayStart();
				foreach (object item in (IEnumerable)value)
				{
					WriteValue(writer, item);
				}
				writer.WriteArrayEnd();
			}
		}
	}
}
