using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the Image of its object, a full-screen overlay, by its alpha at fadeSpeed a second. A fade
/// in clears the screen and then switches the object off; a fade out covers it and stays.
/// </summary>
public class Fade : MonoBehaviour {
    [Header("Attributes")]
    public float fadeSpeed;

    // private
    float target;
    bool working;
    int endAction;

    // Update is called once per frame
    void Update() {
        if (working) {
            Image image = GetComponent<Image>();
            Color color = image.color;
            color.a = Mathf.MoveTowards(color.a, target, fadeSpeed * Time.deltaTime);
            image.color = color;

            // Check for end
            if (color.a == target) {
                working = false;
                // 2 closes the game once the screen is covered
                if (endAction == 2) Application.Quit();
                if (target == 0) gameObject.SetActive(false);
            }
        }
    }

    // Public methods
    // From covered to clear
    public void SetFadeIn() {
        SetFade(1, 0);
    }

    // From clear to covered
    public void SetFadeOut() {
        SetFade(0, 1);
    }

    // What happens when the running fade ends
    public void SetEndAction(int action) {
        endAction = action;
    }

    void SetFade(float from, float to) {
        Image image = GetComponent<Image>();
        Color color = image.color;
        color.a = from;
        image.color = color;
        target = to;
        working = true;
        endAction = 0;
    }
} // end of class
