using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public static class LoadSave
{
    static bool _saving = false;
    public static void Load()
    {
        string actualDataName = Application.companyName + Application.productName;
        string work = string.Empty;

        work = PlayerPrefs.GetString(actualDataName, String.Empty);

        if (work == String.Empty)
            return;

        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream(Convert.FromBase64String(work));
        Globals.playerStats = bf.Deserialize(ms) as PlayerStats;
    }

    public static void Save()
    {
        if (!_saving)
        {
            _saving = true;
            try
            {
                string actualDataName = Application.companyName + Application.productName;

                MemoryStream ms = new MemoryStream();
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, Globals.playerStats);
                string converted = Convert.ToBase64String(ms.ToArray());
                PlayerPrefs.SetString(actualDataName, converted);
                PlayerPrefs.Save();
            }
            finally
            {
                _saving = false;
            }
        }
    }
}
