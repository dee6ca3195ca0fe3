using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Splash sequence: wait 1 s, fade the logo and the global listener volume in, hold 2 s, fade both
/// out, then load "init".
/// </summary>
public class LogoUI : MonoBehaviour {
    // attributes
    [Header("Attributes")]
    public LogoState state;
    public float fadeSpeed;
    [Header("References")]
    public Image image;

    // Private
    float counter;
    Color imageColor;
    bool canWork;

    // Use this for initialization
    void Start() {
        // Set the framerate
        Application.targetFrameRate = 60;

        // Set the init state
        state = LogoState.FADEIN;
        canWork = false;
        // Alpha starts at 0 so the logo stays hidden during the delay.
        imageColor = image.color;
        imageColor.a = 0;
        image.color = imageColor;

        // Entering delay
        Invoke("EnableLogo", 1.0f);
    }

    // Enable execution
    void EnableLogo() {
        canWork = true;
    }

    // Update is called once per frame
    void Update() {
        if (canWork) {
            // Refactor the image's color
            imageColor = image.color;

            // Switch between the states to create a logic order for the logo
            switch (state) {
                // Each fade takes about 1 / fadeSpeed seconds; fadeSpeed 0.5 gives 2 s each way.
                case LogoState.FADEIN:
                    // Add volume to the game
                    if (AudioListener.volume < 1.0f) AudioListener.volume += fadeSpeed * Time.deltaTime;
                    else AudioListener.volume = 1.0f;

                    // Increment the alpha by the specified fade speed and the delta time 
                    imageColor.a += fadeSpeed * Time.deltaTime;

                    // If the player can see the logo, let him see the logo wait
                    if (imageColor.a >= 1.0f) {
                        imageColor.a = 1.0f;
                        state = LogoState.IN;
                    }
                    break;

                case LogoState.IN:
                    // Wait 2 seconds so the player can see the logo
                    counter += Time.deltaTime;
                    // counter is never reset, so the hold happens once per scene load.
                    if (counter >= 2.0f) state = LogoState.FADEOUT;
                    break;

                case LogoState.FADEOUT:
                    // Refactor the game's volume
                    if (AudioListener.volume > 0.0f) AudioListener.volume -= fadeSpeed * Time.deltaTime;
                    else AudioListener.volume = 0.0f;

                    // Decrement the alpha by the specified fade speed and the delta time 
                    imageColor.a -= fadeSpeed * Time.deltaTime;

                    // When the player cant see the logo change the scene to the init one
                    if (imageColor.a <= 0.0f) {
                        imageColor.a = 0.0f;
                        // AudioListener.volume is global, so the volume reached here carries into
                        // the next scene.
                        SceneManager.LoadScene("init");
                    }
                    break;
            }

            // Apply the alpha changes to the image
            image.color = imageColor;
        }
    }

    public enum LogoState {
        FADEIN,
        IN,
        FADEOUT
    }
} // end of class
