/*
 * Scene singleton that spawns the opening decoration as a child at local origin with identity
 * rotation and unit scale, plays its dissolve, and can hide its own object.
 */
using UnityEngine;

public class ResetGameContentController : MonoBehaviour
{
    public static ResetGameContentController Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowOpenDeco()
    {
        // Each call creates a new decoration; nothing here removes earlier ones.
        GameObject openDeco = Instantiate(Resources.Load<GameObject>("Prefab/ResetGame/Opendeco"));
        Transform openDecoTran = openDeco.transform;
        openDecoTran.SetParent(transform);
        openDecoTran.localPosition = Vector3.zero;
        openDecoTran.localScale = Vector3.one;
        openDecoTran.localEulerAngles = Vector3.zero;
        openDeco.GetComponent<SpriteDissolve>().Play();
    }

    public void HideAll()
    {
        gameObject.SetActive(false);
    }
}
