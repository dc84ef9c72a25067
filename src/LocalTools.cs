/*
 * Stores and loads any serializable object as a binary file in the persistent data folder, named
 * fileName plus .dat.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public static class LocalTools {
	public static void SaveDataToLocal(string fileName, object data){
		BinaryFormatter bf = new BinaryFormatter();
		// FileMode.Create overwrites an existing file of the same name.
		FileStream file = File.Open(Application.persistentDataPath + "/"+fileName+".dat", FileMode.Create);
		bf.Serialize(file, data);
		file.Close();
	}

	public static object LoadDataFileLocal(string fileName){


		object result = null;
		// With no file, null is returned.
		if (File.Exists(Application.persistentDataPath  + "/"+fileName+".dat"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Open(Application.persistentDataPath + "/"+fileName+".dat", FileMode.Open);
			result = bf.Deserialize(file);
			file.Close();
		}

		return result;
	}
}
