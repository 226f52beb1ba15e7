// Stand-in for Easy Save 3's ES3 (save API): keys and values kept as JSON in files of the persistent data folder, a memory cache and backups.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES3
{
	public enum Location { File, Cache }

	// cached files by full path
	static readonly Dictionary<string, JObject> cache = new Dictionary<string, JObject>();
	// objects written by their serialized fields, the rule Resources reads assets with
	static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = Resources.Serializer.ContractResolver });

	static string FullPath(string filePath) => Path.Combine(Application.persistentDataPath, filePath);

	// null when the file doesn't exist; throws when it can't be read or parsed
	static JObject ReadFile(string filePath)
	{
		string path = FullPath(filePath);
		return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : null;
	}

	static void WriteFile(string filePath, JObject content)
	{
		string path = FullPath(filePath);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, content.ToString(Formatting.Indented));
	}

	public static void Save<T>(string key, T value, string filePath) => Save(key, value, new ES3Settings(filePath));

	public static void Save<T>(string key, T value, ES3Settings settings)
	{
		bool cached = settings.location == Location.Cache;
		if (cached && !cache.ContainsKey(FullPath(settings.path))) CacheFile(settings.path);
		JObject content = cached ? cache[FullPath(settings.path)] : ReadFile(settings.path) ?? new JObject();
		content[key] = new JObject
		{
			["__type"] = typeof(T).ToString(),
			["value"] = value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer)
		};
		if (!cached) WriteFile(settings.path, content);
	}

	public static T Load<T>(string key, string filePath, T defaultValue)
	{
		JToken entry = ReadFile(filePath)?[key];
		return entry == null ? defaultValue : entry["value"].ToObject<T>(serializer);
	}

	public static bool FileExists(string filePath) => File.Exists(FullPath(filePath));

	public static void DeleteFile(string filePath)
	{
		if (FileExists(filePath)) File.Delete(FullPath(filePath));
	}

	public static void CacheFile(string filePath) => cache[FullPath(filePath)] = ReadFile(filePath) ?? new JObject();

	public static void StoreCachedFile(string filePath, ES3Settings settings)
	{
		if (cache.TryGetValue(FullPath(filePath), out JObject content)) WriteFile(filePath, content);
	}

	public static void CreateBackup(string filePath)
	{
		if (FileExists(filePath)) File.Copy(FullPath(filePath), FullPath(filePath + ".bac"), true);
	}

	public static bool RestoreBackup(string filePath)
	{
		if (!FileExists(filePath + ".bac")) return false;
		File.Copy(FullPath(filePath + ".bac"), FullPath(filePath), true);
		return true;
	}
}
