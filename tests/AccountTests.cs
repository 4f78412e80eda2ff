/*
 * Drives the sign-in, registration, activation, logout and account-dialog flows through the
 * handlers the screens' buttons call. It then checks three places: the active scene's name, the
 * PlayerPrefs keys such as oauth, email, UserRole and UserID, and the server-side records in
 * Store. Scenes come from AccountScene and FirstScene, and time passes only through Host's frame
 * calls, with RunUntil bounded by a frame limit. Facebook tests preset the static FBHost fields
 * before building a scene, and failure tests stop the server first. Across the tests the roles map
 * as Guest 0, Free 1, Personal 2 and Professional 3.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs A2–A9: intro, email login, register, resend activation, logout, Facebook sign-in,
/// account dialog and the login-screen helpers.</summary>
public class AccountTests : AppTest
{
	/// <summary>
	/// Flows end by loading another scene, so its name is how the tests tell where a flow went.
	/// </summary>
	static string Scene => SceneManager.GetActiveScene().name;
	/// <summary>
	/// Expects the named object to be present; callers wait for Popup before reading the error
	/// panel's texts.
	/// </summary>
	static string Shown(string name) => GameObject.Find(name).GetComponent<Text>().text;
	/// <summary>
	/// The popup is instantiated from a prefab, so its name carries Unity's (Clone) suffix.
	/// </summary>
	static bool Popup() => GameObject.Find("PopupErrorMessage(Clone)") != null;

	/// <summary>The Facebook stand-in signs in Pat, whose email is the seeded personal user's.</summary>
	static void FacebookUserPat()
	{
		FBHost.accessToken = "fb-token-personal";
		FBHost.userId = "10002";
		FBHost.profile["first_name"] = "Pat";
		FBHost.profile["email"] = "personal@example.com";
	}

	[Fact]
	public void IntroPagesAdvanceAndCreateAccountRegisters()
	{
		// The counter is static and survives earlier tests in the same process; resetting it makes
		// the intro start on Step0.
		IntroMenuManager.nextTextCounter = 0;
		var home = FirstScene.Build();
		var form = AccountScene.Login();
		var intro = Object.FindObjectOfType<IntroMenuManager>();
		// Gives the new scene's components frames to start before the first page is checked.
		Host.RunFrames(3);
		Assert.True(home.transform.Find("Step0").gameObject.activeSelf);
		intro.nextButton();
		Assert.True(home.transform.Find("Step1").gameObject.activeSelf);
		Assert.False(home.transform.Find("Step0").gameObject.activeSelf);
		intro.nextButton();
		Assert.True(home.transform.Find("Step2").gameObject.activeSelf);
		// Two advances reach the last page, and by then the intro is stored as complete.
		Assert.Equal("complete", PlayerPrefs.GetString("intro"));

		// "Create account" opens the registration page (the button activates it), then its button registers.
		home.transform.Find("Step_register").gameObject.SetActive(true);
		// Email with no password: no request goes out, so no loading overlay is left after a
		// frame.
		form.email.text = "intro.user@example.com";
		intro.startRegistration();
		Host.RunFrame();
		Assert.Null(GameObject.Find("LoadingUXPrefab(Clone)"));
		// A taken email: the server's field error shows, and no overlay is left over the form.
		form.email.text = "free@example.com";
		form.password.text = "intropass1";
		intro.startRegistration();
		Assert.True(Host.RunUntil(Popup, 100));
		Host.RunFrame();
		Assert.Null(GameObject.Find("LoadingUXPrefab(Clone)"));
		form.email.text = "intro.user@example.com";
		intro.startRegistration();
		// Third try: the password is still in the field and only the email changes; this time the
		// account is created as Free.
		Assert.True(Host.RunUntil(() => Scene == "ThanksScene", 300));
		Assert.Equal("Free", Store.FindUser("intro.user@example.com").type);
	}

	[Fact]
	public void EmailLoginSavesTokenAndRoleThenOpensGallery()
	{
		// userRole is static; starting it at 0 means the 3 checked below can only come from this
		// login.
		UserSettingsManager.userRole = 0;
		var form = AccountScene.Login("pro@example.com", "propass123");
		form.loginAction();
		Assert.True(Host.RunUntil(() => Scene == "Gallery", 300));
		// The saved token is looked up in Store to prove it belongs to this user, not merely that
		// some token was saved.
		Assert.Equal("pro@example.com", Store.UserForToken(PlayerPrefs.GetString("oauth")).email);
		Assert.Equal("Professional", PlayerPrefs.GetString("UserRole"));
		Assert.Equal(3, UserSettingsManager.userRole);
		Assert.Equal(3, PlayerPrefs.GetInt("UserID"));
		Assert.Equal(1, PlayerPrefs.GetInt("allowNotes"));
	}

	[Fact]
	public void WrongPasswordShowsErrorAndFormStaysUsable()
	{
		var form = AccountScene.Login("pro@example.com", "wrongpass1");
		form.loginAction();
		Assert.True(Host.RunUntil(Popup, 100));
		Assert.Equal("Invalid credentials were entered.", Shown("ErrorPanelTitle"));
		Assert.False(PlayerPrefs.HasKey("oauth"));
		// Checked two frames after the popup; the scene stays Init, so the failed login navigated
		// nowhere.
		Host.RunFrames(2);
		Assert.True(form.login.interactable);
		Assert.Equal("Init", Scene);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void EmptyFieldSendsNothingAndFormUnlocksOnceFilled(bool login)
	{
		var form = AccountScene.Login("pro@example.com", "");
		if (login) form.loginAction(); else form.registerAction();
		Host.RunFrames(2);
		Assert.False(form.login.interactable);
		Assert.Null(GameObject.Find("LoadingUXPrefab(Clone)"));
		form.password.text = "propass123";
		Host.RunFrame();
		Assert.True(form.login.interactable);
		Assert.True(form.register.interactable);
	}

	[Fact]
	public void RegisterCreatesUserShowsThanksAndOkLogsIn()
	{
		// The mixed-case email is found in Store under its lowercase form and shown that way on
		// the thanks page.
		var form = AccountScene.Login("New.User@example.com", "newpass12");
		form.first_name.text = "Nia";
		form.registerAction();
		Assert.True(Host.RunUntil(() => Scene == "ThanksScene", 300));
		var user = Store.FindUser("new.user@example.com");
		Assert.Equal("Nia", user.first_name);
		// The password must not be left in PlayerPrefs after registering.
		Assert.False(PlayerPrefs.HasKey("password"));

		var thanks = AccountScene.Thanks(out var emailText);
		Host.RunFrame();
		Assert.StartsWith("new.user@example.com is your norvoZa username.", emailText.text);
		// OK takes the new user, not activated yet, to the Gallery, signed in.
		thanks.thankyouOK();
		Assert.True(Host.RunUntil(() => Scene == "Gallery", 300));
		// activated is still 0, so signing in here does not wait on activation.
		Assert.Equal(0, user.activated);
		Assert.Equal(user.id, Store.UserForToken(PlayerPrefs.GetString("oauth")).id);
		Assert.Equal(1, UserSettingsManager.userRole);
		Assert.Equal("Free", PlayerPrefs.GetString("UserRole"));
	}

	[Theory]
	[InlineData("free@example.com", "goodpass1", "The email has already been taken.")]
	[InlineData("short@example.com", "abc", "The password must be at least 6 characters.")]
	public void RegistrationFieldErrorsAreShown(string email, string password, string message)
	{
		// Cases: an email already in Store, and a three-character password against the
		// six-character minimum; the server's field message appears under a generic title.
		var form = AccountScene.Login(email, password);
		form.registerAction();
		Assert.True(Host.RunUntil(Popup, 100));
		Assert.Equal("Uh-oh, we had a problem.", Shown("ErrorPanelTitle"));
		Assert.Equal(message, Shown("ErrorPanelMessage"));
		// Four is the seeded user count, so neither failed attempt created an account.
		Assert.Equal(4, Store.Users.Count);
		Host.RunFrame();
		Assert.True(form.register.interactable);
	}

	[Fact]
	public void ResendActivationIsRecordedForTheUser()
	{
		// An account that is not activated stays on Init after login; the resend button appears
		// instead, and a frame later no overlay covers it.
		var form = AccountScene.Login("inactive@example.com", "inactive1");
		form.loginAction();
		var resend = form.resendActivationLinkButton;
		Assert.True(Host.RunUntil(() => resend.gameObject.activeSelf, 100));
		Host.RunFrame();
		Assert.Null(GameObject.Find("LoadingUXPrefab(Clone)"));
		resend.onClick.Invoke();
		Assert.True(Host.RunUntil(() => !resend.gameObject.activeSelf, 100));
		// Each resend is counted on the user, so 1 here and 2 below show one request per press.
		Assert.Equal(1, Store.FindUser("inactive@example.com").resends);
		Assert.Equal("Init", Scene);

		// The activation popup's resend goes with the token that the login saved.
		var home = GameObject.Find("Home");
		AccountScene.Ui<Text>(home, "ActivateEmailText");
		var sent = AccountScene.Ui<Text>(home, "PopupResendText");
		// Both Text objects are made under Home before the popup manager; the resend is finished
		// once PopupResendText receives any text.
		AccountScene.Add<ActivatePopupManager>(home, "PopupActivatePrefab(Clone)").resendActivation();
		Assert.True(Host.RunUntil(() => sent.text.Length > 0, 100));
		Assert.Equal(2, Store.FindUser("inactive@example.com").resends);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void LogoutClearsTokenEmailAndRole(bool fromMorePanel)
	{
		// Sets up a signed-in Professional offline, then logs out either through the More panel or
		// through the account dialog.
		SignIn("pro@example.com");
		PlayerPrefs.SetString("UserRole", "Professional");
		UserSettingsManager.userRole = 3;
		UserSettingsManager.InternetOn = false;
		var form = AccountScene.Login();
		var logout = GameObject.Find("LogoutButton");
		Assert.True(logout.activeSelf);
		if (fromMorePanel)
		{
			AccountScene.Add<OptionsMenuLauncher>(new GameObject("Canvas"), "Launcher").showOptions();
			Host.RunFrame();
			Object.FindObjectOfType<MorePanelManager>().logoutButton();
		}
		else
		{
			form.showAccountModal();
			Host.RunFrame();
			Object.FindObjectOfType<AccountModalManager>().Logout();
		}
		Host.RunFrame();
		Assert.False(PlayerPrefs.HasKey("oauth"));
		Assert.False(PlayerPrefs.HasKey("email"));
		Assert.False(PlayerPrefs.HasKey("UserRole"));
		Assert.Equal(0, UserSettingsManager.userRole);
		// Logout must leave the intro flag alone while removing the account keys.
		Assert.Equal("complete", PlayerPrefs.GetString("intro"));
		Assert.False(logout.activeSelf);
	}

	[Fact]
	public void FacebookSignInSavesServerTokenAndRole()
	{
		FacebookUserPat();
		UserSettingsManager.userRole = 0;
		AccountScene.Facebook(out var galleryButton, out var username);
		// Waits for the gallery button to turn interactable, the screen's sign of a finished
		// sign-in.
		Assert.True(Host.RunUntil(() => galleryButton.interactable, 100));
		Assert.Equal("Go to the Gallery", galleryButton.GetComponentInChildren<Text>().text);
		Assert.Equal("Welcome to the vCAD App, Pat", username.text);
		// Exactly one server token exists, and the oauth key holds that server token, which Store
		// maps back to the matching email.
		Assert.Single(Store.Tokens);
		Assert.Equal("personal@example.com", Store.UserForToken(PlayerPrefs.GetString("oauth")).email);
		Assert.Equal("personal@example.com", PlayerPrefs.GetString("email"));
		Assert.Equal("Personal", PlayerPrefs.GetString("UserRole"));
		Assert.Equal(2, UserSettingsManager.userRole);
		Assert.Equal(2, PlayerPrefs.GetInt("UserID"));
		Assert.Equal("yes", PlayerPrefs.GetString("FacebookID"));
	}

	[Fact]
	public void FacebookSignInWithServerDownGoesBackToLogin()
	{
		FacebookUserPat();
		// With the server stopped the sign-in cannot finish; the flow returns to Login and saves
		// no token.
		server.StopAsync().Wait();
		AccountScene.Facebook(out _, out _);
		Assert.True(Host.RunUntil(() => Scene == "Login", 100));
		Assert.False(PlayerPrefs.HasKey("oauth"));
	}

	[Fact]
	public void AccountDialogShowsNameAndAvatarFromStorageThenFromCache()
	{
		SignIn("pro@example.com");
		// UserID 3 decides the avatar's storage and cache paths, both under folder 3.
		PlayerPrefs.SetInt("UserID", 3);
		var avatar = Encoding.UTF8.GetBytes("avatar of user 3");
		UserSettingsManager.InternetOn = true;
		var form = AccountScene.Login();
		// No avatar on the server yet: the name stays and nothing is cached.
		form.showAccountModal();
		Host.RunFrames(3);
		Assert.Null(GameObject.Find("ProfilePic").GetComponent<Image>().overrideSprite);
		Assert.False(File.Exists(Path.Combine(dataPath, "vCAD/Avatars/3/app.jpg")));
		// Destroy takes effect at the end of the frame, so a frame passes before the dialog is
		// opened again.
		Object.Destroy(GameObject.Find("AccountModal(Clone)"));
		Host.RunFrame();

		// Now the server has an avatar: the dialog shows it and writes the same bytes to the cache
		// file.
		Store.Files["/modelviewer-storage/avatars/3/app.jpg"] = avatar;
		form.showAccountModal();
		Host.RunFrames(3);
		Assert.Equal("pro@example.com", Shown("UsernameText"));
		Assert.Equal(avatar, GameObject.Find("ProfilePic").GetComponent<Image>().overrideSprite.texture.EncodeToPNG());
		Assert.Equal(avatar, File.ReadAllBytes(Path.Combine(dataPath, "vCAD/Avatars/3/app.jpg")));

		Object.Destroy(GameObject.Find("AccountModal(Clone)"));
		// Server files cleared and offline: the picture can only come from the cache written
		// above.
		Store.Files.Clear();
		UserSettingsManager.InternetOn = false;
		form.showAccountModal();
		Host.RunFrames(2);
		Assert.Equal(avatar, GameObject.Find("ProfilePic").GetComponent<Image>().overrideSprite.texture.EncodeToPNG());
	}

	[Fact]
	public void AccountDialogFallsBackToFacebookWhenTheAvatarRequestFails()
	{
		FacebookUserPat();
		// The last name is added so the fallback greeting below can show both names.
		FBHost.profile["last_name"] = "Lee";
		AccountScene.Facebook(out var galleryButton, out _);
		Assert.True(Host.RunUntil(() => galleryButton.interactable, 100));
		UserSettingsManager.InternetOn = true;
		// Stopping the server after sign-in makes the dialog's request fail, so it falls back to
		// the profile text: greeting with both names, a newline, then the email.
		server.StopAsync().Wait();
		var form = AccountScene.Login();
		form.showAccountModal();
		Host.RunFrames(3);
		Assert.Equal("Welcome Pat Lee\npersonal@example.com", Shown("UsernameText"));
	}

	[Theory]
	[InlineData("pro@example.com")]
	[InlineData("")]
	public void LoginScreenHelpersFollowStoredEmail(string storedEmail)
	{
		// Runs with a stored email and with none; the helper components are added by hand and
		// wired through name and value pairs.
		if (storedEmail != "") SignIn(storedEmail);
		var form = AccountScene.Login();
		var home = GameObject.Find("Home");
		var ux = AccountScene.Add<UXSceneControl>(home, "UXSceneControl", ("PasswordInput", form.password));
		var registration = new GameObject("RegistrationButton");
		var projects = AccountScene.Ui<Button>(home, "MyProjectsButton");
		AccountScene.Add<RegistrationCheck>(home, "RegistrationCheck", ("registrationButton", registration), ("myProjectsButton", projects.gameObject));
		var title = AccountScene.Ui<Text>(home, "WelcomeTitle");
		AccountScene.Add<WelcomeTitle>(home, "WelcomeTitleScript", ("welcomeTitle", title));
		var prefabs = new[] { "FreeStartTrialPrefab", "ViewPlansPrefab", "RegisterPrefab" }.Select(p => Object.Instantiate(Resources.Load<GameObject>("UX/" + p), home.transform)).ToArray();
		Host.RunFrame();
		// With no email the registration button shows and My Projects is locked; with one it is
		// the other way round, and the title greets that email.
		Assert.Equal(storedEmail == "", registration.activeSelf);
		Assert.Equal(storedEmail != "", projects.interactable);
		Assert.Equal(storedEmail == "" ? "" : "Welcome, " + storedEmail, title.text);

		// Two toggles switch the password field to plain text and back.
		ux.toggleChange();
		Assert.Equal(InputField.ContentType.Standard, form.password.contentType);
		ux.toggleChange();
		Assert.Equal(InputField.ContentType.Password, form.password.contentType);
		ux.forgotPassword();
		var loaded = new List<string>();
		// The hook records scene loads from here on, so only the prefab buttons and registerNow
		// are counted.
		Host.sceneLoadedHook = loaded.Add;
		foreach (var button in prefabs.SelectMany(p => p.GetComponentsInChildren<Button>())) button.onClick.Invoke();
		// Expected in order: the forgot-password page first, then the pages the prefab buttons
		// open, in the order the prefabs were instantiated.
		Assert.Equal(new[] { "https://app.viewer.example/login?status=forgot", "https://app.viewer.example/trial/", "http://www.viewer.example/subscribe/", "http://www.viewer.example/" }, Application.openedURLs);
		Host.RunFrame();
		ux.registerNow();
		Host.RunFrame();
		Assert.Equal(new[] { "Scenes/Register", "Scenes/Register" }, loaded);
	}

	[Fact]
	public void ExpiredTokenAtStartFallsBackToGuest()
	{
		// A saved session with an expired token: start-up still reaches the Gallery, but as Guest
		// with role 0.
		PlayerPrefs.SetString("email", "pro@example.com");
		PlayerPrefs.SetString("oauth", "expired-token");
		PlayerPrefs.SetString("intro", "complete");
		PlayerPrefs.Save();
		UserSettingsManager.userRole = 3;
		FirstScene.Build();
		Assert.True(Host.RunUntil(() => Scene == "Gallery", 300));
		Assert.Equal(0, UserSettingsManager.userRole);
		Assert.Equal("Guest", PlayerPrefs.GetString("UserRole"));
	}
}
