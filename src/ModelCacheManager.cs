/*
 * Stores downloaded model files and JSON model lists as files in a storage folder, which defaults
 * to Application.persistentDataPath, and checks Unity's asset bundle cache for a build. The writer
 * and reader of a list build the same path from the folder, the type and the extension, so a list
 * written under a type is read back by getModelJson with that same type.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SyraRia_Components;
using System.IO;
using Newtonsoft.Json;

public class ModelCacheManager : MonoBehaviour
{
	// read on first use: Unity does not allow persistentDataPath in a MonoBehaviour's field initializer
	static string storageLocation;
	/// <summary>
	/// Setting the property changes the folder for every later path, and setting it to null makes
	/// the next read fall back to persistentDataPath.
	/// </summary>
	public static string modelStorageLocation { get { return storageLocation ?? (storageLocation = Application.persistentDataPath); } set { storageLocation = value; } }
	public ModelCacheManager()
	{

	}

	public static bool isModelCached(string buildFolder)
    {
		// We must wait for this flag when using the Caching class
		while (!Caching.ready)
			continue;

		// Only version 0 of the build's download link counts as cached.
		return Caching.IsVersionCached(SyraRia.buildDownloadLink(buildFolder), 0);
    }
	
	public static void writeModelToCache(string name, byte[] data)
    {
		string path = ModelCacheManager.modelStorageLocation + "/" + name + ".imrz";
		File.WriteAllBytes(path, data);
    }

	public static void writeModelJson(string data, string type)
    {
		string path = ModelCacheManager.modelStorageLocation + "/" + type + ".text";
		File.WriteAllText(path, data);
    }

	public static string getModelJson(string type)
    {
		string path = ModelCacheManager.modelStorageLocation +"/" + type +  ".text";
		if (File.Exists(path))
			return File.ReadAllText(path);

		// If the file is absent, the result is an empty string and not null.
		return string.Empty;
    }

	public static void deleteModelFromCache(string name)
    {
		var file = ModelCacheManager.modelStorageLocation + "/" + name + ".imrz";
		if (File.Exists(file))
			File.Delete(file);
    }
}
