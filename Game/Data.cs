/*
 * Saves, loads and deletes player progress and other objects as BinaryFormatter files in
 * Application.persistentDataPath, each named after the given name plus .dat. Loading goes through
 * SaveDataBinder, which throws SerializationException for any type that is neither from the game's
 * assembly nor a listed plain data type. PlayerProfile holds the values a new profile starts with.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[Serializable]
public class PlayerProfile 
{
    public string Name = string.Empty;
    public int Cash = 500;
    public int Fuel = 10;
    public int Nitro = 15;
    public float TotalDistanceFlown = 0;
    public float TotalPlayTime = 0;
    public Gender Sex = Gender.UNKNOWN;
  
	
}

public class Data{

	

 
	public static void SaveProgress(PlayerProfile profile) {

        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any existing PlayerProfile.dat.
        using (FileStream file = File.Create(Application.persistentDataPath+ "/PlayerProfile.dat"))
        {
            bf.Serialize(file, profile);
        }
    }

    public static void SaveObject(object obj, string fileName)
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = File.Create(Application.persistentDataPath + "/" + fileName + ".dat"))
        {
            bf.Serialize(file, obj);
        }
    }

    /// <summary>
    /// Returns default(T) when the file does not exist. A stream that fails to deserialize or holds
    /// a disallowed type throws, and a stored object of another type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    public static T LoadObject<T>(string fileName) {

        T obj = default(T);
        if (File.Exists(Application.persistentDataPath + "/" + fileName + ".dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder();
            using (FileStream file = File.Open(Application.persistentDataPath + "/" + fileName + ".dat", FileMode.Open))
            {
                obj = (T)bf.Deserialize(file);
            }
        }

        if (obj == null) return default(T);
        return obj;
    }

	public static PlayerProfile LoadProgress() {
        PlayerProfile profile = null;
        // Returns null when no save exists, and InitLoader treats that as a first run.
        if (File.Exists(Application.persistentDataPath + "/PlayerProfile.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder();
            using (FileStream file = File.Open(Application.persistentDataPath + "/PlayerProfile.dat", FileMode.Open))
            {
                profile = (PlayerProfile)bf.Deserialize(file);
            }
        }

        return profile;
    }

   
    /// <summary>
    /// Deletes only the file whose name equals the argument plus .dat, so the name is given without
    /// its extension.
    /// </summary>
    public static void DeleteData(string file)
    {
        DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);

        foreach (FileInfo fi in dir.GetFiles())
        {
            if (fi.Name == file + ".dat")
            {
                
                fi.Delete();
            }
        }
    }

    /// <summary>
    /// Deletes every file directly in persistentDataPath, not just .dat files, and leaves
    /// subfolders in place.
    /// </summary>
    public static void DeleteAllFiles()
    {
        DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);

        foreach (FileInfo fi in dir.GetFiles())
        {
                fi.Delete();
        }

    }

    // Restricts deserialization to the game's own types and plain data types.
    sealed class SaveDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType returns null for a name it cannot resolve, and that is rejected the
            // same way as a disallowed type.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
                throw new SerializationException("Type not allowed in save data: " + typeName);
            return type;
        }

        static bool IsAllowed(Type type)
        {
            // An array is judged by its element type, so PlayerProfile[] passes and an array of
            // delegates fails.
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (type.IsGenericType)
            {
                foreach (Type arg in type.GetGenericArguments())
                    if (!IsAllowed(arg)) return false;
                // Example: List<PlayerProfile> first checks PlayerProfile, which passes as a
                // game-assembly type, then List<> itself, which passes through its
                // System.Collections.Generic namespace.
                type = type.GetGenericTypeDefinition();
            }
            if (typeof(Delegate).IsAssignableFrom(type))
                return false;
            if (type.Assembly == typeof(Data).Assembly)
                return true;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type.Namespace == "System.Collections.Generic";
        }
    }
}
