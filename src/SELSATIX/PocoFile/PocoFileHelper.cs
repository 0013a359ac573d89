/*
 * Reads plain data objects from JSON files and writes them back, with LitJson.
 */
using System.IO;
using LitJson;
using UnityEngine;

namespace SELSATIX.PocoFile
{
	public static class PocoFileHelper
	{
		/// <summary>
		/// With persistent set, reads fileName in the persistent data folder when that file exists;
		/// otherwise reads the shipped file path, which lies under the streaming assets folder when
		/// inStreamingAssets is set and is taken as it is when not.
		/// </summary>
		public static T LoadFile2Poco<T>(string fileName, string path, bool persistent, bool inStreamingAssets)
		{
			string file = persistent ? Path.Combine(Application.persistentDataPath, fileName) : null;
			if (file == null || !File.Exists(file))
			{
				file = inStreamingAssets ? Path.Combine(Application.streamingAssetsPath, path) : path;
			}
			return JsonMapper.ToObject<T>(File.ReadAllText(file));
		}

		/// <summary>
		/// Writes poco as JSON to fileName in folder, creating the folder; prettyPrint indents it.
		/// </summary>
		public static void SavePoco2File<T>(T poco, string folder, string fileName, bool prettyPrint)
		{
			Directory.CreateDirectory(folder);
			JsonWriter writer = new JsonWriter();
			writer.PrettyPrint = prettyPrint;
			JsonMapper.ToJson(poco, writer);
			File.WriteAllText(Path.Combine(folder, fileName), writer.ToString());
		}
	}
}
