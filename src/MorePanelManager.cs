/*
 * Runs the options panel. On Start it restores the saved download preference from PlayerPrefs into
 * UserSettingsManager.requestedWiFiType, records current reachability in findWifiType and tints
 * the two choice buttons to match. The select handlers set the shared preference, persist it and
 * flag a gallery refresh. Clearing the cache shows a modal, and a coroutine polls the static
 * ConfirmSelectionMenu flags, which acceptSelection or rejectSelection set, before acting. The
 * remaining handlers open external pages or the dialer, log analytics events, or log out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System;

public class MorePanelManager : MonoBehaviour {
    public GoogleAnalyticsV4 googleAnalytics;
    [SerializeField] GameObject clearCacheModal;
    [SerializeField] Button wifiButton;
    [SerializeField] Button mobileButton;
    [SerializeField] Scrollbar scrollValue;

    // Use this for initialization
    void Start() {
        // The scrollbar is reset to value 1 each time the panel starts. A missing wifiMode key
        // falls back to 0, the value that restricts downloads to Wi-Fi. Start also needs a
        // GameObject named GAv4 in the scene.
        scrollValue.value = 1;

        // Pull PlayerPrefs
        if (PlayerPrefs.HasKey("wifiMode"))
        {
            UserSettingsManager.requestedWiFiType = PlayerPrefs.GetInt("wifiMode");
        }
        else
        {
            UserSettingsManager.requestedWiFiType = 0;
        }

        GameObject GoogleAnalyticsObject = GameObject.Find("GAv4");
        googleAnalytics = GoogleAnalyticsObject.GetComponent<GoogleAnalyticsV4>();

        getWiFiStatus();
        setButtonColor();
    }

    public void gotoNorvoza()
    {
        Application.OpenURL("http://vendor.example");
        googleAnalytics.LogScreen("MoreMenu: to norvoZa-News");
        googleAnalytics.LogEvent("MoreMenu: to norvoZa-News", "Scene - Gallery", "Realtime", 99);
    }

    public void gotoNorvozaAccount()
    {
        Application.OpenURL("http://app.vendor.example");
        googleAnalytics.LogScreen("MoreMenu: to App-norvoZa");
        googleAnalytics.LogEvent("MoreMenu: to App-norvoZa", "Scene - Gallery", "Realtime", 99);
    }

    public void mobileSelect()
    {
        // The static is updated before setButtonColor reads it. Value 1 is what lets ProModel
        // download while on carrier data.
        UserSettingsManager.requestedWiFiType = 1;
        setButtonColor();
        PlayerPrefs.SetInt("wifiMode", UserSettingsManager.requestedWiFiType);
        PlayerPrefs.Save();
        GalleryModelManager.requestGalleryRefreshOn = true;

    }

    public void wifiSelect()
    {
        UserSettingsManager.requestedWiFiType = 0;
        setButtonColor();
        PlayerPrefs.SetInt("wifiMode", UserSettingsManager.requestedWiFiType);
        PlayerPrefs.Save();
        GalleryModelManager.requestGalleryRefreshOn = true;
    }

    private void setButtonColor()
    {
        // ColorBlock is a struct, so both blocks are copies of the wifi button's block. They keep
        // its other state colours and differ only in normalColor.
        ColorBlock activeColors = wifiButton.GetComponent<Button>().colors;
        ColorBlock inactiveColors = wifiButton.GetComponent<Button>().colors;
        activeColors.normalColor = new Color(37 / 255.0f, 90 / 255.0f, 175 / 255.0f, 1.00f);
        inactiveColors.normalColor = new Color(212 / 255.0f, 212 / 255.0f, 212 / 255.0f, 1.00f);

        // With requestedWiFiType 0 the wifi button gets the blue (37, 90, 175) and the mobile
        // button the grey (212); any other value swaps the two.
        if (UserSettingsManager.requestedWiFiType == 0)
        {
            wifiButton.colors = activeColors;
            mobileButton.colors = inactiveColors;
        }
        else
        {
            wifiButton.colors = inactiveColors;
            mobileButton.colors = activeColors;
        }
    }

    /// <summary>
    /// Maps reachability onto findWifiType: LAN gives 2, carrier data 1 and no connection -1.
    /// ProModel treats below 0 as offline and below 2 as mobile.
    /// </summary>
    public static void getWiFiStatus()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            UserSettingsManager.findWifiType = 2;
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            UserSettingsManager.findWifiType = -1;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            UserSettingsManager.findWifiType = 1;
        }
    }

    #region main Panel

    public void logoutButton()
    {
        // Clears the EmailText label before asking the AccountManager in the scene to log out;
        // both objects must be present for the lookups to succeed.
        GameObject emailText = GameObject.Find("EmailText");
        Debug.Log(emailText.GetComponent<Text>().text);
        emailText.GetComponent<Text>().text = string.Empty;
        FindObjectOfType<AccountManager>().LogoutButtonPressed();
    }

    public void callvCAD() {
        Application.OpenURL("tel://+15555550100");
    }

    public void contactvCAD() {
        Application.OpenURL("http://vendor.example/contact-us/");
    }

    public void clearCache() {
        clearCacheModal.SetActive(true);
        // madeSelection must be reset before the coroutine starts, or a true left over from an
        // earlier prompt would end the wait in the first frame. The modal closes either way, but
        // CleanCache runs only when acceptSelection set ConfirmOn.
        ConfirmSelectionMenu.madeSelection = false;
        StartCoroutine(WaitForMenuConfirm((obj2) => {
            if (ConfirmSelectionMenu.ConfirmOn) {
                Caching.CleanCache();
            }
            clearCacheModal.SetActive(false);
        }));
    }

    public void acceptSelection() {
        ConfirmSelectionMenu.ConfirmOn = true;
        ConfirmSelectionMenu.madeSelection = true;
    }

    public void rejectSelection() {
        ConfirmSelectionMenu.ConfirmOn = false;
        ConfirmSelectionMenu.madeSelection = true;
    }

    /// <summary>
    /// Yields one frame at a time until madeSelection turns true, then invokes done with a constant
    /// true; the callback reads ConfirmOn itself.
    /// </summary>
    IEnumerator WaitForMenuConfirm(System.Action<bool> done) {
        while (!ConfirmSelectionMenu.madeSelection) {
            yield return null;
        }
        done.Invoke(true);
    }

    #endregion
}
