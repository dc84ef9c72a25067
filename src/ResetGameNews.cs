/*
 * Newspaper panel of the reset sequence: shows the planet name, plays the image dissolve with the
 * caller's callback, and exposes its confirm button for the caller to wire.
 */
using UnityEngine;
using UnityEngine.UI;
using CalviNor;

public class ResetGameNews : MonoBehaviour
{
    [SerializeField]
    private ImagesDissolve newspaper;

    [SerializeField]
    private Text planetName;

    [SerializeField]
    private Button comfirmBtn;

    public void SetInformation(MethodVoid callback)
    {
        planetName.text = GameSave.PlanetName;
        // The callback is assigned before Play so it is in place when the dissolve ends.
        newspaper.callback = callback;
        newspaper.Play(0);
        
    }

    public Button ComfirmBtn
    {
        get
        {
            return comfirmBtn;
        }
    }
}
