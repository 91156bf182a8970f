using System.IO;
using UnityEngine;

// A cached file under Application.persistentDataPath. With hashName the file is named by the
// md5 of `name` (used for URLs), otherwise `name` is the relative path.
public class LocalData
{
    string path;
    byte[] data;

    public LocalData(string name, bool hashName)
    {
        path = Path.Combine(Application.persistentDataPath, hashName ? StringTools.md5(name) : name);
    }

    public bool isFileExist
    {
        get { return File.Exists(path); }
    }

    public byte[] ReadFile()
    {
        if (data == null)
            data = File.ReadAllBytes(path);
        return data;
    }

    public void SaveFile(byte[] bytes)
    {
        if (bytes == null)
            return;
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
        data = bytes;
    }

    public void Dispose()
    {
        data = null;
    }
}
