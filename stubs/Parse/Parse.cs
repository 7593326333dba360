// Stands in for the Parse backend: the config is read from the JSON file that PARSE_CONFIG_FILE
// names, and saved objects are appended as JSON lines to ParseObjects.jsonl beside it. With the
// variable unset or the file unreadable, calls fail as they do with no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseConfig
	{
		readonly JsonElement root;

		ParseConfig(JsonElement root)
		{
			this.root = root;
		}

		internal static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("PARSE_CONFIG_FILE"); }
		}

		public static Task<ParseConfig> GetAsync()
		{
			try
			{
				return Task.FromResult(new ParseConfig(JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement));
			}
			catch (Exception e)
			{
				return Task.FromException<ParseConfig>(e);
			}
		}

		/// <summary>The value under the key: a JSON object gives a dictionary, its true and false boxed bools.</summary>
		public T Get<T>(string key)
		{
			JsonElement value = root.GetProperty(key);
			if (typeof(T) == typeof(Dictionary<string, object>))
			{
				Dictionary<string, object> result = new Dictionary<string, object>();
				foreach (JsonProperty p in value.EnumerateObject())
				{
					result[p.Name] = p.Value.ValueKind == JsonValueKind.True ? true
						: p.Value.ValueKind == JsonValueKind.False ? false
						: p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetDouble()
						: (object)p.Value.ToString();
				}
				return (T)(object)result;
			}
			return value.Deserialize<T>();
		}
	}

	public class ParseObject
	{
		static readonly object fileLock = new object();
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public ParseObject(string className)
		{
			fields["className"] = className;
		}

		public void Add(string key, object value)
		{
			fields.Add(key, value);
		}

		public Task SaveAsync()
		{
			try
			{
				lock (fileLock)
				{
					File.AppendAllText(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(ParseConfig.FilePath)), "ParseObjects.jsonl"), JsonSerializer.Serialize(fields) + "\n");
				}
				return Task.CompletedTask;
			}
			catch (Exception e)
			{
				return Task.FromException(e);
			}
		}
	}
}
