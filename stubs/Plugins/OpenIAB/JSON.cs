// Stand-in for the JSON helper of the OpenIAB plug-in: one JSON object of named values, read with the MiniJSON stand-in and written with System.Text.Json.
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
		private Dictionary<string, object> m_Fields = new Dictionary<string, object>();

		public JSON()
		{
		}

		public JSON(string json)
		{
			Dictionary<string, object> fields = Facebook.MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
			if (fields != null)
			{
				m_Fields = fields;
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
	}
}
