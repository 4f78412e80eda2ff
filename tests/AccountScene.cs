// The account scenes (Login, Register, Thanks, FBLogin) as their scene files would hold them: the
// "Home" canvas, the analytics object, the scene router and the account components, wired.
using UnityEngine;
using UnityEngine.UI;

public static class AccountScene
{
	/// <summary>Home, GAv4 and the SceneLoader, which every account scene holds.</summary>
	public static GameObject Base()
	{
		var home = GameObject.Find("Home") ?? new GameObject("Home");
		new GameObject("GAv4").AddComponent<GoogleAnalyticsV4>();
		new GameObject("SceneLoader").AddComponent<SceneLoader>();
		return home;
	}

	/// <summary>A component on a new object under parent, its fields wired before Awake as a scene's are.</summary>
	public static T Add<T>(GameObject parent, string name, params (string field, object value)[] wires) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		var c = go.AddComponent<T>();
		foreach (var (field, value) in wires) Host.Wire(c, field, value);
		go.SetActive(true);
		return c;
	}

	public static T Ui<T>(GameObject parent, string name) where T : Component => Add<T>(parent, name);

	/// <summary>The Login (or Register) scene's form: AccountManager with its fields and buttons, then
	/// typed into when email and password are given.</summary>
	public static AccountManager Login(string email = null, string password = null)
	{
		var home = Base();
		var am = Add<AccountManager>(home, "AccountManager",
			("email", Ui<InputField>(home, "EmailInput")), ("password", Ui<InputField>(home, "PasswordInput")),
			("first_name", Ui<InputField>(home, "FirstNameInput")), ("last_name", Ui<InputField>(home, "LastNameInput")),
			("login", Ui<Button>(home, "LoginButton")), ("register", Ui<Button>(home, "RegisterButton")),
			("errorText", Ui<Text>(home, "ErrorText")), ("resendActivationLinkButton", Ui<Button>(home, "ResendButton")),
			("LogoutButton", Ui<Button>(home, "LogoutButton").gameObject));
		am.resendActivationLinkButton.onClick.AddListener(am.resendActivationLink);
		Host.RunFrame();
		if (email != null) { am.email.text = email; am.password.text = password; }
		return am;
	}

	/// <summary>The Thanks scene that registration opens.</summary>
	public static ThankYouMenuManager Thanks(out Text emailText)
	{
		Login();
		var home = GameObject.Find("Home");
		emailText = Ui<Text>(home, "EmailThanksText");
		return Add<ThankYouMenuManager>(home, "ThankYouMenuManager", ("IntroHolder", new GameObject("IntroHolder")),
			("emailThanks", new GameObject("EmailThanks")), ("emailText", emailText.gameObject));
	}

	/// <summary>The FBLogin scene.</summary>
	public static FBTestScript Facebook(out Button galleryButton, out Text username)
	{
		var home = Base();
		galleryButton = Ui<Button>(home, "FBGalleryButton");
		Ui<Text>(galleryButton.gameObject, "Text");
		username = Ui<Text>(home, "DialogUsername");
		return Add<FBTestScript>(home, "FBTestScript", ("DialogLoggedIn", new GameObject("DialogLoggedIn")),
			("DialogLoggedOut", new GameObject("DialogLoggedOut")), ("DialogUsername", username.gameObject),
			("DialogProfilePic", Ui<Image>(home, "DialogProfilePic").gameObject), ("FBGalleryButton", galleryButton.gameObject));
	}
}
