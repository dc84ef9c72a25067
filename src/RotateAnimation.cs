/*
 * Spins a RectTransform around z in loops lasting `duration` seconds. It steps every 0.04 s, and
 * speedCurve shapes the angle. The coroutine is kept in `thread`: Play refuses to start it twice,
 * and Stop, also called on disable, halts it.
 */
using UnityEngine;
using System.Collections;

public class RotateAnimation : MonoBehaviour {
    [SerializeField]
    private float duration = 1.0f;
    [SerializeField]
    private AnimationCurve speedCurve;
    private float updatePeroid = 0.04f;
    private Vector3 VectorZ = new Vector3(0, 0, 1);
    [SerializeField]
    private bool isPlayWhenEnable;
    [SerializeField]
    private RectTransform ui;
    private bool isPlaying;

    private IEnumerator thread;

    void OnEnable() {
        if (isPlayWhenEnable) {
            Play();
        }
    }

    void OnDisable() {
        Stop();
    }

    public void Play() {
        if (isPlaying || duration <= 0) { return; }
        isPlaying = true;
        // For example, a duration of 1.0 divided by the 0.04 s period gives 25 steps per turn.
        int step = (int)(duration / updatePeroid);
        thread = Rotate(step);
        StartCoroutine(thread);
    }

    public void Stop() {
        if (isPlaying) {
            StopCoroutine(thread);
            isPlaying = false;
        }
    }

    private IEnumerator Rotate(int step) {
        int count = 0;
        float progress = 0;
        while (true) {
            yield return new WaitForSeconds(updatePeroid);
            count++;
            // Progress runs from 0 up to (step-1)/step. At count 25 with 25 steps it wraps back to
            // 0, so each turn restarts at the start of the curve.
            progress = (float)(count % step) / step;
            // The curve output is multiplied by 360 to give degrees, so a curve rising from 0 to 1
            // makes one full turn per loop.
            ui.localEulerAngles = VectorZ * speedCurve.Evaluate(progress) * 360;
        }
    }
}
