using UnityEngine;

public class SoftUI : MonoBehaviour {
    [Header("Attributes")]
    public AnimationCurve curve;
    [Range(0.0f, 2.0f)]
    public float duration;
    [Range(0.0f, 5.0f)]
    public float multiplier;

    // private
    float timer;
    Vector3 initScale;
    RectTransform trans;

    // Use this for initialization
    void Start () {
        trans = GetComponent<RectTransform>();
        initScale = trans.localScale;
        // A random starting phase keeps several elements from pulsing in step.
        timer = Random.Range(0.0f, duration);
    }
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;

        // A curve value of 0.2 with multiplier 1 adds 0.2 to every axis of the initial scale.
        trans.localScale = initScale + Vector3.one * curve.Evaluate(timer / duration) * multiplier;

        if (timer >= duration) timer = 0;
    }
} // end of class
