using UnityEngine;
using UnityEngine.UI;

public class GameplayUI : MonoBehaviour {
    // References
    [Header("References")]
    public GameObject startUI;
    public GameObject gameplayUI, pauseUI;
    public GameObject endUI, winUI;
    [Header("Animation References")]
    public AnimationUI bonusUI;
    [Header("Helpers References")]
    public Transform rightTrans;
    public Transform leftTrans;
    [Header("Fades References")]
    public Fade mainFade;
    public Fade bonusFade;
    public Fade dieFade, winFade;

    // private
    GameManager gameManager;

    // Use this for initialization
    void Start() {
        // Get the Game Manager
        gameManager = GameManager.Instance;

        // For left-handed players, the two helper anchors are mirrored on x. This runs once per
        // scene load, against the positions set in the scene.
        if (!gameManager.RightHanded) {
            rightTrans.localPosition = new Vector3(-rightTrans.localPosition.x, rightTrans.localPosition.y, rightTrans.localPosition.z);
            leftTrans.localPosition = new Vector3(-leftTrans.localPosition.x, leftTrans.localPosition.y, leftTrans.localPosition.z);
        }
    }

    // Sets the state in the start state
    public void SetStart() {
        mainFade.SetFadeIn();
    }

    // Set the state in the gameplay state
    public void SetGameplay() {
        // Needs a child named "PauseButton" under gameplayUI. It is re-enabled here and disabled
        // in SetPause, so pause cannot be pressed again while paused.
        gameplayUI.transform.FindChild("PauseButton").GetComponent<Button>().interactable = true;
        startUI.GetComponent<AnimationUI>().Play();
    }

    // Set the state in the pause mode
    public void SetPause() {
        gameplayUI.transform.FindChild("PauseButton").GetComponent<Button>().interactable = false;
        pauseUI.GetComponent<AnimationUI>().Play();
    }

    // Set the state in the end state
    public void SetEnd() {
        // The gameplay panel slides out while the end panel slides in.
        gameplayUI.GetComponent<AnimationUI>().PlayReverse();
        endUI.GetComponent<AnimationUI>().Play();
        // The fade object is activated first because an inactive object's scripts do not update.
        dieFade.gameObject.SetActive(true);
        dieFade.SetFadeOut();
    }

    // Set the state in the win state
    public void SetWin(string time) {
        gameplayUI.GetComponent<AnimationUI>().PlayReverse();
        winUI.GetComponent<AnimationUI>().Play();
        // Needs a child named "TimeLabel" under winUI. The time arrives already formatted.
        winUI.transform.FindChild("TimeLabel").GetComponent<Text>().text = "Your time: " + time;
        winFade.gameObject.SetActive(true);
        winFade.SetFadeOut();
    }

    // Set the state in the bonus state
    public void SetBonus() {
        bonusUI.Play();
        bonusFade.gameObject.SetActive(true);
        bonusFade.SetFadeOut();
    }
    // Disable the bonusUI
    public void DisableBonus() {
        bonusUI.PlayReverse();
        bonusFade.SetFadeIn();
    }
} // end of class
