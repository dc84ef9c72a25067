/*
 * Runs one UnityEvent from a list set in the inspector, chosen by index. An index past the end of
 * the array, or a null entry, does nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimationCallback : MonoBehaviour {

    [SerializeField]
    protected UnityEvent[] Callbacks;

    public void Execute()
    {
        ExecuteCallback(0);
    }

    public void ExecuteCallback(int index)
    {
        if( Callbacks.Length > index && Callbacks[index] != null)
        {
            Callbacks[index].Invoke();
        }
    }
}
