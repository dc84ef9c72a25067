/*
 * Sets itself as the static instance on Awake and builds the share-selfie prefab from Resources
 * the first time Controller is read. The new object is parented under this transform with its
 * scale, anchored position and size delta reset. Once the controller's object is destroyed,
 * Unity's null check fails, so the next read creates a fresh one.
 */
using UnityEngine;

public class ShareSelfieContainer : MonoBehaviour {
    public static ShareSelfieContainer Instance;
    void Awake() {
        Instance = this;
    }
    ShareSelfieController controller;
    public ShareSelfieController Controller {
        get {
            if (controller == null) {
                GameObject obj = Instantiate(Resources.Load("Prefab/ShareSelfie"), Vector3.zero, Quaternion.identity) as GameObject;
                controller = obj.GetComponent<ShareSelfieController>();
                var rt = obj.GetComponent<RectTransform>();
                // SetParent keeps the world transform here, which is why scale, position and size
                // are reset right after.
                rt.SetParent(this.transform);
                rt.localScale = Vector3.one;
                rt.anchoredPosition3D = Vector3.zero;
                rt.sizeDelta = new Vector2(0, 0);
            }
            return controller;
        }
    }
}
