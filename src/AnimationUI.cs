/*
 * Moves a UI element along one local axis by sampling an animation curve over a fixed duration,
 * scaled by a multiplier. Play or PlayReverse arms it, Update advances a timer and writes the
 * position each frame, and when the timer reaches the duration it resets, fires the event, and
 * stops unless looping.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimationUI : MonoBehaviour {
    [Header("Attributes")]
    public AnimationType type;
    public AnimationCurve curve;
    [Range(0.0f, 2.0f)]
    public float duration;
    [Range(0.0f, 5.0f)]
    public float multiplier;

    public bool playOnAwake;
    public bool reverse;
    public bool loop;
    public bool disableOnEnd;

    public UnityEvent unityEvent;

    // private
    float timer;
    /// <summary>
    /// Gates Update; only Play and PlayReverse set it, and the end of a non-looping run clears it.
    /// </summary>
    bool canWork;
    RectTransform trans;

    // Use this for initialization
    void Start() {
        trans = GetComponent<RectTransform>();

        // Check if it's going to play on awake
        if (playOnAwake) Play();
    }

    // Update is called once per frame
    void Update() {
        if (canWork) {
            // Update counter
            timer += Time.deltaTime;

            // Check for animation type
            switch (type) {
                // Horizontal
                case AnimationType.X:
                    // The whole localPosition is replaced, so the other two axes become zero; with
                    // duration 1 and timer 0.25, reverse samples the curve at 0.75.
                    trans.localPosition = Vector3.right * (curve.Evaluate((!reverse ? timer : (duration - timer)) / duration) * multiplier);
                    break;
                // Vertical
                case AnimationType.Y:
                    trans.localPosition = Vector3.up * (curve.Evaluate((!reverse ? timer : (duration - timer)) / duration) * multiplier);
                    break;
                // Height
                case AnimationType.Z:
                    trans.localPosition = Vector3.forward * (curve.Evaluate((!reverse ? timer : (duration - timer)) / duration) * multiplier);
                    break;
            }

            // Check for end
            if (timer >= duration) {
                timer = 0;
                unityEvent.Invoke();
                if (!loop) canWork = false;
                if (disableOnEnd) gameObject.SetActive(false);
            }
        }
    }

    // Public methods
    public void Play() {
        // Timer is left as it is, so calling this mid-run continues rather than restarting.
        canWork = true;
        reverse = false;
    }

    public void PlayReverse() {
        canWork = true;
        reverse = true;
    }

    // Enum
    public enum AnimationType {
        X,
        Y,
        Z
    }
} // end of class
