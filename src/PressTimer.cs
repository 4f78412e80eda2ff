/*
 * Fills pressSlider while the left button or touch is held and drains it when released.
 * showPressText then reveals the text and OK button once the slider reaches 1.99.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.VR;
using UnityEngine.XR;
using UnityEngine.UI;

public class PressTimer : MonoBehaviour {

    private float timer = 0.0f;
    public Slider pressSlider;
    public Text pressText;
    public Button pressOK;
    
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButton(0))
        {
            // Timer has no upper cap while held, so a five-second hold needs 2.5 seconds of
            // release to drain.
            timer = timer + Time.deltaTime;
            pressSlider.value = timer;
        }
        else
        {
            // Drains at twice the fill rate and clamps at zero.
            timer = timer - (Time.deltaTime * 2.0f);
            if (timer < 0)
            {
                timer = 0;
            }
            pressSlider.value = timer;
        }
	}

    public void showPressText()
    {
        if(pressSlider.value >= 1.99f)
        {
            pressText.gameObject.SetActive(true);
            pressOK.gameObject.SetActive(true);
        }
    }
}
