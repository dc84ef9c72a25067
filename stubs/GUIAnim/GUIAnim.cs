// Stand-in for the GUI Animator asset (global namespace): GAui, GUIAnim and GUIAnimSystem. Nothing
// animates here; the components only keep their settings.
using System;
using UnityEngine;

public class GAui : MonoBehaviour
{
	/// <summary>How the element moves in.</summary>
	[Serializable]
	public class MoveInSettings
	{
		public bool Enable;
		public float Delay;
		public GUIAnim.ePosMove MoveFrom;
	}

	public MoveInSettings m_MoveIn = new MoveInSettings();

	public void Reset()
	{
	}

	public void MoveIn(GUIAnimSystem.eGUIMove guiMove)
	{
	}
}

public class GUIAnim : MonoBehaviour
{
	public enum ePosMove
	{
		ParentPosition,
		LocalPosition,
		UpperScreenEdge,
		LeftScreenEdge,
		RightScreenEdge,
		BottomScreenEdge
	}
}

public class GUIAnimSystem : MonoBehaviour
{
	public enum eGUIMove
	{
		Self,
		SelfAndChildren,
		SelfAndSiblings,
		SelfAndParent
	}
}
