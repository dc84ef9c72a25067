/*
 * Jitters an object's position for a short time after it is enabled. A coroutine disables the
 * component after duration seconds, and OnDisable snaps the object back to the position captured
 * in Awake.
 */
using UnityEngine;
using System.Collections;

public class ObjectShakingEffect : MonoBehaviour {
    public float intensity = 0.01f;
    public float duration = 0.1f;

    Transform _transform;
    Vector3 _originPosition;

    void Awake() {
        _transform = transform;
        _originPosition = _transform.position;
    }

    void Update() {
        Shake();  
    }

    void OnEnable() {

        StartCoroutine(TurnOffCounter());

    }

    void OnDisable() {
        _transform.position = _originPosition;
    }

    void Shake() {
        // Offsets add to the current position, so the object drifts frame by frame. With intensity
        // 0.01 each step moves up to ±0.1 on x and y.
        _transform.position = new Vector3(_transform.position.x + Random.Range(-10.0f * intensity, 10.0f * intensity), _transform.position.y + Random.Range(-10.0f * intensity, 10.0f * intensity), _transform.position.z); 
    }
    
    IEnumerator TurnOffCounter() {

        yield return new WaitForSeconds(duration);
        enabled = false;
    }
}
