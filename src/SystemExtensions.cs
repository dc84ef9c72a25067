/*
 * Extension helpers shared across the project: int and bool conversion, string parsing, random
 * list operations, an age check, JSON conversion with Newtonsoft and SimpleJSON, and GameObject,
 * Transform and UI adjustments. The random helpers all draw from one static System.Random, so
 * their sequences interleave. Most methods stand alone. ToInstantiate with a parent builds on the
 * parameterless overload, and the recursive layer setters call themselves for each child.
 */
using Newtonsoft.Json;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class SystemExtensions
{
    private static System.Random random = new System.Random();
    public static int ToInt(this bool self)
    {
        return (self ? 1 : 0);
    }
    public static bool ToBool(this int self)
    {
        // Only 1 maps to true; 0 and every other value map to false, the others with a log line,
        // so 2.ToBool() is false.
        if (self == 1)
            return true;
        else if (self == 0)
            return false;
        else
        {
            Debug.Log("int.ToBool() : int not equal 1 or 0 !");
            return false;
        }
    }
    public static Vector2 ToVector2(this string value)
    {
        // Needs exactly two comma-separated parts; "1,2,3" or a part that fails to parse returns
        // Vector2.zero after logging an error.
        var coor = value.Split(',');
        // Parsed with the invariant culture, so "1.5,2" reads the same whatever the device's culture.
        if (coor.Length == 2 && float.TryParse(coor[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) && float.TryParse(coor[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            return new Vector2(x, y);
        }
        Debug.LogError("Cannot parse to vector2");
        return Vector2.zero;
    }

    private static System.Globalization.TextInfo myTI;
    public static string ToTitleCase(this string text)
    {
        // The en-US TextInfo is created on first use and reused; TextInfo.ToTitleCase leaves words
        // already in capitals unchanged, so "ABC def" gives "ABC Def".
        if (myTI == null)
            myTI = new CultureInfo("en-US", false).TextInfo;
        return myTI.ToTitleCase(text);
    }

    //MonoBehaviour workarounds
    public static void InvokeDelegate(
        this MonoBehaviour self, UnityEngine.Events.UnityAction action, float delay)
    {
        CalviNor.InvokeDelay.Invoke(self.gameObject, action, delay);
    }

    //Unity calculation
    public static void Shuffle<T>(this IList<T> list)
    {
        // Fisher–Yates from the end: each step swaps position n with a random index from 0 to n
        // inclusive, so with three items n goes 2 then 1 and every order is equally likely.
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = random.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    public static T GetRandomValue<T>(this IList<T> list)
    {
        // An empty list makes Next(0) return 0 and list[0] throw ArgumentOutOfRangeException.
        int index = random.Next(list.Count);
        return list[index];
    }

    public static T PopRandomValue<T>(this IList<T> list)
    {
        if (list is null || list.Count == 0)
            throw new System.Exception("List is null or Count is equal to zero");
        var count = list.Count;
        // The single-item branch clears the list; its result matches what the general path would
        // give.
        if (count == 1)
        {
            T value = list[0];
            list.Clear();
            return value;
        }
        var index = random.Next(list.Count);
        T result = list[index];
        list.RemoveAt(index);
        return result;
    }

    public static bool ValidateDateByStandardCOPPA(this DateTime birthday, int targetAge = 13)
    {
        // Starts one year short and adds it back once this year's birthday has been reached on the
        // local date. With a year difference of 13, a birthday on the 15th of a month is age 12 on
        // the 14th of that month and 13 on the 15th. A 29 February birthday counts from 1 March in
        // other years.
        int age = DateTime.Today.Year - birthday.Year - 1;
        if (DateTime.Today.Month > birthday.Month ||
            (DateTime.Today.Month == birthday.Month && DateTime.Today.Day >= birthday.Day))
        {
            age++;
        }
        return age >= targetAge;
    }

    public static Dictionary<int, T> ConvertKey<T>(this Dictionary<string, T> dic)
    {
        // int.Parse throws FormatException for a non-numeric key, and ToDictionary throws
        // ArgumentException when two keys parse alike, such as "1" and "01".
        return dic.ToDictionary(item => int.Parse(item.Key), item => item.Value);
    }

    //_____________________Json extensions_________________________
    public static T DeserializeJsonObject<T>(this string json) where T : new()
    {
        // Empty input and any parse exception both give a value type's default or a new instance
        // for a reference type, so callers cannot tell failure from an empty object.
        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch
            {
                return default(T) ?? new T();
            }
        }
        return default(T) ?? new T();
    }

    //_____________________Gameobejct extensions_________________________
    //set layer
    public static void SetLayerRecursively(this GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        // Visits the object and then each descendant depth-first, setting the same layer on all.
        foreach (Transform item in gameObject.transform)
        {
            SetLayerRecursively(item.gameObject, layer);
        }
    }
    public static void SetLayerRecursively(this GameObject gameObject, string layerName)
    {
        // LayerMask.NameToLayer returns -1 for an unknown layer name.
        int layer = LayerMask.NameToLayer(layerName);
        gameObject.layer = layer;
        foreach (Transform item in gameObject.transform)
        {
            SetLayerRecursively(item.gameObject, layer);
        }
    }

    //Set sortLayerName
    public static void SetSortingLayer(this GameObject self, string layerName, int order)
    {
        // Affects only a Renderer on this object; without one nothing changes.
        var render = self.GetComponent<Renderer>();
        if (render != null)
        {
            render.sortingLayerName=layerName;
            render.sortingOrder = order;
        }
    }
    public static void SetSortingLayerRecursively(this GameObject self,string layerName,int order)
    {
        // Includes this object and inactive children, and gives all of them the same order, so
        // none keeps a distinct order.
        var renders=self.GetComponentsInChildren<Renderer>(true);
        foreach(var render in renders)
        {
            render.sortingLayerName = layerName;
            render.sortingOrder = order;
        }
    }

    /// <summary>
    /// instantiate a gameobject with desired info
    /// </summary>
    /// <param name="prefab">the prefab you wanta instantiate</param>
    /// <returns>instantiated object</returns>
    public static GameObject ToInstantiate(this GameObject prefab)
    {
        return UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
    }
    /// <summary>
    /// instantiate a gameobject with desired info
    /// </summary>
    /// <param name="prefab">the prefab you wanta instantiate</param>
    /// <param name="parent">the parent transfrom of the copy belong to</param>
    /// <returns>instantiated object</returns>
    public static GameObject ToInstantiate(this GameObject prefab, Transform parent)
    {
        GameObject copy = prefab.ToInstantiate();
        Transform copyTransform = copy.transform;
        // SetParent keeps the world position, so the copy stays at the world origin; local scale
        // is then forced to one, discarding the prefab's own scale.
        copyTransform.SetParent(parent);
        copyTransform.localScale = Vector3.one;
        return copy;
    }

    public static RectTransform rectTransform(this GameObject self)
    {
        // Returns null when the object has no RectTransform.
        return self.GetComponent<RectTransform>();
    }

    public static RectTransform ToRectTransform(this Transform transform)
    {
        // Unlike rectTransform, this throws InvalidCastException instead of returning null.
        if (transform is RectTransform)
        {
            return transform as RectTransform;
        }
        else
        {
            throw new System.InvalidCastException();
        }
    }
    /// <summary>
    /// UI elements report anchoredPosition3D and others localPosition; SetCorrectPosition writes
    /// the same property back, so the pair round-trips.
    /// </summary>
    public static Vector3 CorrectPosition(this Transform self)
    {
        RectTransform tempTran = (self as RectTransform);
        if (tempTran != null)
        {
            return tempTran.anchoredPosition3D;
        }
        return self.localPosition;
    }
    public static void SetCorrectPosition(this Transform self, Vector3 pos)
    {
        RectTransform tempTran = (self as RectTransform);
        if (tempTran != null)
        {
            tempTran.anchoredPosition3D = pos;
        }
        else
        {
            self.localPosition = pos;
        }
    }
    public static Vector3 VectorZZero(this Vector3 self)
    {
        return new Vector3(self.x, self.y, 0);
    }

    /// <summary>
    /// Pre-order depth-first: a match deep under an earlier child wins over a later sibling with
    /// the same name; self is never tested, and null means no match.
    /// </summary>
    public static Transform FindRecursively(this Transform self, string name)
    {
        foreach (Transform item in self)
        {
            if (item.name == name)
            {
                return item;
            }
            var recursively = item.FindRecursively(name);
            if (recursively != null)
            {
                return recursively;
            }
        }
        return null;
    }

    //parent transform与self水平的话,缩放是有问题的，所以做了这个函数解决此问题
    public static void SetParentAndKeepScale(this Transform self, Transform parent)
    {
        Vector3 selfScale = self.lossyScale;
        Vector3 parentScale = parent.lossyScale;
        // The correction is the parent's scale relative to the root: root 2, parent 4 and self 6
        // give a correction of 2 and a new local scale of 3. A zero root or correction axis gives
        // an infinite or NaN scale.
        Vector3 correctScale = new Vector3(
            parentScale.x / parent.root.lossyScale.x,
            parentScale.y / parent.root.lossyScale.y,
            parentScale.z / parent.root.lossyScale.z);

        self.SetParent(parent);
        self.localScale = new Vector3(
            selfScale.x / correctScale.x,
            selfScale.y / correctScale.y,
            selfScale.z / correctScale.z);
    }

    public static void SetOpacity(this Image self, float alpha)
    {
        // Keeps RGB and replaces alpha; the whole color is assigned because Color is a struct
        // returned by value from the property.
        self.color = new Color(self.color.r, self.color.g, self.color.b, alpha);
    }

    //json
    public static string ToJson(this object value)
    {
        // Uses Newtonsoft's default serializer settings.
        return JsonConvert.SerializeObject(value);
    }

    public static Dictionary<string, string> GetDictionaryStringString(this JSONClass self)
    {
        var dic = new Dictionary<string, string>();
        foreach (KeyValuePair<string, JSONNode> pair in self)
        {
            // Each node is read through its Value string, and a repeated key keeps the last value.
            dic[pair.Key] = pair.Value.Value;
        }
        return dic;
    }

    public static Dictionary<string, bool> GetDictionaryStringBool(this JSONClass self)
    {
        var dic = new Dictionary<string, bool>();
        foreach (KeyValuePair<string, JSONNode> pair in self)
        {
            dic[pair.Key] = pair.Value.AsBool;
        }
        return dic;
    }

    public static string GetVersionCode(this string input)
    {
        // Removes every character that is not a digit or a dot: "v1.2.3-beta" gives "1.2.3".
        string pattern = @"[^\d.]";
        return Regex.Replace(input, pattern, string.Empty);
    }

    public static int GetVerion(this string version)
    {
        if (!string.IsNullOrEmpty(version))
        {
            // Only the first dot-separated part is read: "2.10.1" gives 2, while "v2.1" or empty
            // input gives 0.
            var arys = version.Split('.');
            if (int.TryParse(arys[0], out int ver))
            {
                return ver;
            }
        }
        return 0;
    }
}
