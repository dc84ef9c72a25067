/*
 * Plays a staggered slide-in from the right screen edge for every child table cell once after each
 * enable.
 */
using UnityEngine;
using Tacticsoft;

public class CellTransition : MonoBehaviour {

	protected bool requireUpdate = false;

	private void OnEnable() {
		requireUpdate = true;
}

	private void LateUpdate () {
		if (requireUpdate) {
			var cells = GetComponentsInChildren<TableViewCell>();
			// The flag clears only after cells exist, so the check retries every frame until then.
			if (cells.Length > 0) {
				for (var i = 0; i < cells.Length; ++i) {
					var gAui = cells[i].GetComponentInChildren<GAui>();
					if (gAui != null) {
						gAui.m_MoveIn.Enable = true;
						gAui.Reset ();
						// Each cell starts 0.05 s after the previous one; the third cell waits
						// 0.15 s.
						gAui.m_MoveIn.Delay = (i + 1) * 0.05f;
						gAui.m_MoveIn.MoveFrom = GUIAnim.ePosMove.RightScreenEdge;
						gAui.MoveIn(GUIAnimSystem.eGUIMove.SelfAndChildren);
					}
				}
				requireUpdate = false;
			}

		}
	}

}
