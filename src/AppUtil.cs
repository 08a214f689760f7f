/*
 * Saves and loads whole objects with BinaryFormatter, one file per name in
 * Application.persistentDataPath, which Host points at its save folder, and reports purchases to
 * AppsFlyer.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

// 저장 파일과 구매 이벤트
public static class AppUtil
{
    /// <summary>
    /// Files are named as given, in Application.persistentDataPath.
    /// </summary>
    private static string FilePath(string _fileName)
    {
        return Path.Combine(Application.persistentDataPath, _fileName);
    }

    public static void SaveBinaryFile(object _data, string _fileName)
    {
        // File.Create replaces an existing file of that name.
        using (FileStream stream = File.Create(FilePath(_fileName)))
        {
            new BinaryFormatter().Serialize(stream, _data);
        }
    }

    public static object LoadBinaryData(string _fileName)
    {
        // Throws when the file is absent; ExistBinaryFile tells beforehand.
        using (FileStream stream = File.OpenRead(FilePath(_fileName)))
        {
            return new BinaryFormatter().Deserialize(stream);
        }
    }

    public static bool ExistBinaryFile(string _fileName)
    {
        return File.Exists(FilePath(_fileName));
    }

    public static void DeleteBinaryFile(string _fileName)
    {
        // A missing file is left alone without error.
        if (ExistBinaryFile(_fileName))
        {
            File.Delete(FilePath(_fileName));
        }
    }

    /// <summary>
    /// The revenue event to the attribution SDK, in USD.
    /// </summary>
    public static void SendEventPurchase(string _price)
    {
        Dictionary<string, string> _eventValues = new Dictionary<string, string>();
        // The price string is passed on as given, with the currency fixed to USD.
        _eventValues.Add("af_revenue", _price);
        _eventValues.Add("af_currency", "USD");
        AppsFlyer.trackRichEvent("af_purchase", _eventValues);
    }
}
