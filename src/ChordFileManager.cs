/*
 * Saves and loads a list of Chord objects as a binary-serialized file under the application
 * directory inherited from FileManager. Both methods return false instead of throwing, and record
 * the exception type in the shared error field. An access-denied failure clears the shared
 * reachability flag, so every later read or write stops early.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using CalviNor;
using DalriTra;
using UnityEngine;

public class ChordFileManager : FileManager {
    public static bool WriteChordFile(string filename, List<Chord> content) {
        Debug.Log("[ChordFileManager]Writing: " + APP_DIRECTORY + filename);

        if (!isPersistentDataPathReachable) {
            Debug.Log("[ChordFileManager]Access denied: " + APP_DIRECTORY + filename);
            return false;
        }

        try {
            if (!Directory.Exists(APP_DIRECTORY)) {
                Directory.CreateDirectory(APP_DIRECTORY);
            }

            var bf = new BinaryFormatter();
            // File.Create overwrites any existing file with the same name.
            using (var file = File.Create(APP_DIRECTORY + filename)) {
                bf.Serialize(file, content);
                file.Close();
            }
        } catch (System.Exception exception) {
            error = exception.GetType().ToString();
            if (exception is System.UnauthorizedAccessException) {
                isPersistentDataPathReachable = false;
            }

            return false;
        }

        return true;
    }

    public static bool ReadChordFile(string filename, out List<Chord> content) {
        Debug.Log("[ChordFileManager]Reading: " + APP_DIRECTORY + filename);

        if (!isPersistentDataPathReachable) {
            Debug.Log("[ChordFileManager]Access denied: " + APP_DIRECTORY + filename);
            content = new List<Chord>();
            return false;
        }

        // A missing file yields null content, while the other failures yield an empty list, so
        // callers must handle both.
        if (!File.Exists(APP_DIRECTORY + filename)) {
            error = "File doesn't exist.";
            content = null;
            return false;
        }

        try {
            var bf = new BinaryFormatter();
            using (var file = File.Open(APP_DIRECTORY + filename, FileMode.Open)) {
                content = (List<Chord>)bf.Deserialize(file);
                file.Close();
            }
        } catch (System.Exception exception) {
            content = new List<Chord>();
            error = exception.GetType().ToString();
            if (exception is System.UnauthorizedAccessException) {
                isPersistentDataPathReachable = false;
            }

            return false;
        }

        return true;
    }
}
