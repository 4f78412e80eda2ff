using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the turn prompt, and after 5 seconds forces landscape-left whether or not the user turned
/// the phone.
/// </summary>
public class LandscapeMessageHelp : MonoBehaviour
{
    float timer;

    [SerializeField] Text msgText;
    // Start is called before the first frame update
    void Start()
    {
        timer = 0.0f;
        msgText.text = "Please turn your phone to Landscape.";
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // Writes to the log on every frame.
        Debug.Log(timer);
        if (timer > 5.0f)
        {
            // This is set again on every frame after the 5 seconds pass.
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
    }
}
