/*
 * Runs a selfie frame sequence. PopFrame hides the main UI, shows the frame with the planet name
 * and plays a dissolve whose end runs the caller's callback. TakeScreenShotEffect plays a flash
 * that swaps its color and plays again when it finishes, and it shows a loading indicator.
 * HideFrame hides the loader and plays the frame dissolve with swapped color. When that dissolve
 * ends, it restores the main UI, unloads unused assets and destroys this object.
 */
using UnityEngine;
using CalviNor;
using UnityEngine.UI;

public class ShareSelfieController : MonoBehaviour {
    
    [SerializeField]
    GameObject frameObject;
    [SerializeField]
    ImageDissolve flashScreen;
    [SerializeField]
    Text nameTextfield;
    [SerializeField]
    ImageDissolve frameDissolve;
    [SerializeField]
    GameObject loadingObject;
    public void PopFrame(MethodVoid callback) {
        GameStartController.Instance.HideMainUI();
        frameObject.SetActive(true);
        nameTextfield.text = GameSave.PlanetName;
        frameDissolve.callback = callback;
        frameDissolve.Play();
    }


    public void TakeScreenShotEffect() {
        // The first flash ends by swapping the color and replaying the flash.
        flashScreen.callback = () => {
            flashScreen.SwapColor();
            flashScreen.Play();
        };
        flashScreen.Play();
        loadingObject.SetActive(true);
    }

    public void HideFrame() {
        loadingObject.SetActive(false);
        frameDissolve.SwapColor();
        frameDissolve.callback = () => {
            GameStartController.Instance.ShowMainUI();
            Resources.UnloadUnusedAssets();
            // Destroying this object makes ShareSelfieContainer.Controller build a new instance on
            // its next read.
            Destroy(this.gameObject);
        };
        frameDissolve.Play();
    }
}
