using UnityEngine;
using UnityEngine.SceneManagement;

public class InitUI : MonoBehaviour {
    // Attributes
    [Header("Attributes")]
    public float fadeSpeed;
    [Header("References")]
    public Fade mainFade;

    // private
    GameManager gameManager;

    // Use this for initialization
    void Start() {
        // LightColorUI steps its colours per frame, so this cap also sets its speed.
        Application.targetFrameRate = 60;

        // Get the game manager
        gameManager = GameManager.Instance;

        // Set the intial animation
        mainFade.SetFadeIn();
    }

    // Set right-hand
    public void SetRight() {
        gameManager.RightHanded = true;
        mainFade.gameObject.SetActive(true);
        mainFade.SetFadeOut();

        // The scene loads after 1 / fadeSpeed seconds; for example, fadeSpeed 2 gives a 0.5 s
        // delay.
        Invoke("ChangeLevel", 1 / mainFade.fadeSpeed);
    }

    // Set left-hand
    public void SetLeft() {
        gameManager.RightHanded = false;
        mainFade.gameObject.SetActive(true);
        mainFade.SetFadeOut();

        Invoke("ChangeLevel", 1 / mainFade.fadeSpeed);
    }

    // Change level
    void ChangeLevel() {
        SceneManager.LoadScene("menu");
    }
} // end of class
