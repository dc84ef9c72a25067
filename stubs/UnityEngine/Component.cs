// Stand-in for the Unity engine's Component: something attached to a GameObject, with the component look-ups.
namespace UnityEngine
{
	/// <summary>
	/// Keeps its owning GameObject and lifecycle flags, and forwards name and component look-ups to
	/// that owner.
	/// </summary>
	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;
		internal bool enabledState;
		internal bool started;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner?.transform; } }

		public override string name
		{
			get { return owner != null ? owner.name : base.name; }
			set { if (owner != null) owner.name = value; else base.name = value; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
	}
}
