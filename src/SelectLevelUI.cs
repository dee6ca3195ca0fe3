/*
 * Slides a level carousel between preset local positions in response to horizontal swipes or arrow
 * keys. Each move shifts the index, restarts the easing timer and plays a sound, then locks input
 * for half a second and the buttons for a full second through delayed calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelUI : MonoBehaviour {
    [Header("Attributes")]
    public AnimationCurve curve;
    public float duration;
    public float sensitivity;
    public Vector3[] positions;
    [Header("References")]
    public AudioSource canvasSource;
    public Button[] buttons;

    // Private
    int index;
    float timer;
    bool canMove;

    // Use this for initialization
    void Start() {
        // Init variables
        index = 2;

        // Set UI to initial position
        canMove = true;
        // Starts at slot 2, so positions needs at least three entries.
        transform.localPosition = positions[index];
    }

    // Update is called once per frame
    void Update() {
        timer += Time.deltaTime;

        // Lerps from the current position each frame, so the curve value acts as a per-frame
        // fraction rather than overall progress; a value of 1 snaps onto the target.
        transform.localPosition = Vector3.Lerp(transform.localPosition, positions[index], curve.Evaluate(timer / duration));

        if (canMove) {
            for (int i = 0; i < Input.touches.Length; i++) {
                // A leftward swipe beyond sensitivity calls SetNext, which lowers the index; a
                // rightward one raises it through SetPrev.
                if (Input.touches[i].deltaPosition.x < -sensitivity) {
                    SetNext();

                    for (int j = 0; j < buttons.Length; j++) {
                        buttons[j].interactable = false;
                    }

                    canMove = false;
                    // The lock is applied even when the index was already at an end and did not
                    // move.
                    Invoke("CanMove", 0.5f);
                    Invoke("EnableButtons", 1.0f);
                } else if (Input.touches[i].deltaPosition.x > sensitivity) {
                    SetPrev();

                    for (int j = 0; j < buttons.Length; j++) {
                        buttons[j].interactable = false;
                    }

                    canMove = false;
                    Invoke("CanMove", 0.5f);
                    Invoke("EnableButtons", 1.0f);
                }
            }

            // Rechecked so that a swipe handled this frame also blocks the arrow keys.
            if (canMove) {
                if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                    SetNext();

                    for (int j = 0; j < buttons.Length; j++) {
                        buttons[j].interactable = false;
                    }

                    canMove = false;
                    Invoke("CanMove", 0.5f);
                    Invoke("EnableButtons", 1.0f);
                } else if (Input.GetKeyDown(KeyCode.RightArrow)) {
                    SetPrev();

                    for (int j = 0; j < buttons.Length; j++) {
                        buttons[j].interactable = false;
                    }

                    canMove = false;
                    Invoke("CanMove", 0.5f);
                    Invoke("EnableButtons", 1.0f);
                }
            }
        }
    }

    void CanMove() {
        canMove = true;
    }

    void EnableButtons() {
        for (int j = 0; j < buttons.Length; j++) {
            buttons[j].interactable = true;
        }
    }

    // Public method
    // Select Previous level
    public void SetPrev() {
        // Stops at the last slot without sound or timer reset; SetNext mirrors this at slot 0.
        if (index < positions.Length - 1) {
            index += 1;
            timer = 0;
            canvasSource.Play();
        }
    }
    // Select Next level
    public void SetNext() {
        if (index > 0) {
            index -= 1;
            timer = 0;
            canvasSource.Play();
        }
    }
} // end of class
