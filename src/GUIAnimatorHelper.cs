/*
 * Unity component with an inspector includeChild flag; its OnEnable and Play bodies are empty.
 */
using UnityEngine;

public class GUIAnimatorHelper : MonoBehaviour
{
    [SerializeField]
    protected bool includeChild = false;

    void OnEnable()
	{
    }

	public void Play(params GUIAnim[] gaui)
	{
    }
}
