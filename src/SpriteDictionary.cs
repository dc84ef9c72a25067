using System.Collections.Generic;
using UnityEngine;

public class SpriteDictionary : MonoBehaviour {
	public static SpriteDictionary instance;
	public Sprite[] SpriteImage;
	private Dictionary<string, int> ImageIndex = new Dictionary<string, int>();

	private void Awake () {
		instance = this;
	}

	/// <summary>
	/// Built in Start so every sprite array is set before indexing; lookups made earlier in another
	/// Awake find nothing.
	/// </summary>
	private void Start () {
		for (var i = 0; i < SpriteImage.Length; ++i) {
			if (SpriteImage[i] == null) continue;
			// When names repeat, the first index wins.
			if (ImageIndex.ContainsKey(SpriteImage[i].name)) continue;
			ImageIndex.Add(SpriteImage[i].name, i);
		}
	}

	/// <summary>
	/// Returns null for unknown names instead of throwing.
	/// </summary>
	public Sprite getImage (string name) {
		if (ImageIndex.ContainsKey(name)) {
			return SpriteImage[ImageIndex[name]];
		}
		return null;
	}
}
