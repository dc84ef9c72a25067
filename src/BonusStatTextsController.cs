using UnityEngine;
using UnityEngine.UI;

public class BonusStatTextsController : MonoBehaviour {
    /// <summary>
    /// Parent object of text
    /// </summary>
    public GameObject Parent;

    /// <summary>
    /// BonusTPS text component.
    /// </summary>
    public Text BonusTPS;
    /// <summary>
    /// BonusTotalTaps text component.
    /// </summary>
    public Text BonusTotalTaps;
    /// <summary>
    /// BonusTotalTapsUnit text component.
    /// </summary>
    public Text BonusTotalTapsUnit;

    [SerializeField]
    private Image CoinIcon;

    /// <summary>
    /// Popup Effect which indicate how "TAPS" (+) Supercharge applied.
    /// </summary>
    public GameObject BonusEffect;

    public static BonusStatTextsController Instance;
    public double taps;

    public bool isShowing;

    private void Awake() {
        // Only the first instance to wake becomes the shared one.
        if (Instance == null) {
            Instance = this;
        }
    }

    /// <summary>
    /// Toggles the stat texts.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void ToggleTextComponents(bool show = false) {
        isShowing = show;
        // Showing resets the texts and the tap total. Hiding only deactivates the parent and keeps
        // the values.
        if (show) {
            BonusTPS.text = "0/s";
            BonusTotalTapsUnit.text = string.Empty;
            BonusTotalTaps.text = string.Empty;

            taps = 0;
            CoinIcon.rectTransform.anchoredPosition = Vector2.zero;
        }
        Parent.SetActive(show);
    }
}
