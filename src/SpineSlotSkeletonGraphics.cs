/// <summary>
/// Attribute with a slot-name prefix and the field holding the SkeletonGraphic.
/// </summary>
public class SpineSlotSkeletonGraphics : SpineAttributeBase {
	public SpineSlotSkeletonGraphics (string startsWith = "", string dataField = "") {
		this.startsWith = startsWith;
		this.dataField = dataField;
	}
}
