/*
 * Saves and loads single strings as binary-serialized files under the app's persistent data
 * folder, and formats byte counts as B, KB, MB or GB text. WriteTextFile and ReadTextFile share
 * two static fields. error holds the type name of the last exception or a missing-file message.
 * isPersistentDataPathReachable, once an access exception clears it, makes both methods return
 * false at once without touching disk. Reads go through a binder that rejects every type lookup.
 * The size helpers chain: ToByte turns a count in a named unit into bytes, and SizeToString
 * divides it back down with integer division.
 */
using System.IO;
using System.Runtime;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CalviNor
{
    public class FileManager
    {
        /// <summary>
        /// Only failures write here; a later success leaves the old text in place, so read it only
        /// after a call has returned false.
        /// </summary>
        public static string error = string.Empty;
        /// <summary>
        /// Public and never set back to true in this class; after one UnauthorizedAccessException
        /// every later read and write returns false until other code resets it.
        /// </summary>
        public static bool isPersistentDataPathReachable = true;

        /// <summary>
        /// Read, write and exists calls join this prefix with a relative file name, while
        /// GetFileSize and GetFileSizeAsString take a full path instead.
        /// </summary>
        public static string APP_DIRECTORY
        {
            get { return Application.persistentDataPath + "/"; }
        }
        public static uint KB
        {
            get { return 1024; }
        }
        public static uint MB
        {
            get { return 1048576; }
        }
        public static uint GB
        {
            get { return 1073741824; }
        }
        public static bool Copy(string from, string to)
        {
            return false;
        }
        public static bool Move(string from, string to)
        {
            return false;
        }
        public static bool WriteTextFile(string filename, string content)
        {
            Debug.Log("[FileManager]Writing: " + APP_DIRECTORY + filename);
            if (!isPersistentDataPathReachable)
            {
                Debug.Log("[FileManager]Access denied: " + APP_DIRECTORY + filename);
                return false;
            }
            try
            {
                // Creating the folder first keeps File.Create from failing when the persistent
                // path does not exist yet.
                if (!Directory.Exists(APP_DIRECTORY))
                {
                    Directory.CreateDirectory(APP_DIRECTORY);
                }
                BinaryFormatter bf = new BinaryFormatter();
                // The stream is closed on every path, so a failed write leaves no handle open.
                using (FileStream file = File.Create(APP_DIRECTORY + filename))
                {
                    // The string is stored in BinaryFormatter's format, not as plain text, so it
                    // has to be read back through ReadTextFile.
                    bf.Serialize(file, content);
                    file.Close();
                }
            }
            catch (System.Exception ex)
            {
                error = ex.GetType().ToString();
                if (ex is System.UnauthorizedAccessException)
                {
                    isPersistentDataPathReachable = false;
                }
                return false;
            }
            return true;
        }
        public static bool ReadTextFile(string filename, out string content)
        {
            Debug.Log("[FileManager]Reading: " + APP_DIRECTORY + filename);
            if (!isPersistentDataPathReachable)
            {
                Debug.Log("[FileManager]Access denied: " + APP_DIRECTORY + filename);
                content = null;
                return false;
            }
            // Checked before the try, so a missing file gives a readable message in error instead
            // of an exception type name, and leaves the reachability flag alone.
            if (!File.Exists(APP_DIRECTORY + filename))
            {
                error = "File doesn't exist.";
                content = null;
                return false;
            }
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                // The binder throws for any type it is asked to resolve; such a throw lands in the
                // catch below and puts SerializationException's type name in error.
                bf.Binder = new StringOnlyBinder();
                using (FileStream file = File.Open(APP_DIRECTORY + filename, FileMode.Open))
                {
                    content = (string)bf.Deserialize(file);
                    file.Close();
                }
            }
            catch (System.Exception ex)
            {
                content = null;
                error = ex.GetType().ToString();
                if (ex is System.UnauthorizedAccessException)
                {
                    isPersistentDataPathReachable = false;
                }
                return false;
            }
            return true;
        }
        public static bool CheckIfFileExist(string filename)
        {
            if (File.Exists(APP_DIRECTORY + filename))
            {
                return true;
            }
            return false;
        }
        public static string SizeToString(ulong size)
        {
            // Comparisons are strict and division truncates: 1024 stays "1024 B", 1536 gives "1
            // KB", and 1048576 gives "1024 KB".
            if (size > GB)
            {
                return (size / GB).ToString() + " GB";
            }
            if (size > MB)
            {
                return (size / MB).ToString() + " MB";
            }
            if (size > KB)
            {
                return (size / KB).ToString() + " KB";
            }
            return size + " B";
        }
        public static string SizeToString(ulong size, string from)
        {
            return SizeToString(ToByte(size, from));
        }
        public static string SizeToString(ulong size, string from, string to)
        {
            size = ToByte(size, from);
            // The target unit matches case-insensitively and any other text falls back to bytes;
            // for example 3 with "MB" and "kb" becomes 3145728 bytes and returns "3072 KB".
            switch (to.ToLower())
            {
                case "b":
                    return size + " B";
                case "kb":
                    return (size / KB).ToString() + " KB";
                case "mb":
                    return (size / MB).ToString() + " MB";
                case "gb":
                    return (size / GB).ToString() + " GB";
                default:
                    return size + " B";
            }
        }
        public static ulong ToByte(ulong size, string from)
        {
            // Unit names match case-insensitively, and an unknown name leaves size as a byte count
            // unchanged.
            if (from.ToLower() == "gb")
            {
                return size * GB;
            }
            else if (from.ToLower() == "mb")
            {
                return size * MB;
            }
            else if (from.ToLower() == "kb")
            {
                return size * KB;
            }
            return size;
        }
        public static string GetFileSizeAsString(string filePath)
        {
            // A path that does not exist makes FileInfo.Length throw FileNotFoundException.
            FileInfo info = new FileInfo(filePath);
            return SizeToString((ulong)info.Length);
        }
        public static long GetFileSize(string filePath)
        {
            FileInfo info = new FileInfo(filePath);
            return info.Length;
        }

        //Only plain strings are stored, so any other type in a file is rejected
        private sealed class StringOnlyBinder : SerializationBinder
        {
            public override System.Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException("Unexpected type: " + typeName);
            }
        }
    }
}
