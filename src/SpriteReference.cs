using System.Collections.Generic;
using UnityEngine;

public class SpriteReference : MonoBehaviour {
	public static SpriteReference instance;
	public Sprite[] SpriteImage;
	private Dictionary<string, int> ImageIndex = new Dictionary<string, int>();

	private void Awake () {
		instance = this;
	}

	/// <summary>
	/// Indexes SpriteImage by sprite name; the loader calls it once the sprites are set, and lookups
	/// made before it find nothing.
	/// </summary>
	public void GenerateSpriteDictionary () {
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
	public Sprite GetSpriteByName (string name) {
		if (ImageIndex.ContainsKey(name)) {
			return SpriteImage[ImageIndex[name]];
		}
		return null;
	}
}
