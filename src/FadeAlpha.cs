/*
 * Loops the alpha of an optional image and text along an animation curve over a fixed duration,
 * leaving their RGB channels unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeAlpha : MonoBehaviour {
    // Attributes
    [Header("Attributes")]
    public AnimationCurve curve;
    public float duration;
    [Header("References")]
    public Image image;
    public Text text;

    // Private
    Color color;
    float timer;

    // Update is called once per frame
    void Update() {
        timer += Time.deltaTime;

        // The frame on which the timer passes the duration only resets it to zero and leaves alpha
        // as it was.
        if (timer <= duration) {
            if (image) {
                color = image.color;
                color.a = curve.Evaluate(timer / duration);
                image.color = color;
            }

            if (text) {
                color = text.color;
                color.a = curve.Evaluate(timer / duration);
                text.color = color;
            }

        } else timer = 0;
    }
} // end of class
