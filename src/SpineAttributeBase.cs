using UnityEngine;

/// <summary>
/// Inherit from this base class to create a PropertyDrawer for your own SpineAttribute PropertyAttributes.
/// </summary>
public abstract class SpineAttributeBase : PropertyAttribute {
	/// <summary>
	/// Both default to empty rather than null, so drawers can test for emptiness without a null
	/// check.
	/// </summary>
	public string dataField = string.Empty;
	public string startsWith = string.Empty;
}
