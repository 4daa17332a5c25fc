/*
 * Persists Globals.playerStats as a BinaryFormatter stream, Base64-encoded and stored in
 * PlayerPrefs under a key made from the application's company and product names. Load replaces the
 * global stats object, so anything still holding the old instance keeps the old data.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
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

        // With no saved string, Globals.playerStats is left untouched.
        if (work == String.Empty)
            return;

        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new SaveTypesBinder();
        MemoryStream ms = new MemoryStream(Convert.FromBase64String(work));
        // Data of another type gives null through as; an invalid Base64 string or a type the
        // binder refuses throws out of Load.
        Globals.playerStats = bf.Deserialize(ms) as PlayerStats;
    }

    public static void Save()
    {
        // A call made while a save is running returns without saving; finally clears the flag even
        // when serialization throws, and the exception still reaches the caller.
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

    // Reads back only the types a save is written with; any other type in the data is refused.
    sealed class SaveTypesBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(PlayerStats).FullName)
                return typeof(PlayerStats);
            if (typeName == typeof(ObscuredInt).FullName)
                return typeof(ObscuredInt);
            throw new SerializationException("The save holds a type it is not written with: " + typeName);
        }
    }
}
