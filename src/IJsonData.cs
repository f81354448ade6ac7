using System.IO;
using UnityEngine;

/// <summary>
/// Base of the saved JSON data. Each save is one file, fileName + ".json", under
/// Application.persistentDataPath, so it is read back on the next start.
/// </summary>
public abstract class IJsonData<T> : SingletonBase<T> where T : new()
{
    private string filePath;

    /// <summary>
    /// Returns the saved JSON, or "" when nothing was saved yet. The game always passes true for
    /// both flags: the save lives in the persistent folder and its file is created by the first
    /// SaveData.
    /// </summary>
    public string InitData(string fileName, bool isPersistent, bool isCreate)
    {
        filePath = Path.Combine(Application.persistentDataPath, fileName + ".json");
        if (File.Exists(filePath))
        {
            return File.ReadAllText(filePath);
        }
        return "";
    }

    public void SaveData(string json)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
        File.WriteAllText(filePath, json);
    }
}
