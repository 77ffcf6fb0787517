// Stand-in for the JSON helper of the OpenIAB plug-in: one JSON object of named values, read and written with System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace OnePF
{
	/// <summary>
	/// Strings, numbers, true/false and null become their .NET values; a nested object or array
	/// stays as its JSON. A missing key reads as null, "" or 0.
	/// </summary>
	public class JSON
	{
		private readonly Dictionary<string, object> m_Fields = new Dictionary<string, object>();

		public JSON()
		{
		}

		public JSON(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				foreach (JsonProperty property in doc.RootElement.EnumerateObject())
				{
					m_Fields[property.Name] = ToValue(property.Value);
				}
			}
		}

		public object this[string key]
		{
			get
			{
				object value;
				m_Fields.TryGetValue(key, out value);
				return value;
			}
			set { m_Fields[key] = value; }
		}

		public string serialized
		{
			get { return JsonSerializer.Serialize(m_Fields); }
		}

		public string ToString(string key)
		{
			object value = this[key];
			return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public int ToInt(string key)
		{
			object value = this[key];
			return value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}

		public override string ToString()
		{
			return serialized;
		}

		private static object ToValue(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				long number;
				if (element.TryGetInt64(out number))
				{
					return number;
				}
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			case JsonValueKind.Null:
				return null;
			default:
				return element.Clone();
			}
		}
	}
}
