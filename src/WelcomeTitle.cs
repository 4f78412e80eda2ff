/*
 * Greets the user by email in the title when SyraRia returns a non-empty email, and clears the
 * title otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelcomeTitle : MonoBehaviour
{
    [SerializeField]
    private Text welcomeTitle;

	// Use this for initialization
	void Start ()
	{
	    if (SyraRia.getUserEmail() != null && SyraRia.getUserEmail().Length != 0)
	    {
	        welcomeTitle.text = "Welcome, " + SyraRia.getUserEmail();
	    }
	    else
	    {
	        welcomeTitle.text = string.Empty;
	    }
	}
}
