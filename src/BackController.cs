/*
 * Keeps a stack of back-button handlers keyed by a rising counter and runs the newest one when
 * Escape is pressed. Callbacks registered through Add remove themselves after running, whether
 * Escape or the caller invokes the returned delegate. Those from AddWithHash stay until Remove is
 * called with their number. With no handlers, Escape closes an open menu or asks to quit, and
 * during a tutorial it does nothing. The static methods go through the instance set in Awake, so
 * that Awake must have run first.
 */
using CalviNor;
using DalriTra;
using System.Collections.Generic;
using UnityEngine;

public class BackController : MonoBehaviour {
    private static BackController instance;

    private int countNumber;
    private Dictionary<int, MethodVoid> functionHash = new Dictionary<int, MethodVoid>();
    private List<int> hashList = new List<int>();
    private PopupParams confirmExitPopupParam;

    private void Awake() {
        instance = this;
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // While a permission check is in progress, Escape is ignored entirely.
            if (AndroidPermissionsGetter.isCheckingPermission) {
                return;
            }

            // Execute callback functions, if none, use native back button or pop ups
            if (hashList.Count > 0 && !GameSave.IsTutorial) {
                Pop();
            } else if (!GameSave.IsTutorial && !GameSave.IsResetGame) {
                if (MenuController.Instance.CurrentMenu != MenuContent.Hiden) {
                    MenuController.Instance.HideMenu();
                } else {
                    // The quit popup's parameters are built once and reused on later presses.
                    if (confirmExitPopupParam == null) {
                        confirmExitPopupParam = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.ConfirmPopup));
                        confirmExitPopupParam.title = "txt_quit_game";
                        confirmExitPopupParam.description = "txt_quit_game_content";
                        confirmExitPopupParam.simpleConfirmAction = () => {
                            MusicPlayerNew.Instance.stopAudio();
                            Application.Quit();
                        };
                    }

                    PopupManager.Instance.showPopup(confirmExitPopupParam);
                }
            }
        }
    }

    private void Pop() {
        // Pop only runs the newest entry and does not remove it, so a handler that does not remove
        // itself runs again on the next press.
        int currentHashNumber = hashList[hashList.Count - 1];
        try {
            functionHash[currentHashNumber]();
        } catch (System.Exception) {
            Debug.Log("Problem in execution of function");
        }
    }

    public void RemoveCallback(int hashNumber) {
        if (hashList.Contains(hashNumber)) {
            Debug.Log("Remove: " + hashNumber);
            hashList.Remove(hashNumber);
            functionHash.Remove(hashNumber);
        }
    }

    private MethodVoid AddCallback(MethodVoid function) {
        int hashNumber = GenerateHashNumber();

        Debug.Log("Add: " + hashNumber);
        hashList.Add(hashNumber);

        // The wrapper captures hashNumber, so invoking it from anywhere removes exactly its own
        // entry.
        MethodVoid functionToReturn = () => {
            function();
            RemoveCallback(hashNumber);
        };
        functionHash.Add(hashNumber, functionToReturn);
        return functionToReturn;
    }

    private int AddCallbackWithHash(MethodVoid function) {
        int hashNumber = GenerateHashNumber();

        Debug.Log("Add: " + hashNumber);
        hashList.Add(hashNumber);
        functionHash.Add(hashNumber, function);

        return hashNumber;
    }

    private int GenerateHashNumber() {
        // Numbers start at 0 and only increase, so each registration gets a distinct key.
        return countNumber++;
    }

    public static MethodVoid Add(MethodVoid function) {
        return instance.AddCallback(function);
    }

    public static int AddWithHash(MethodVoid function) {
        return instance.AddCallbackWithHash(function);
    }

    public static void Remove(int hashNumber) {
        instance.RemoveCallback(hashNumber);
    }
}
