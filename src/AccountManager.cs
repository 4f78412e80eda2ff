/*
 * Drives the account screen: it reads the email, password and name fields, runs login,
 * registration and activation-email requests as coroutines on SyraRia, and reports progress
 * through loading and error popups it instantiates from Resources under the "Home" object. The
 * actionOccuring flag is set while a request is in flight. Update polls that flag and field
 * validation every frame to enable the buttons, and it shows the logout button whenever SyraRia
 * holds a stored email. A successful login stores the token and email, fetches the user role and
 * waits for SyraRia.haveUserRole before loading the gallery. Registration chains into loginAction
 * and waits for a token before loading the thanks scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using DarModal;

public class AccountManager : Queueable
{

    /// <summary>
    /// The inspector-assigned UI references below are dereferenced without null checks in Awake,
    /// Update and the actions, so all of them must be set.
    /// </summary>
    public InputField email;
    public InputField password;
    public InputField first_name;
    public InputField last_name;
    public Button login;
    public Button register;
    public Text errorText;
    public Button resendActivationLinkButton;
    /// <summary>
    /// True from the start of a login, registration or resend request until its callback runs;
    /// while it is true, Update keeps login and register disabled.
    /// </summary>
    private bool actionOccuring = false;
    /// <summary>
    /// Holds the access token from the latest login response so resendActivationLink can send it;
    /// it stays empty until a login returns a token.
    /// </summary>
    private string temporaryApiToken = string.Empty;
    public GoogleAnalyticsV4 googleAnalytics;
    [SerializeField] GameObject LogoutButton;

    //variable used for instantiated errorMessages
    private GameObject errorMessage;

    /// <summary>
    /// Runs before Start and hides both buttons, so the logout button appears only once Update sees
    /// a stored email, and the resend button only when a login reports an unactivated account.
    /// </summary>
    void Awake()
    {
        TouchScreenKeyboard.hideInput = true;
        LogoutButton.SetActive(false);
        resendActivationLinkButton.gameObject.SetActive(false);
    }

    // Call this function to show the Account Modal
    public void showAccountModal() {
        //add an account modal window object to the scene
        Instantiate(Resources.Load("Menus/AccountModal", typeof(GameObject)));
        FindObjectOfType<SetUXPrefabSize>().modalType = ModalType.Page;
        // The clone is found again by its "(Clone)" name, so if several copies exist, Find may
        // return any one of them.
        GameObject accountModal = GameObject.Find("AccountModal(Clone)");
        // SetParent keeps world scale by default, which is why localScale is reset to 1 after
        // reparenting under Home.
        accountModal.transform.SetParent(GameObject.Find("Home").transform);
        accountModal.transform.localScale = new Vector3(1, 1, 1);
    }

    //instantiate a loading message box with a single message
    void showLoadingMessage( string message )
    {
        //add a loading message window object to the scene, or switch the message of the one shown
        if (!GameObject.Find("LoadingUXPrefab(Clone)"))
        {
            Instantiate(Resources.Load("UX/LoadingUXPrefab", typeof(GameObject)));
            FindObjectOfType<SetUXPrefabSize>().modalType = ModalType.Loader;
        }
        // Only one loading window exists at a time: a second call reuses it and just replaces the
        // loadingMessage text, e.g. registration switches from "Starting registration" to
        // "Registration completing for : ..." without opening a new popup.
        GameObject loadModal = GameObject.Find("LoadingUXPrefab(Clone)");
        loadModal.transform.SetParent(GameObject.Find("Home").transform);
        GameObject.Find("loadingMessage").GetComponent<Text>().text = message;
        loadModal.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Each call instantiates another popup, and SetAsLastSibling draws the newest one on top of
    /// its siblings under Home.
    /// </summary>
    void showErrorMessage( string title, string message)
    {
        //add an errorMessage window object to the scene
        Instantiate(Resources.Load("Menus/PopupErrorMessage", typeof(GameObject)));
        FindObjectOfType<SetUXPrefabSize>().modalType = ModalType.Page;
        errorMessage = GameObject.Find("PopupErrorMessage(Clone)");
        errorMessage.transform.SetParent(GameObject.Find("Home").transform);
        errorMessage.transform.localScale = new Vector3(1, 1, 1);
        errorMessage.transform.SetAsLastSibling();

        //update the message
        GameObject.Find("ErrorPanelTitle").GetComponent<Text>().text = title;
        GameObject.Find("ErrorPanelMessage").GetComponent<Text>().text = message;

        //destroy the loading message window
        if (GameObject.Find("LoadingUXPrefab(Clone)"))
        {
            // Any loading window is removed whenever an error is shown, so callers need not close
            // it first.
            Destroy(GameObject.Find("LoadingUXPrefab(Clone)"));
        }
    }

    private void OnEnable()
    {
        // Looks up the analytics component on the GAv4 object each time this component is enabled,
        // replacing any inspector value; every LogEvent call below depends on that object
        // existing.
        GameObject go = GameObject.Find("GAv4");
        googleAnalytics = go.GetComponent<GoogleAnalyticsV4>();
    }

    private void Start()
    {
        // Prefills the lowercased email that a successful registration saved.
        email.text = PlayerPrefs.GetString("email");
        // no password is kept in preferences: drop one that an older version stored in plain text
        PlayerPrefs.DeleteKey("password");
        // When editing of the email ends, focus moves to the password field.
        email.onEndEdit.AddListener(delegate { onEmailEndEdit(); } );
    }

    public void LogoutButtonPressed()
    {
        // Clears the session stored by SyraRia and wipes all preferences, then writes back only
        // the GalleryScrollHelper and intro flags so those walkthroughs stay marked complete after
        // logout.
        SyraRia.deleteApiToken();
        SyraRia.deleteEmail();
        LogoutButton.GetComponent<Button>().interactable = false;
        LogoutButton.SetActive(false);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("GalleryScrollHelper", "complete");
		PlayerPrefs.SetString("intro", "complete");
        PlayerPrefs.Save();
        // Role 0 is the same value that getUserRole assigns to an unrecognised account type.
        UserSettingsManager.userRole = 0;
        googleAnalytics.LogEvent("Logout Event", "Scene: " + SceneManager.GetActiveScene().name, "LOGOUT", 14);


    }

    /// <summary>
    /// Static, so the value is shared by all instances and survives scene loads.
    /// </summary>
    private static bool hasResentEmail = false;

    public void resendActivationLink()
    {
        hasResentEmail = true;

        // The resend button is shown only by loginAction for an unactivated account, after it has
        // stored the temporaryApiToken that this request sends.
        actionOccuring = true;
        SyraRia syraRia = new SyraRia();
        setInputsInteractable(false);
        // The error popup serves here as a status message; the callback opens a second popup with
        // the confirmation.
        showErrorMessage("Emailing activation link...", email.text + "\n\nPlease Wait.");
        resendActivationLinkButton.interactable = false;
        StartCoroutine(syraRia.resendActivationLink(temporaryApiToken, (done) => {
            actionOccuring = false;
            setInputsInteractable(true);
            resendActivationLinkButton.gameObject.SetActive(false);
            showErrorMessage("An email was sent to :", email.text + "\n\nPlease check your spam folder if you are having trouble finding it.");
        }));
        // Logged when the request starts, not when the email is confirmed sent.
        googleAnalytics.LogEvent("Resend Activation Event", "Scene: " + SceneManager.GetActiveScene().name, "RESEND", 34);
    }

    void Update()
    {
        // Polled every frame: buttons are disabled while either field is empty or a request is
        // running, so they re-enable by themselves once a callback clears actionOccuring.
        if (!validateFields() || actionOccuring) {
            setInputsInteractable(false);
        } else {
            setInputsInteractable(true);
        }

        // Logout is offered whenever SyraRia has a stored email, which loginAction sets on any
        // response carrying a token.
        if (SyraRia.getUserEmail().Length > 0)
        {
            LogoutButton.GetComponent<Button>().interactable = true;
            LogoutButton.SetActive(true);
        }
        else
        {
            LogoutButton.GetComponent<Button>().interactable = false;
            LogoutButton.SetActive(false);
        }
    }

    public void registerAction() {
        SyraRia syraRia = new SyraRia();
        // An empty email or password ends here and removes any loading window.
        if (!validateFields())
        {
            Destroy(GameObject.Find("LoadingUXPrefab(Clone)"));
            return;
        }
        actionOccuring = true;
        setInputsInteractable(false);
        resendActivationLinkButton.gameObject.SetActive(false);
        showLoadingMessage("Starting registration. Please wait.");

        // The second callback handles a failed request. The first receives per-field validation
        // messages, and only the first message is shown, checking email before password.
        StartCoroutine(syraRia.register(email.text, password.text, password.text, first_name.text, last_name.text, (registerValidator) => {
            setInputsInteractable(true);
            actionOccuring = false;
            // A null or empty message array counts as no error for that field.
            if (registerValidator.email != null && registerValidator.email.Length > 0) {
                showErrorMessage("Uh-oh, we had a problem.", registerValidator.email[0]);
                return;
            }
            if (registerValidator.password != null && registerValidator.password.Length > 0) {
                showErrorMessage("Uh-oh, we had a problem.", registerValidator.password[0]);
                return;
            }
            googleAnalytics.LogEvent("Registration Sent Event", "Scene: " + SceneManager.GetActiveScene().name, "REGISTER", 33);

            //switch the loading message
            showLoadingMessage("Registration completing for : " + email.text);

            // The role is set locally to Free with value 1, the same value getUserRole maps "Free"
            // to.
            PlayerPrefs.SetString("email", email.text.ToLower());
            saveUserRole("Free", 1);
            PlayerPrefs.Save();
            Debug.Log("Login requested from Register Function");

            // Logs in with the values still in the form; WaitForLogin then polls every frame and
            // loads the thanks scene as soon as SyraRia holds a token.
            loginAction();

            StartCoroutine(WaitForLogin((e) => {
                Debug.Log("API token received");
                Debug.Log("scene Thanks");
                SceneManager.LoadScene("Scenes/ThanksScene", LoadSceneMode.Single);
            }));
            }, (error) => {
            actionOccuring = false;
            setInputsInteractable(true);
            showErrorMessage("There's a problem with the email", email.text + "\n\nPlease, make sure that this is a valid email.\n\nDid you mean to Log In instead of registering? If so, please close this window and click \"Log In\"");
        }));


    }

    private void onEmailEndEdit() {
        password.Select();
        password.ActivateInputField();
    }

    public void skipLogin()
    {
       SceneLoader.getSceneLoader().LoadGalleryScene();
    }

    public void showRegister() {
        SceneManager.LoadScene("Register", LoadSceneMode.Single);
    }

    private void setInputsInteractable(bool interactable) {
        register.interactable = interactable;
        login.interactable = interactable;
        // Only login and register follow the argument; email and password are forced on while a
        // field is empty and otherwise keep their last state.
        if (!validateFields()) {
            email.interactable = true;
            password.interactable = true;
        }
    }

    /// <summary>
    /// Checks only that both fields are non-empty; no format check is made here.
    /// </summary>
    private bool validateFields() {
        if (email.text.Length == 0) {
            return false;
        } else if (password.text.Length == 0) {
            return false;
        }
        return true;
    }

    public void getUserRole(){
        Debug.Log("start user role findings");
        // haveUserRole is cleared first so WaitForUserRole blocks until this callback has stored
        // the new role.
        SyraRia.haveUserRole = false;
        SyraRia syraRia = new SyraRia();
        StartCoroutine(syraRia.getAuthenticatedUser((bool failed, UserData user) => {
            Debug.Log("past API user role function");
            // The type, id and allow_notes flag are persisted; the type maps Free to 1, Personal
            // to 2, Professional to 3 and anything else to 0.
            string userrole = user.type;
            PlayerPrefs.SetString("UserRole", user.type);
            PlayerPrefs.SetInt("UserID", user.id);
            PlayerPrefs.SetInt("allowNotes", user.allow_notes ? 1 : 0);
            PlayerPrefs.Save();

            if (userrole == "Free")
            {
                UserSettingsManager.userRole = 1;
            }
            else if (userrole == "Personal")
            {
                UserSettingsManager.userRole = 2;
            }
            else if (userrole == "Professional")
            {
                UserSettingsManager.userRole = 3;
            }
            else
            {
                UserSettingsManager.userRole = 0;
            }
            Debug.Log("UserRole set in Accounts: " + PlayerPrefs.GetString("UserRole"));
            SyraRia.haveUserRole = true;
        }));
    }

    public void loginAction() {
        Debug.Log("Login function started.");
        SyraRia syraRia = new SyraRia();
        // Returns on an empty field without showing any message.
        if (!validateFields())
        {
            return;
        }
        actionOccuring = true;
        setInputsInteractable(false);
        resendActivationLinkButton.gameObject.SetActive(false);
        showLoadingMessage("Authenticating... Please Wait");
        StartCoroutine(syraRia.login(email.text, password.text, (loginVal) => {
            actionOccuring = false;
            // A non-null error means rejected credentials; a response with neither an error nor a
            // token only clears actionOccuring.
            if (loginVal.error != null) {
                showErrorMessage("Invalid credentials were entered.", email.text + "\n\nPlease confirm your email and password.");
                Destroy(GameObject.Find("LoadingUXPrefab(Clone)"));
                setInputsInteractable(true);
            } else if (loginVal.access_token != null) {
                temporaryApiToken = loginVal.access_token;
                SyraRia.setApiToken(loginVal.access_token);
                SyraRia.setEmail(email.text);
                // An unactivated account keeps its stored token and email but stops here, showing
                // the resend button instead of loading the role.
                if (!loginVal.activated) {
                    resendActivationLinkButton.gameObject.SetActive(true);
                    Destroy(GameObject.Find("LoadingUXPrefab(Clone)"));
                    return;
                }
                Debug.Log("starting userRole in LoginAction");
                getUserRole();

                LogoutButton.GetComponent<Button>().interactable = true;

                // The gallery loads only after getUserRole's callback sets haveUserRole.
                StartCoroutine(WaitForUserRole((f) => {
                    SceneLoader.getSceneLoader().LoadGalleryScene();
                }));

                googleAnalytics.LogEvent("Login Account Event", "Scene: " + SceneManager.GetActiveScene().name, "LOGIN", 11);
            }
        }, (bool error) => {
            actionOccuring = false;
            setInputsInteractable(true);
            showErrorMessage("Connection Error", "Please make sure you are connected to the internet.");
            Destroy(GameObject.Find("LoadingUXPrefab(Clone)"));
        }));
        // Logged immediately, while the request is still running in the coroutine.
        Debug.Log("Login function completed");
    }

    public void FBLoginAction()
    {
        SceneManager.LoadScene("Scenes/FBLogin", LoadSceneMode.Single);
    }

    /// <summary>
    /// Checks once per frame with no timeout and calls done(true) as soon as the flag is set.
    /// </summary>
    IEnumerator WaitForUserRole(Action<bool> done)
    {
        while (!SyraRia.haveUserRole)
        {
            yield return null;
        }
        done(true);
    }

    void saveUserRole( string roleName, int role ){
        //store the user role
        PlayerPrefs.SetString("UserRole", roleName);
        PlayerPrefs.Save();
        UserSettingsManager.userRole = role;
    }

    /// <summary>
    /// Finishes once SyraRia.getApiToken returns a non-empty string.
    /// </summary>
    IEnumerator WaitForLogin(Action<bool> done) {
        while (SyraRia.getApiToken().Length < 1)
        {
            yield return null;
        }
        done(true);
    }
}
