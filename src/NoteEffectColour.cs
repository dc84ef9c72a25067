/*
 * Tints a note effect by applying one RGBA colour, fully opaque by default, to every listed sprite
 * renderer and as the start colour of every listed particle system.
 */
using UnityEngine;

public class NoteEffectColour : MonoBehaviour {
  [SerializeField] private SpriteRenderer[] spriteRenderers;
    [SerializeField] private ParticleSystem[] particleSystems;

    public void SetColor (byte r, byte g, byte b, byte a = 255) {
        
        foreach(var spriteRenderer in spriteRenderers) {                
            spriteRenderer.color = new Color32(r, g, b, a);
        }

        foreach(var particle in particleSystems) {
            particle.startColor = new Color32(r, g, b, a);
        }
    }
}
