/*
 * Wraps a Spine skeleton to play walk, dance and idle loops on track 0 while recording the current
 * state, walk direction, height and id. Public calls route to protected Set methods that take a
 * list of skeletons, so a subclass can drive several skeletons at once by overriding the public
 * methods.
 */
using UnityEngine;
using DataStructure;

[RequireComponent(typeof(SkeletonAnimation))]
public class PeopleAnimation : MonoBehaviour {

	public enum WalkDirection {
		/// <summary>
		/// These values let an integer passed to Walk(int) cast straight to a direction: 1 is Left,
		/// -1 is Right and 0 is Idle.
		/// </summary>
		Left = 1, Right = -1, Idle = 0
	}

	/*Input*/
	[SerializeField]
	protected bool differentWalkDirectionAnimation;

	/*Default*/
	protected SkeletonAnimation peopleSkeleton;
	protected SpineState currentState;
	protected WalkDirection currentDirection;
	protected float currentHeight;
	protected bool uniqueCharacter;
	protected int id = -1;

	/// <summary>
	/// Looks up the required SkeletonAnimation on first use and caches it for later calls.
	/// </summary>
	public SkeletonAnimation PeopleSkeleton {
		get {
			if(peopleSkeleton == null) {
				peopleSkeleton = gameObject.GetComponent<SkeletonAnimation>();
			}
			return peopleSkeleton;
		}
	}

	public Transform RotateTransform {
		get {
			return gameObject.transform.parent;
		}
	}

	public SpineState CurrentState {
		get {
			return currentState;
		}
	}

	public WalkDirection CurrentDirection {
		get {
			return currentDirection;
		}
	}

	public float CurrentHeight {
		get {
			return currentHeight;
		}
	}

	public int Id {
		get {
			return id;
		}
	}

	public bool UniqueCharacter {
		get {
			return uniqueCharacter;
		}
	}

	public virtual void Walk(int direction) {
		Walk((WalkDirection)direction);
	}

	public virtual void Walk(WalkDirection direction) {
		SetWalk(direction, PeopleSkeleton);
	}

	protected virtual void SetWalk(WalkDirection direction, params SkeletonAnimation[] skeletons) {
		currentDirection = direction;
		currentState = SpineState.walk;
		foreach(var s in skeletons) {
			// Either plays separate walkL and walkR clips, or mirrors a single walk clip by
			// flipping X. Any direction other than Left, including Idle, is treated as right.
			if(differentWalkDirectionAnimation) {
				s.state.SetAnimation(0, direction == WalkDirection.Left ? "walkL" : "walkR", true);
			} else {
				s.skeleton.FlipX = direction == WalkDirection.Left ? false : true;
				s.state.SetAnimation(0, "walk", true);
			}
		}
	}

	public virtual void Dance() {
		Dance(1);
	}

	public virtual void Dance(int level) {
		SetDance(level, PeopleSkeleton);
	}

	protected virtual void SetDance(int level, params SkeletonAnimation[] skeletons) {
		foreach(var s in skeletons) {
			// Level 0 switches to idle instead. Levels above 2 still play a matching danceN clip
			// but leave currentState unchanged.
			if(level == 0) {
				Idle();
			} else {
				switch(level) {
				case 1:
					currentState = SpineState.dance1;
					break;
				case 2:
					currentState = SpineState.dance2;
					break;
				default:
					break;
				}
				s.state.SetAnimation(0, "dance" + level, true);
			}
		}
	}

	public virtual void Idle() {
		SetIdle(PeopleSkeleton);
	}

	protected virtual void SetIdle(params SkeletonAnimation[] skeletons) {
		currentDirection = WalkDirection.Idle;
		currentState = SpineState.idle;
		foreach(var s in skeletons) {
			s.state.SetAnimation(0, "idle", true);
		}
	}

	public virtual void SetHeight(float height) {
		currentHeight = height;
		// The height replaces the whole local position, so X and Z are reset to zero.
		transform.localPosition = new Vector3(0f, height, 0f);
	}

	public virtual void SetLayer(string layerName, int order) {
		gameObject.SetSortingLayer(layerName, order);
	}

	public virtual void SetId(int id, bool unique) {
		this.id = id;
		uniqueCharacter = unique;
	}
}
