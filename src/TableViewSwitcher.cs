/*
 * Tab switcher that puts every toggle in this object's ToggleGroup and shows only the view whose
 * index matches the toggle that changed.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ToggleGroup))]
public class TableViewSwitcher : MonoBehaviour
{
    [SerializeField]
    private Toggle[] toggles;
    [SerializeField]
    private GameObject[] upgradeViews;

    private int currentView = -1;

    void Start()
    {
        ToggleGroup group = GetComponent<ToggleGroup>();
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].group = group;
            // The loop index is copied so each listener keeps its own tab index.
            int index = i;
            toggles[i].onValueChanged.AddListener((bool isActive) => 
                {
                    // isActive is ignored, so this also runs when a toggle turns off; SwitchView
                    // returns early when asked for the current view.
                    SwitchView(index);
                }
            );
        }
        // Opens on view 0 without changing the toggles' isOn state.
        SwitchView(0);
    }

    public void SwitchView(int i)
    {
        // currentView starts at -1, so the first call always applies.
        if (currentView == i)
            return;
        currentView = i;

        for (int j = 0; j < upgradeViews.Length; j++)
        {
            upgradeViews[j].SetActive(j == i);
        }
    }

    public void SwitchViewByButton(int i)
    {
        // Setting isOn goes through the toggle's value-changed listener, which calls SwitchView.
        toggles[i].isOn = true;
    }
}
