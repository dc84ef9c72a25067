using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CalviNor;

/// <summary>
/// The crowd of characters on the planet: the main character, the people the buildings bring and the
/// special characters the player owns. Its queue step rebuilds the crowd from the save; afterwards it
/// adds, previews and sells characters, and walks, dances and sends off the crowd.
/// </summary>
public class SpineAnimationController : QueueObject {

	const string peoplePrefabPath = "People/People";
	/// <summary>
	/// Degrees a walking character moves around the planet per second.
	/// </summary>
	const float walkSpeed = 5f;
	const float shakeHeight = 0.3f;
	const float shakeDuration = 0.2f;
	/// <summary>
	/// Seconds a leaving character walks before it is gone into the rocket.
	/// </summary>
	const float leaveDuration = 2f;
	/// <summary>
	/// Degrees either side of the base building over which the crowd gathers.
	/// </summary>
	const float baseSpread = 20f;

	public static SpineAnimationController Instance;

	protected List<PeopleAnimation> people = new List<PeopleAnimation>();
	protected PeopleAnimation mainCharacter;
	protected PeopleAnimation previewCharacter;
	/// <summary>
	/// The special character kept still while the shop shows it; -1 for none.
	/// </summary>
	protected int holdId = -1;
	protected int danceLevel;
	protected int buildingPeopleCount;
	IEnumerator shakingThread;

	public bool IsPreviewing {
		get {
			return previewCharacter != null;
		}
	}

	/// <summary>
	/// Building people shown at most, by the base building's level.
	/// </summary>
	int displayLimit {
		get {
			int[] limits = GameSetting.DisplayPeopleInPlanetLevel;
			return limits[Mathf.Min(GameSave.BaseBuildingLevel, limits.Length - 1)];
		}
	}

	void Awake() {
		Instance = this;
	}

	public override void QueueStart() {
		status = QueueStatus.Executing;
		RestorePeople();
		QueueCompleted();
	}

	public override void QueueCompleted() {
		status = QueueStatus.Completed;
	}

	/// <summary>
	/// The main character stands in front; the owned special characters and the saved building people
	/// join at random places.
	/// </summary>
	void RestorePeople() {
		mainCharacter = CreatePeople(0, false, PlanetController.Instance.PlanetRotation);
		people.Add(mainCharacter);

		foreach(int id in GameSetting.FreeSpecialCharacters) {
			AddCharacter(id, Random.Range(0f, 360f));
		}
		foreach(KeyValuePair<int, bool> pair in CustomizationController.CharacterAvaliability) {
			if(pair.Value) {
				AddCharacter(pair.Key, Random.Range(0f, 360f));
			}
		}

		int highestLevel = Mathf.Max(GameSave.HighestPeopleLevel, GameSave.HighestPermanentPeopleLevel);
		for(int key = 1; key <= highestLevel; key++) {
			for(int i = GameSave.GetTotalPeopleAmountByKey(key); i > 0; i--) {
				ShowPeople(key, Random.Range(0f, 360f));
			}
		}
	}

	void Update() {
		float step = walkSpeed * Time.deltaTime;
		foreach(PeopleAnimation pa in people) {
			if(pa.CurrentState == SpineState.walk) {
				pa.RotateTransform.localEulerAngles += new Vector3(0f, 0f, (int)pa.CurrentDirection * step);
			}
		}
	}

	/// <summary>
	/// Each character stands on its own holder at the planet's centre, turned to the given angle.
	/// </summary>
	PeopleAnimation CreatePeople(int id, bool unique, float angle) {
		Transform holder = new GameObject("People_" + id).transform;
		holder.parent = PlanetController.Instance.PlanetBody;
		holder.localPosition = Vector3.zero;
		holder.localEulerAngles = new Vector3(0f, 0f, angle);

		GameObject obj = Instantiate(Resources.Load(peoplePrefabPath)) as GameObject;
		obj.transform.parent = holder;
		PeopleAnimation pa = obj.GetComponent<PeopleAnimation>();
		pa.SetId(id, unique);
		pa.SetHeight(PlanetController.Instance.Radius);
		Move(pa);
		return pa;
	}

	/// <summary>
	/// Dances with the crowd, or walks off in a random direction.
	/// </summary>
	void Move(PeopleAnimation pa) {
		if(danceLevel > 0) {
			pa.Dance(danceLevel);
		} else {
			pa.Walk(Random.Range(0, 2) == 0 ? PeopleAnimation.WalkDirection.Left : PeopleAnimation.WalkDirection.Right);
		}
	}

	void ShowPeople(int key, float angle) {
		if(buildingPeopleCount < displayLimit) {
			buildingPeopleCount++;
			people.Add(CreatePeople(key, false, angle));
		}
	}

	void AddCharacter(int id, float angle) {
		PeopleAnimation pa;
		if(!TryGetSpecialCharacter(id, out pa)) {
			people.Add(CreatePeople(id, true, angle));
		}
	}

	/// <summary>
	/// Records the person in the save (ActionController.AddPeople) and puts it on the planet at the angle.
	/// </summary>
	public void AddPeople(int id, float angle, bool isSpecial) {
		ActionController.Instance.AddPeople(id, isSpecial);
		if(isSpecial) {
			AddCharacter(id, angle);
		} else {
			ShowPeople(id, angle);
		}
	}

	/// <summary>
	/// The crowd hops with the planet's shake.
	/// </summary>
	public void ShakePeople() {
		if(shakingThread != null) {
			StopCoroutine(shakingThread);
		}
		shakingThread = Shaking();
		StartCoroutine(shakingThread);
	}

	IEnumerator Shaking() {
		SetPeopleHeight(PlanetController.Instance.Radius + shakeHeight);
		yield return new WaitForSeconds(shakeDuration);
		SetPeopleHeight(PlanetController.Instance.Radius);
	}

	void SetPeopleHeight(float height) {
		foreach(PeopleAnimation pa in people) {
			pa.SetHeight(height);
		}
	}

	/// <summary>
	/// Level 1 or 2 sets the crowd dancing; 0 sets it walking again. The held character stays still.
	/// </summary>
	public void Dance(int level) {
		if(level == danceLevel) {
			return;
		}
		danceLevel = level;
		foreach(PeopleAnimation pa in people) {
			if(!(pa.UniqueCharacter && pa.Id == holdId)) {
				Move(pa);
			}
		}
	}

	public void SetMainCharacterDance() {
		mainCharacter.Dance(1);
	}

	/// <summary>
	/// Gathers the crowd, standing, around the base building, which the planet has turned to the front.
	/// </summary>
	public void SetBackToBase() {
		danceLevel = 0;
		float baseAngle = PlanetController.Instance.PlanetRotation;
		foreach(PeopleAnimation pa in people) {
			pa.RotateTransform.localEulerAngles = new Vector3(0f, 0f, baseAngle + Random.Range(-baseSpread, baseSpread));
			pa.Idle();
		}
	}

	/// <summary>
	/// The crowd but the main character walks off into the rocket; then onDone runs.
	/// </summary>
	public void ResetGameLeave(MethodVoid onDone) {
		List<PeopleAnimation> leaving = new List<PeopleAnimation>(people);
		leaving.Remove(mainCharacter);
		StartCoroutine(Leave(leaving, onDone));
	}

	/// <summary>
	/// The main character boards last; then onDone runs.
	/// </summary>
	public void Onboard(MethodVoid onDone) {
		StartCoroutine(Leave(new List<PeopleAnimation>() { mainCharacter }, onDone));
	}

	IEnumerator Leave(List<PeopleAnimation> leaving, MethodVoid onDone) {
		foreach(PeopleAnimation pa in leaving) {
			pa.Walk(PeopleAnimation.WalkDirection.Right);
		}
		yield return new WaitForSeconds(leaveDuration);
		foreach(PeopleAnimation pa in leaving) {
			pa.RotateTransform.gameObject.SetActive(false);
		}
		if(onDone != null) {
			onDone();
		}
	}

	/// <summary>
	/// Shows a shop character, not yet owned, dancing in front while the rest of the crowd leaves the
	/// screen.
	/// </summary>
	public void PreviewCharacter(CharacterItemData data) {
		CancelPreview();
		previewCharacter = CreatePeople(data.Id, true, PlanetController.Instance.PlanetRotation);
		previewCharacter.Dance(1);
		SetLeaveScreen(true);
	}

	/// <summary>
	/// Removes the previewed character and lets the held one move again.
	/// </summary>
	public void CancelPreview() {
		if(previewCharacter != null) {
			Destroy(previewCharacter.RotateTransform.gameObject);
			previewCharacter = null;
		}

		PeopleAnimation held;
		if(holdId != -1 && TryGetSpecialCharacter(holdId, out held)) {
			Move(held);
		}
		holdId = -1;
	}

	public bool TryGetSpecialCharacter(int id, out PeopleAnimation pa) {
		foreach(PeopleAnimation p in people) {
			if(p.UniqueCharacter && p.Id == id) {
				pa = p;
				return true;
			}
		}
		pa = null;
		return false;
	}

	/// <summary>
	/// Keeps the owned character still while the shop shows it, until CancelPreview.
	/// </summary>
	public void HoldForCustomization(int id) {
		holdId = id;
	}

	/// <summary>
	/// Hides the crowd (true) or brings it back (false).
	/// </summary>
	public void SetLeaveScreen(bool leave) {
		foreach(PeopleAnimation pa in people) {
			pa.RotateTransform.gameObject.SetActive(!leave);
		}
	}

	/// <summary>
	/// Records the bought character as owned; a previewed one stays on the planet and joins the crowd.
	/// </summary>
	public void PurchaseNPC(CharacterItemData data) {
		ActionController.Instance.AddPeople(data.Id, true);
		if(previewCharacter != null && previewCharacter.Id == data.Id) {
			people.Add(previewCharacter);
			Move(previewCharacter);
			previewCharacter = null;
		}
		PurchaseNPCDirectly(data, 0);
	}

	/// <summary>
	/// Puts a character the save already owns on the planet, offset degrees from the front, and raises
	/// "OnCharacterPurchased" with its data.
	/// </summary>
	public void PurchaseNPCDirectly(CharacterItemData data, int offset) {
		AddCharacter(data.Id, PlanetController.Instance.PlanetRotation + offset);
		EventManager.TriggerEvent(EventList.OnCharacterPurchased, data);
	}
}
