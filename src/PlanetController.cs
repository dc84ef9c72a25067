/*
 * Drives a planet that turns like a wheel carrying building slots 35° apart, and shows only the
 * five slots around the focus. Drag input and the inertia coroutine feed scrollAngle into
 * RotatePlanet. RotatePlanet turns the planet, turns the background at 0.2 of that angle, and lets
 * UpdateBuilding show the slot entering the window and hide the one leaving it. Buildings are
 * loaded from Resources on first use and cached in parallel arrays indexed by building id.
 * UpdateBuildingMap rotates to a chosen building and then unlocks or upgrades it, and ShakePlanet
 * squashes the planet and the visible buildings. Init must run first, because it builds every map
 * and array these read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlanetController : MonoBehaviour
{
    private const string buildingFileKey = "Buildings/Tier_";
    private const string baseBuildingFileKey = "Buildings/Tier_0_";
    private const int viewBuildingNumber = 5;
    private const int offsetBuildingNumber = 5;
    /// <summary>
    /// Angular spacing in degrees between neighbouring slots. Every slot angle, focus step and the
    /// ring span totalAngle are multiples of it.
    /// </summary>
    private const int FixedAngle = 35;
    /// <summary>
    /// Largest change in degrees that one ScrollInputControl call may add, and also the base step
    /// of the inertia coroutine. Because it is below 35°, UpdateBuilding sees at most one focus
    /// change per scroll call.
    /// </summary>
    const float maxScrollAngle = 8f;
    const float effectPosOffset = 1.2f;
    const float glowingTime = 3;
    const int backgroundBuildingCellNumber = 8;
    /// <summary>
    /// Fraction of the planet's rotation applied to the background layer, so the background turns
    /// slower than the planet.
    /// </summary>
    const float backgroundDelay = 0.2f;
    /// <summary>
    /// Cap on the number of 0.04 s steps a programmatic rotation takes, so even long rotations
    /// finish in about 1.2 s.
    /// </summary>
    const int maxRotateStep = 30;

    [SerializeField] private Transform buildingGroup;
    [SerializeField] private Transform backgroundBuilding;
    [SerializeField] private Transform planet;
    [SerializeField] Transform planetBody;
    [SerializeField] private SpriteRenderer sticker;
    [SerializeField] AnimationCurve animationCurve;
    [SerializeField] AnimationCurve shakeCurve;
    [SerializeField] AnimationCurve buildingShakeCurve;
    [SerializeField] AnimationCurve endScrollCurve;
    [SerializeField] private List<Transform> shakingFollowers = new List<Transform>();
    [SerializeField] GameObject unlockEffect;
    [SerializeField] GameObject upgradeEffect;
    /// <summary>
    /// Loaded building instances indexed by building id, null until SetBuilding first creates one.
    /// animators and buildingScales use the same indexing.
    /// </summary>
    private Transform[] buildings;
    private SkeletonAnimation[] animators;
    private Vector3[] buildingScales;
    /// <summary>
    /// Ids of the buildings currently inside the visible window. Shaking and StopShake rescale only
    /// these.
    /// </summary>
    private List<int> activeBuildings;
    private bool enableDrag;
    /// <summary>
    /// Offsets of the five visible slots from the focused slot. The first and last entries are the
    /// window edges where UpdateBuilding shows and hides buildings.
    /// </summary>
    private int[] displayMap = new int[viewBuildingNumber] { -2, -1, 0, 1, 2 };
    private BaseBuilding currentBaseBuilding;
    private List<Transform> upgradeEffects;
    private List<Animator> upgradeEffectAnimator;
    private List<bool> isUpgradeEffectAvailable;
    /// <summary>
    /// Maps a signed slot index on the ring to a building id, and indexMap holds the reverse.
    /// GenerateBuildingMap builds both.
    /// </summary>
    Dictionary<int, int> buildingMap;
    Dictionary<int, int> indexMap;
    /// <summary>
    /// Unlocked state per building id. Id 0 is always unlocked; every other id is unlocked once its
    /// investment amount is above zero.
    /// </summary>
    Dictionary<int, bool> buildingFlag;
    /// <summary>
    /// Number of slots on the ring, counting the base building. UpdateBuildingMap rebuilds the maps
    /// when the saved available count changes it.
    /// </summary>
    private int planetBuildingSpace;
    private float radius = 6.3f;
    /// <summary>
    /// Angular span of the whole ring, FixedAngle times the slot count (not 360). UpdateBuildingMap
    /// uses it to pick the shorter way round.
    /// </summary>
    float totalAngle;
    /// <summary>
    /// Highest and lowest signed slot index produced by GenerateBuildingMap. IndexTransform wraps
    /// indices into this range.
    /// </summary>
    int maxUpperBound;
    int maxLowerBound;
    Vector3 startPoint;
    Vector3 zVector = new Vector3(0, 0, 1);
    public static PlanetController Instance;

    public List<Transform> ShakingFollowers
    {
        get { return shakingFollowers; }
    }

    public Transform PlanetBody
    {
        get { return planetBody; }
    }

    /// <summary>
    /// Fixed capacity of the building arrays. UpdateBuildingMap ignores ids at or above it.
    /// </summary>
    int totalBuildingNumber
    {
        get { return 13; }
    }

    public BaseBuilding CurrentBaseBuilding
    {
        get { return BaseBuilding.Instance; }
    }

    public bool EnableDrag
    {
        get { return enableDrag; }
    }

    /// <summary>
    /// One slot per available building, plus one for the base building.
    /// </summary>
    int planetRequiredBuildingSpace
    {
        get { return GameSave.AvailableBuildingCount + 1; }
    }

    public float Radius
    {
        get { return radius; }
    }

    void Awake()
    {
        Instance = this;
    }

    bool isInit;

    /// <summary>
    /// Start is public and guarded by isInit, so Init runs once even if Start is also called from
    /// elsewhere.
    /// </summary>
    public void Start()
    {
        if (!isInit)
        {
            isInit = true;
            Init();
        }
    }

    public float PlanetRotation
    {
        get { return scrollAngle; }
    }

    float speed = 0.2f;
    float scrollAngle;

    /// <summary>
    /// Applies one drag delta: it stops any inertia, scales the delta by speed, clamps it to ±8°
    /// and rotates. For example, a delta of 100 adds 8° and a delta of 20 adds 4°.
    /// </summary>
    public void ScrollInputControl(float angle)
    {
        if (isEndingScroll)
        {
            StopCoroutine(endScrollThread);
            isEndingScroll = false;
        }

        if (angle >= 0)
        {
            scrollAngle += Mathf.Min(maxScrollAngle, angle * speed);
        }
        else
        {
            scrollAngle += Mathf.Max(-maxScrollAngle, angle * speed);
        }

        RotatePlanet(scrollAngle);
    }

    float endTime = 0.5f;
    float endUpdatePeroid = 0.02f;
    bool isEndingScroll;
    IEnumerator endScrollThread;

    /// <summary>
    /// Starts inertia after a drag ends. Any running inertia is stopped first, and a release value
    /// under 10 in magnitude leaves the planet where it is.
    /// </summary>
    public void EndScroll(float angle)
    {
        if (isEndingScroll)
        {
            StopCoroutine(endScrollThread);
        }

        if (Mathf.Abs(angle) < 10f)
        {
            return;
        }

        isEndingScroll = true;

        endScrollThread = StepEndScroll(angle);
        StartCoroutine(endScrollThread);
    }

    public void StopScroll()
    {
        if (isEndingScroll)
        {
            isEndingScroll = false;
            StopCoroutine(endScrollThread);
        }
    }

    /// <summary>
    /// Inertia loop that runs endTime / endUpdatePeroid steps, 0.02 s apart. Each step adds the
    /// clamped release delta weighted by endScrollCurve at that step's fraction, so the curve
    /// shapes how the spin decays.
    /// </summary>
    IEnumerator StepEndScroll(float angle)
    {
        int step = (int)(endTime / endUpdatePeroid);
        float maxRotate = angle >= 0 ? Mathf.Min(maxScrollAngle, angle * speed) : Mathf.Max(-maxScrollAngle, angle * speed);
        for (int i = 0; i < step; i++)
        {
            yield return new WaitForSeconds(endUpdatePeroid);
            scrollAngle += maxRotate * endScrollCurve.Evaluate((float)i / step);
            RotatePlanet(scrollAngle);
        }

        isEndingScroll = false;
        StopCoroutine(endScrollThread);
    }

    /// <summary>
    /// The order matters. InitBuildingData sizes the arrays from buildings, GenerateBuildingMap
    /// needs the slot count, and InitBuilding reads both maps and the flags.
    /// PreloadPurchasedBuilding then creates the remaining unlocked buildings, hidden. cacheFocus
    /// keeps the saved focus, which scroll angle 0 corresponds to from here on.
    /// </summary>
    void Init()
    {
        buildings = new Transform[totalBuildingNumber];
        startPoint = new Vector3(0, radius, 0);
        cacheFocus = GameSave.FocusingBuilding;
        previousRotation = 0;

        planetBuildingSpace = planetRequiredBuildingSpace;
        Debug.Log("Display building number: " + planetBuildingSpace);

        InitBuildingData();
        GenerateBuildingMap(planetBuildingSpace);
        InitBuilding();

        PreloadPurchasedBuilding();
    }

    /// <summary>
    /// Takes a pooled effect, parents it to the planet body at its centre with unit scale, and
    /// turns it about z to the given angle.
    /// </summary>
    private void PlayUnlockEffect(int forBuilding, float angle)
    {
        GameObject effect = CalviNor.ReuseableObjectManager.Instantiate(unlockEffect, Vector3.zero, Quaternion.identity);
        Transform effectTransform = effect.transform;
        effectTransform.parent = planetBody;
        effectTransform.localScale = Vector3.one;
        effectTransform.localPosition = Vector3.zero;
        effectTransform.localEulerAngles = new Vector3(0, 0, angle);
    }

    /// <summary>
    /// Places the upgrade effect prefab the same way as PlayUnlockEffect.
    /// </summary>
    private void PlayUpgradeEffect(int forBuilding, float angle)
    {
        GameObject effect = CalviNor.ReuseableObjectManager.Instantiate(upgradeEffect, Vector3.zero, Quaternion.identity);
        Transform effectTransform = effect.transform;
        effectTransform.parent = planetBody;
        effectTransform.localScale = Vector3.one;
        effectTransform.localPosition = Vector3.zero;
        effectTransform.localEulerAngles = new Vector3(0, 0, angle);
    }

    /// <summary>
    /// Lays building ids onto signed slot indices, alternating sides of slot 0, so ids 0,1,2,3,4 go
    /// to slots 0,1,-1,2,-2. With buildingNo 5 this gives bounds -2..2 and totalAngle 175. With 4
    /// it gives slots 0,1,-1,2 and bounds -1..2. The bounds are written only inside the loop, so
    /// buildingNo 1 keeps the previous values.
    /// </summary>
    void GenerateBuildingMap(int buildingNo)
    {
        buildingMap = new Dictionary<int, int>();
        indexMap = new Dictionary<int, int>();
        int i = 0;
        buildingMap.Add(0, 0);
        indexMap.Add(0, 0);
        i++;
        for (int buildingId = 1; buildingId < buildingNo; buildingId++)
        {
            if (i > 0)
            {
                maxUpperBound = i;
            }
            else
            {
                maxLowerBound = i;
            }

            buildingMap.Add(i, buildingId);
            indexMap.Add(buildingId, i);

            // Flips to the other side of slot 0, and steps outward after each negative slot.
            i *= -1;
            if (i > 0)
            {
                i++;
            }
        }



        totalAngle = FixedAngle * buildingNo;
        Debug.Log("maxUpperBound: " + maxUpperBound + "; maxLowerBound: " + maxLowerBound);
    }

    List<int> startBuildingList;

    /// <summary>
    /// Places the unlocked buildings in the five window slots around the saved focus, each at its
    /// offset times 35°. Their animations are set (idle in the tutorial, start otherwise) but
    /// frozen with timeScale 0 until StartBuilding releases them. An exception in one slot is
    /// logged and the loop moves on to the next slot.
    /// </summary>
    private void InitBuilding()
    {
        startBuildingList = new List<int>();
        activeBuildings = new List<int>();


        for (int i = 0; i < displayMap.Length; ++i)
        {
            try
            {
                int building = buildingMap[IndexTransform(displayMap[i] + GameSave.FocusingBuilding)];
                if (buildingFlag[building])
                {
                    SetBuilding(building);
                    RotateBuilding(building, displayMap[i] * FixedAngle);
                    if (GameSave.IsTutorial)
                    {
                        animators[building].state.SetAnimation(0, AnimationState.idle.ToString(), true);
                    }
                    else
                    {
                        animators[building].state.SetAnimation(0, AnimationState.start.ToString(), false);
                    }
                    animators[building].timeScale = 0;
                    startBuildingList.Add(building);
                    activeBuildings.Add(building);
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        StartCoroutine(StartBuilding(0.5f));
    }

    /// <summary>
    /// After the given delay, lets the frozen start animations play, then keeps dragging disabled
    /// for glowingTime more seconds.
    /// </summary>
    IEnumerator StartBuilding(float time)
    {
        yield return new WaitForSeconds(time);
        for (int i = 0; i < startBuildingList.Count; ++i)
        {
            animators[startBuildingList[i]].timeScale = 1;
        }

        yield return new WaitForSeconds(glowingTime);
        enableDrag = true;
    }

    /// <summary>
    /// Reads the unlocked flag for each id below buildings.Length and sizes the animator and scale
    /// arrays to match.
    /// </summary>
    private void InitBuildingData()
    {
        buildingFlag = new Dictionary<int, bool>();
        buildingFlag.Add(0, true);
        for (int i = 1; i < buildings.Length; i++)
        {
            buildingFlag.Add(i, GameSave.GetInvestmentAmountByKey(i) > 0);
        }

        animators = new SkeletonAnimation[buildings.Length];
        buildingScales = new Vector3[buildings.Length];
    }

    int focusRotation;
    int previousRotation;
    int showIndex;
    int cacheFocus;
    int hideIndex;
    bool requiredSpecialChecking;

    /// <summary>
    /// Turns a scroll angle into a focus step. When the step changes, it shows the building
    /// entering the window and hides the one leaving it.
    /// </summary>
    void UpdateBuilding(float angle)
    {
        // Rounds half away from zero: 52° gives 1.49 → 1, 53° gives 1.51 → 2, and -53° gives -2.
        focusRotation = (int)(angle / FixedAngle + (angle > 0 ? 0.5f : -0.5f));

        if (focusRotation == previousRotation)
        {
            return;
        }

        int direction;
        // Moving to a lower step brings in the slot two below the new focus and drops the slot two
        // above the old focus; moving higher does the opposite. Only one slot enters and one
        // leaves per call.
        if (previousRotation > focusRotation)
        {
            direction = displayMap[0];
            showIndex = IndexTransform(focusRotation + cacheFocus + direction);
            hideIndex = IndexTransform(GameSave.FocusingBuilding + displayMap[offsetBuildingNumber - 1]);
        }
        else
        {
            direction = displayMap[offsetBuildingNumber - 1];
            showIndex = IndexTransform(focusRotation + cacheFocus + direction);
            hideIndex = IndexTransform(GameSave.FocusingBuilding + displayMap[0]);
        }

        // Set when an earlier hide found no loaded building. This hides the first unlocked,
        // inactive building still playing idle, then clears the flag.
        if (requiredSpecialChecking)
        {
            for (int i = 0; i < buildingFlag.Count; ++i)
            {
                if (buildingFlag[i] && !activeBuildings.Contains(i) && animators[i] != null &&
                animators[i].AnimationName == AnimationState.idle.ToString())
                {
                    HideBuilding(i);
                    requiredSpecialChecking = false;
                    break;
                }
            }
        }

        int showBuilding = buildingMap[showIndex];
        // RotateBuilding does nothing for an unloaded building. Unlocked buildings were already
        // created, either by PreloadPurchasedBuilding at Init or by EndRotate when they were
        // unlocked.
        RotateBuilding(showBuilding, (focusRotation + direction) * FixedAngle);

        if (buildingFlag[showBuilding])
        {
            activeBuildings.Add(showBuilding);
            SetBuilding(showBuilding);
        }

        int hideBuilding = buildingMap[hideIndex];
        if (animators[hideBuilding] != null)
        {
            HideBuilding(hideBuilding);
        }
        else
        {
            requiredSpecialChecking = true;
        }
        activeBuildings.Remove(hideBuilding);

        previousRotation = focusRotation;
        // The saved focus is the wrapped slot index, and the next call uses it as the old focus
        // when it computes the hide index.
        GameSave.FocusingBuilding = IndexTransform(focusRotation + cacheFocus);
    }

    /// <summary>
    /// Moves a loaded building to startPoint (radius above the planet centre) rotated by buildAngle
    /// through Calculation.Rotation2D, and sets its z rotation to the same angle.
    /// </summary>
    void RotateBuilding(int index, float buildAngle)
    {
        if (buildings[index] != null)
        {
            Vector3 realRotatePos = Calculation.Rotation2D(startPoint, buildAngle);
            buildings[index].localPosition = realRotatePos;
            buildings[index].localEulerAngles = new Vector3(0, 0, buildAngle);
        }
    }

    /// <summary>
    /// Adds a delta to scrollAngle. The planet turns by its negative and the background by 0.2 of
    /// that.
    /// </summary>
    public void RotatePlanetAndUpdateAngle(float angleDelta)
    {
        scrollAngle += angleDelta;
        planet.localEulerAngles = zVector * -scrollAngle;
        backgroundBuilding.localEulerAngles = zVector * -scrollAngle * backgroundDelay;
        UpdateBuilding(scrollAngle);
    }

    void RotatePlanet(float angle)
    {
        planet.localEulerAngles = zVector * -angle;
        backgroundBuilding.localEulerAngles = zVector * -angle * backgroundDelay;
        UpdateBuilding(angle);
    }

    /// <summary>
    /// Wraps a slot index into maxLowerBound..maxUpperBound. With 5 slots, 3 becomes -2 and -3
    /// becomes 2; the C# remainder keeps the sign, so both corrections are needed.
    /// </summary>
    int IndexTransform(int index)
    {
        index %= planetBuildingSpace;
        if (index > maxUpperBound)
        {
            index -= planetBuildingSpace;
        }
        else if (index < maxLowerBound)
        {
            index += planetBuildingSpace;
        }
        return index;
    }

    /// <summary>
    /// Rotates by a relative angle. Values above 180 are taken the negative way round, so 270
    /// becomes -90.
    /// </summary>
    public void RotateToWorldAngle(float target, CalviNor.MethodVoid callback = null)
    {
        if (target > 180)
        {
            target -= 360;
        }

        rotateThread = ExecuteRotateToWorldAngle(target, callback);
        StartCoroutine(rotateThread);
    }

    IEnumerator rotateThread;
    bool isRotating;
    int cacheBuilding;
    float cacheTarget;

    IEnumerator ExecuteRotateToWorldAngle(float target, CalviNor.MethodVoid callback)
    {
        // Takes two steps per 35° slot crossed, rounded up and capped at 30. For example, a target
        // of 100 gives ceil(2.86) = 3, so 6 steps of 0.04 s.
        int step = Mathf.Min(maxRotateStep, ((int)Mathf.Ceil(Mathf.Abs(target / FixedAngle))) * 2);
        enableDrag = false;
        isRotating = true;
        float startAngle = scrollAngle;
        for (int i = 1; i <= step; ++i)
        {
            yield return new WaitForSeconds(updatePeroid);
            // Each step sets the angle from the start value rather than adding to it, so the curve
            // value at fraction 1 decides where the rotation ends.
            scrollAngle = startAngle + target * animationCurve.Evaluate((float)i / step);
            Debug.Log("RotateToBuilding: " + scrollAngle);
            RotatePlanet(scrollAngle);
        }

        if (callback != null)
        {
            callback();
        }

        enableDrag = true;
        isRotating = false;
        StopCoroutine(rotateThread);
    }

    /// <summary>
    /// Rotates the planet to building id and then unlocks or upgrades it. If a rotation is still
    /// running, it is cut short and its EndRotate runs at once, so that building is not left
    /// unfinished.
    /// </summary>
    public void UpdateBuildingMap(int id, bool isUpgradeEffect = true, int otherId = -1)
    {
        if (id >= buildings.Length)
        {
            return;
        }
        
        if (isRotating)
        {
            StopCoroutine(rotateThread);
            EndRotate(cacheBuilding, cacheTarget, isUpgradeEffect, otherId);
        }

        // The slot count follows the saved available count, so a newly available building gets its
        // slot before its index is looked up.
        if (planetBuildingSpace != planetRequiredBuildingSpace)
        {
            planetBuildingSpace = planetRequiredBuildingSpace;
            GenerateBuildingMap(planetBuildingSpace);
        }
        int direction = indexMap[id];
        // Degrees from the current angle to the building's slot. Example: with 5 slots (ring
        // 175°), cacheFocus 0, scroll 140, and id 4 at slot -2, the result is -70 - 140 = -210.
        // That is more than half the ring, so adding 175 gives -35, one slot back.
        float target = (direction - cacheFocus) * FixedAngle - scrollAngle % totalAngle;
        if (Mathf.Abs(target) > .5f * totalAngle)
        {
            if (target > 0)
            {
                target -= totalAngle;
            }
            else
            {
                target += totalAngle;
            }
        }

        // The absolute angle the rotation ends on. EndRotate places a newly unlocked building
        // there.
        cacheTarget = scrollAngle + target;
        rotateThread = RotateToBuilding(target, id, isUpgradeEffect, otherId);
        StartCoroutine(rotateThread);
        cacheBuilding = id;
    }

    IEnumerator RotateToBuilding(float target, int id, bool isUpgradeEffect, int otherId)
    {
        int step = Mathf.Min(maxRotateStep, ((int)Mathf.Ceil(Mathf.Abs(target / FixedAngle))) * 2);
        enableDrag = false;
        isRotating = true;
        float startAngle = scrollAngle;
        for (int i = 1; i <= step; ++i)
        {
            yield return new WaitForSeconds(updatePeroid);
            scrollAngle = startAngle + target * animationCurve.Evaluate((float)i / step);
            Debug.Log("RotateToBuilding: " + scrollAngle);
            RotatePlanet(scrollAngle);
        }

        EndRotate(id, cacheTarget, isUpgradeEffect, otherId);
        enableDrag = true;
        isRotating = false;        
        StopCoroutine(rotateThread);
    }

    /// <summary>
    /// Finishes a rotation. The base building (id 0) only gets the upgrade effect. A locked
    /// building is loaded, shown at the angle, plays start, gets its people and the unlock effect,
    /// and becomes unlocked. An unlocked building gets more people when its investment amount is
    /// listed in GameSetting.AddPeopleRequirement, plus the upgrade effect if requested.
    /// </summary>
    void EndRotate(int id, float angle, bool isUpgradeEffect, int otherId)
    {
        if (id == 0)
        {
            if (isUpgradeEffect)
            {
                PlayUpgradeEffect(id, ConvertToRealWorldAngle(angle));
            }
        }
        else if (!buildingFlag[id])
        {
            SetBuilding(id);
            activeBuildings.Add(id);
            RotateBuilding(id, angle);
            animators[id].state.SetAnimation(0, AnimationState.start.ToString(), false);
            SpineAnimationController.Instance.AddPeople(id, angle, false);
            buildingFlag[id] = true;

            cacheBuilding = -1;
            PlayUnlockEffect(id, ConvertToRealWorldAngle(angle));
        }
        else
        {
            if (GameSetting.AddPeopleRequirement.Contains(GameSave.GetInvestmentAmountByKey(id)))
            {
                SpineAnimationController.Instance.AddPeople(id, angle, false);
            }
            if (isUpgradeEffect)
            {
                PlayUpgradeEffect(id, ConvertToRealWorldAngle(angle));
            }
        }
    }

    /// <summary>
    /// The C# remainder keeps the sign: 400 gives 40 and -400 gives -40.
    /// </summary>
    float ConvertToRealWorldAngle(float angle)
    {
        return angle % 360;
    }

    public void SetSticker(Sprite style)
    {
        sticker.sprite = style;
    }

    /// <summary>
    /// Replaces the base building with the prefab for level i (levels 0 to 4 load Tier_0_1 to
    /// Tier_0_5), keeping its position and rotation and playing upgrade. It needs buildings[0]
    /// loaded; id 0 is always flagged unlocked, so Init creates it.
    /// </summary>
    public void UpgradeBaseBuilding(int i)
    {
        if (i < 0 || i > 4)
        {
            return;
        }
        if (GameSave.BaseBuildingLevel != i)
        {
            GameSave.BaseBuildingLevel = i;
            Vector3 position = buildings[0].localPosition;
            Vector3 angle = buildings[0].localEulerAngles;
            Destroy(buildings[0].gameObject);
            GameObject baseBuilding = LoadBaseBuilding(i + 1);
            buildings[0] = baseBuilding.transform;
            currentBaseBuilding = buildings[0].GetComponentInChildren<BaseBuilding>();
            buildings[0].gameObject.SetActive(true);
            animators[0] = buildings[0].GetComponentInChildren<SkeletonAnimation>();
            buildings[0].localPosition = position;
            buildings[0].localEulerAngles = angle;
            animators[0].state.SetAnimation(0, AnimationState.upgrade.ToString(), false);
        }
    }

    float shakeDuration = 0.2f;
    float updatePeroid = 0.04f;
    bool isShaking;

    /// <summary>
    /// If a shake is already running, it is cut off and the scales are set to the curves' values at
    /// 0.5 before the new shake starts.
    /// </summary>
    public void ShakePlanet()
    {
        if (isShaking)
        {
            StopCoroutine(shakingThread);
            StopShake();
        }

        isShaking = true;
        shakingThread = Shaking();
        StartCoroutine(shakingThread);

        SpineAnimationController.Instance.ShakePeople();
    }

    public IEnumerator shakingThread;

    /// <summary>
    /// Over shakeDuration, in updatePeroid frames, count rises from 1/frameNo up to 1. The planet
    /// body and followers take a uniform scale from shakeCurve. Each visible active building
    /// divides its stored x scale and multiplies its y scale by buildingShakeCurve, so it squashes
    /// and stretches from its original size.
    /// </summary>
    IEnumerator Shaking()
    {
        int frameNo = Mathf.CeilToInt(shakeDuration / updatePeroid);
        float increase = 1f / frameNo;
        float count = 0;
        for (int i = 1; i <= frameNo; ++i)
        {
            yield return new WaitForSeconds(updatePeroid);
            count += increase;
            Vector3 updateScale = Vector3.one * shakeCurve.Evaluate(count);

            planetBody.localScale = updateScale;
            if (shakingFollowers != null)
            {
                for (int t = 0; t < shakingFollowers.Count; t++)
                {
                    shakingFollowers[t].localScale = updateScale;
                }
            }
            
            float change = buildingShakeCurve.Evaluate(count);
            for (int y = 0; y < activeBuildings.Count; y++)
            {
                int index = activeBuildings[y];
                if (buildings[index].gameObject.activeSelf)
                {
                    buildings[index].localScale = new Vector3(buildingScales[index].x / change,
                    buildingScales[index].y * change);
                }
            }
        }

        isShaking = false;
        StopCoroutine(shakingThread);
    }

    void StopShake()
    {
        Vector3 updateScale = Vector3.one * shakeCurve.Evaluate(0.5f);
        planetBody.localScale = updateScale;
        if (shakingFollowers != null)
        {
            for (int t = 0; t < shakingFollowers.Count; t++)
            {
                shakingFollowers[t].localScale = updateScale;
            }
        }
        float change = buildingShakeCurve.Evaluate(0.5f);
        for (int y = 0; y < activeBuildings.Count; y++)
        {
            int index = activeBuildings[y];
            if (buildings[index].gameObject.activeSelf)
            {
                buildings[index].localScale = new Vector3(buildingScales[index].x / change,
                buildingScales[index].y * change);
            }
        }
    }

    /// <summary>
    /// Shows or hides a building, loading it on first use. The base prefab index is the saved level
    /// plus one, clamped to 1..5. The animator and original scale of the loaded instance are cached
    /// for animation and shaking. A new instance is deactivated only when isShow is false.
    /// </summary>
    void SetBuilding(int key, bool isShow = true)
    {
        if (buildings[key] != null)
        {
            buildings[key].gameObject.SetActive(isShow);
        }
        else
        {
            if (key == 0)
            {
                int index = Mathf.Max(1, Mathf.Min(GameSave.BaseBuildingLevel + 1, 5));
                buildings[key] = LoadBaseBuilding(index).transform;
                BaseBuilding baseBuilding = buildings[key].GetComponentInChildren<BaseBuilding>();
                if (GameSave.BaseBuildingLevel > 0 && baseBuilding != null)
                {
                    currentBaseBuilding = baseBuilding;
                }
            }
            else
            {
                buildings[key] = LoadBuilding(key).transform;
            }
            animators[key] = buildings[key].GetComponent<SkeletonAnimation>();
            if (animators[key] == null)
            {
                Debug.Log("---->>>Cannot Found Animator: " + key);
            }
            buildingScales[key] = buildings[key].localScale;

            if (!isShow)
            {
                buildings[key].gameObject.SetActive(isShow);
            }
        }
    }

    /// <summary>
    /// Creates, hidden, every unlocked building not yet loaded, so later shows and rotations find
    /// it.
    /// </summary>
    void PreloadPurchasedBuilding()
    {
        for (int i = 0; i < buildings.Length; ++i)
        {
            if (buildingFlag[i] && buildings[i] == null)
            {
                SetBuilding(i, false);
            }
        }
    }

    void HideBuilding(int key)
    {
        if (buildings[key] != null)
        {
            buildings[key].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Loads the Resources prefab named Buildings/Tier_ followed by the id, and parents the copy to
    /// buildingGroup.
    /// </summary>
    GameObject LoadBuilding(int i)
    {
        GameObject building = Instantiate(Resources.Load(buildingFileKey + i)) as GameObject;
        building.transform.SetParent(buildingGroup);
        return building;
    }

    GameObject LoadBaseBuilding(int i)
    {
        GameObject building = Instantiate(Resources.Load(baseBuildingFileKey + i)) as GameObject;
        building.transform.SetParent(buildingGroup);
        return building;
    }

    /// <summary>
    /// Rotates back to the base building without an upgrade effect.
    /// </summary>
    public void SetBackToBaseBuilding()
    {
        UpdateBuildingMap(0, false);
    }

    public void OpenMainBuilding()
    {
        animators[0].state.SetAnimation(0, AnimationState.start.ToString(), false);
    }

    /// <summary>
    /// The names are passed to Spine through ToString, so each one must match an animation name in
    /// the skeleton.
    /// </summary>
    enum AnimationState
    {
        idle,
        spawn,
        start,
        upgrade,
        idle_hasVideo,
        blackout
    }
}
