using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DarModal;

public class ThankYouMenuManager : MonoBehaviour {

	[SerializeField] GameObject IntroHolder;
	[SerializeField] GameObject emailThanks;
	[SerializeField] GameObject emailText;
	float listLength = 1500;

	/// <summary>
	/// The background is built in Awake so it exists before Start fills in the text.
	/// </summary>
	void Awake () {
		makeUXBackground ();
	}

	void Start () {

		emailText.GetComponent<Text> ().text = PlayerPrefs.GetString ("email")+" is your norvoZa username.\n\nOther norvoZa users use this username to share directly to your norvoZa Inbox.";
	}

	void makeUXBackground(){
		Instantiate(Resources.Load("UX/BlankUXPrefab",typeof(GameObject)));
		FindObjectOfType <SetUXPrefabSize>().modalType = 1;
		GameObject UXback = GameObject.Find ("BlankUXPrefab(Clone)");
		UXback.transform.SetParent (GameObject.Find ("Home").transform);
		UXback.transform.localScale = new Vector3(1,1,1);
		// Putting the background first makes it draw behind the other children of "Home".
		UXback.transform.SetAsFirstSibling();
	}

	/// <summary>
	/// Clears stored login data and goes back to the portrait Login scene.
	/// </summary>
	public void restartRegistration(){
		PlayerPrefs.DeleteKey ("FacebookID");
		PlayerPrefs.DeleteKey ("email");
		PlayerPrefs.DeleteKey ("password");
		PlayerPrefs.Save ();

		Screen.orientation = ScreenOrientation.Portrait;
		Screen.autorotateToPortrait = true;
		SceneManager.LoadScene ("Login", LoadSceneMode.Single);
	}

	/// <summary>
	/// Opens the Gallery. No password is stored, so the login started here sends nothing (and the
	/// scene change would end it); the user goes on with the token that registration saved, activated or not.
	/// </summary>
	public void thankyouOK(){
		FindObjectOfType<AccountManager> ().email.text = PlayerPrefs.GetString ("email");
		FindObjectOfType<AccountManager> ().loginAction ();

		SceneManager.LoadScene ("Scenes/Gallery", LoadSceneMode.Single);
	}

	public void gotoNorvoza(){
		Application.OpenURL ("http://viewer.example");
	}

}
