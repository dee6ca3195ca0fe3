using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cycles the images around a hue loop by raising or lowering one channel at a time between
/// minValue and maxValue.
/// </summary>
public class LightColorUI : MonoBehaviour {
    [Header("Attributes")]
    public Color32 initColor;
    public float speed;
    [Range(0, 255)]
    public float minValue;
    [Range(0, 255)]
    public float maxValue;
    [Header("References")]
    public Image[] images;

    // Private
    int state;
    Color32 finalColor;
    float red, green, blue;

    // Awake is called when the script instance is being loaded.
    void Awake() {
        red = initColor.r;
        green = initColor.g;
        blue = initColor.b;

        finalColor = new Color32((byte)red, (byte)green, (byte)blue, 255);

        // Awake shows initColor as set. Every Update after that shows the channels inverted.
        for (int i = 0; i < images.Length; i++) {
            images[i].color = finalColor;
        }
    }

    // Update is called every frame, if the MonoBehaviour is enabled.
    void Update() {
        // State machine for color change
        switch (state) {
            // There are six states: blue up, red down, green up, blue down, red up, green down,
            // then back to 0.
            case 0:
                // speed is added per frame, not per second: at 60 fps, a speed of 1 moves a
                // channel 60 units a second.
                blue += speed;
                if (blue >= maxValue) {
                    blue = maxValue;
                    state += 1;
                }
                break;

            case 1:
                red -= speed;
                if (red <= minValue) {
                    red = minValue;
                    state += 1;
                }
                break;

            case 2:
                green += speed;
                if (green >= maxValue) {
                    green = maxValue;
                    state += 1;
                }
                break;

            case 3:
                blue -= speed;
                if (blue <= minValue) {
                    blue = minValue;
                    state += 1;
                }
                break;

            case 4:
                red += speed;
                if (red >= maxValue) {
                    red = maxValue;
                    state += 1;
                }
                break;

            case 5:
                green -= speed;
                if (green <= minValue) {
                    green = minValue;
                    state = 0;
                }
                break;
        }

        // Convert the colors chosen into an actual color so unity can understand it
        finalColor = new Color32((byte)(255 -red), (byte) (255-green), (byte)(255-blue), 255);
        
        // Change the color of the image
        for (int i = 0; i < images.Length; i++) {
            // Channels are shown inverted, so a blue of 200 displays as 55. The 0 to 255 ranges
            // keep the byte casts in range.
            images[i].color = finalColor;
        }
    }
} // end of class
