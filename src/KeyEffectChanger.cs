/*
 * Shows a particle effect when a song finishes analysis and hides it when the song stops, giving
 * it a material picked from the current song's key through a key-to-index table. A missing song,
 * an empty key or a key absent from the table falls back to material 0.
 */
using System.Collections.Generic;
using UnityEngine;
using DalriTra;

public class KeyEffectChanger : MonoBehaviour {

	/*Input*/
	[SerializeField]
	protected Material[] keyEffectMaterial;
	[SerializeField]
	protected GameObject particleEffect;
	/// <summary>
	/// Both O and A map to material 0, and the lookup is exact and case-sensitive on the converted
	/// key.
	/// </summary>
	public readonly Dictionary<string, int> MaterialKeyDic = new Dictionary<string, int>(){
		{"O", 0},
		{"A", 0},
		{"B", 1},
		{"C", 2},
		{"D", 3},
		{"E", 4},
		{"F", 5},
		{"G", 6},
	};


	private void OnEnable() {
		MusicPlayerNew.OnSongAnalyzed += StartEffect;
		MusicPlayerNew.OnSongStop += StopEffect;
	}

	private void OnDisable() {
		MusicPlayerNew.OnSongAnalyzed -= StartEffect;
		MusicPlayerNew.OnSongStop -= StopEffect;
	}

	public void StartEffect() {
		if(!particleEffect.activeSelf) {
			particleEffect.SetActive(true);
		}
		if(MusicPlayerNew.Instance.CurrentSong != null && !string.IsNullOrEmpty(MusicPlayerNew.Instance.CurrentSong.key)) {
			string key = PlanetStyleController.KeyConvertor(MusicPlayerNew.Instance.CurrentSong.key);
			int matIndex = 0;
			Debug.Log("Change to key: " + key);
			if(MaterialKeyDic.TryGetValue(key, out matIndex)) {
				SetMaterial(matIndex);
			} else {
				SetMaterial(0);
			}
		} else {
			SetMaterial(0);
		}
	}

	public void StopEffect() {
		if(particleEffect.activeSelf) {
			particleEffect.SetActive(false);
		}
	}

	public void SetMaterial(int index) {
		var renderer = particleEffect.GetComponent<Renderer>();
		if(renderer != null) {
			// The index comes from MaterialKeyDic, so keyEffectMaterial needs at least seven
			// entries, since G maps to 6.
			renderer.material = keyEffectMaterial[index];
		}
	}
}
