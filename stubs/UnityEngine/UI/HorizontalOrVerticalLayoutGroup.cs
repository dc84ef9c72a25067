// Stand-in for the Unity engine's HorizontalOrVerticalLayoutGroup: a layout group (no layout is done here; not
// abstract, so a blank one can stand for the scene's layout group).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class HorizontalOrVerticalLayoutGroup : UIBehaviour
	{
	}
}
