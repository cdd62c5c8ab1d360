/*
 * Builds a file path under Application.persistentDataPath by joining it and fileName with "/". It
 * logs the platform and the path on every call.
 */
using UnityEngine;

public static class SynchronizationFolder
{
    public const bool debugOn = true;

    public static string GetDocumentsFilePath(string fileName)
    {
        string path = string.Empty;
        path = Application.persistentDataPath + "/" + fileName;
        Debug.Log("Documents Path '" + Application.platform.ToString() + "' = " + path);
        return path;
    }
}
