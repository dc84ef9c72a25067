using UnityEngine;

/// <summary>
/// Use [SpineAtlasRegion] on string fields to display a dropdown of available regions in the atlas.
/// </summary>
public class SpineAtlasRegion : PropertyAttribute {}
