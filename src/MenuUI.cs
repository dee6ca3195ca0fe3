using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuUI : MonoBehaviour {
    // References
    [Header("Attributes")]
    public MenuState state;
    [Header("References")]
    public GameObject mainUI;
    public GameObject selectUI;
    [Header("Times References")]
    public Text[] timeLabels;
    public SelectLevelUI levelsUI;
    [Header("Fades References")]
    public Fade mainFade;
    [Header("External References")]
    public AudioMixer mixer;
    public AudioMixerSnapshot[] snapshots;
    public float[] mainWeights;

    // private
    GameManager gameManager;

    // Use this for initialization
    void Start() {
        // Init State
        state = MenuState.MAIN;

        // Get the game manager
        gameManager = GameManager.Instance;

        // Update Time in the UI
        for (int i = 0; i < timeLabels.Length; i++) {
            // Labels must follow Difficulty order, with at most three of them. A stored 0 shows as
            // 00:00:00.
            timeLabels[i].text = "Best: " + gameManager.FormatTime(gameManager.GetTime((Difficulty)i), true, 2);
        }

        // Set the fade in effect
        mainFade.gameObject.SetActive(true);
        mainFade.SetFadeIn();

        // Set the main music
        mixer.TransitionToSnapshots(snapshots, mainWeights, 1.0f);
    }

    void Update() {
        // Check if the player pressed the return button in the main state and quit
        switch (state) {
            // Main Logic
            case MenuState.MAIN:
                // Escape is also the Android back button. Quitting is only reachable from the main
                // panel.
                if (Input.GetKeyDown(KeyCode.Escape)) SetQuit();
                break;

                // Select Logic
            case MenuState.SELECT:
                break;
        }
    }

    // Public methods
    // Set main state UI
    public void SetMain() {
        state = MenuState.MAIN;
        // Swiping only works while the select panel is shown.
        levelsUI.enabled = false;
        selectUI.GetComponent<AnimationUI>().PlayReverse();
        // The delay is 1 / duration of the select panel's animation, so a duration of 0.5 gives 2
        // s before the main panel returns.
        Invoke("OpenMain", 1.0f / selectUI.GetComponent<AnimationUI>().duration);
    }
    void OpenMain() {
        mainUI.GetComponent<AnimationUI>().PlayReverse();
    }

    // Set select UI
    public void SetSelect() {
        state = MenuState.SELECT;
        levelsUI.enabled = true;
        mainUI.GetComponent<AnimationUI>().Play();
        Invoke("OpenSelect", 1.0f / mainUI.GetComponent<AnimationUI>().duration);
    }
    void OpenSelect() {
        selectUI.GetComponent<AnimationUI>().Play();
    }

    // Set level UI
    public void SetLevel(int difficulty) {
        // Set the difficulty in the Game Manager
        gameManager.gameDifficulty = difficulty;

        // Set the fade out effect
        mainFade.gameObject.SetActive(true);
        // The scene loads after 1 / fadeSpeed seconds.
        mainFade.SetFadeOut();

        // Change the level
        Invoke("ChangeLevel", 1 / mainFade.fadeSpeed);
    }
    void ChangeLevel() {
        SceneManager.LoadScene("gameplay");
    }

    // Close the game
    public void SetQuit() {
        // Set the fade out effect
        mainFade.gameObject.SetActive(true);
        mainFade.SetFadeOut();

        // Close the game
        mainFade.SetEndAction(2);
    }
} // end of class
