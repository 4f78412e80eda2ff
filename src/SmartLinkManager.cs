/*
 * Looks up pending smart links for this device. A device key is built from the operating system
 * string and the public IP, Base64-encoded, and used as the path of a GET request; the response
 * body and its LINK_TYPE header become a LinkAction. For "open" links the body is parsed into an
 * OpenCadAction, which goes either to a caller's callback or to the static GlobalOpenCadAction set
 * through onOpenCad. The link is then deleted on the server unless the caller opts out. Every step
 * is a coroutine started on this component, which therefore needs an active GameObject.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Result of one lookup: the response body, the LINK_TYPE header value, and the key used, which is
/// kept so the link can be deleted later.
/// </summary>
public class LinkAction {
    public string data;
    public string action;
    public string identifier;

    public LinkAction (string _data, string _action, string _identifier) {
        data = _data;
        action = _action;
        identifier = _identifier;
    }
}

/// <summary>
/// Payload of an "open" link, filled from JSON whose keys match these field names.
/// </summary>
public class OpenCadAction {
    public string cad_id;
    public ProModelData model;

    public OpenCadAction () {
    }

    public static OpenCadAction CreateFromJSON (string jsonString) {
        return JsonConvert.DeserializeObject<OpenCadAction> (jsonString);
    }
}

public class SmartLinkManager : MonoBehaviour {
    /// <summary>
    /// callGetSmartLink invokes this with each parsed link, so it must be set through onOpenCad
    /// before that runs.
    /// </summary>
    public static Action<OpenCadAction> GlobalOpenCadAction;

    public static void onOpenCad (Action<OpenCadAction> action) {
        GlobalOpenCadAction = action;
    }

    public static SmartLinkManager getSmartLink () {
        return FindObjectOfType<SmartLinkManager> ();
    }

    /// <summary>
    /// Unlike callGetSmartLink, the callback also gets null when the link type is not "open".
    /// </summary>
    public void getCadSmartLink (Action<OpenCadAction> finalAction, bool shouldDelete = true) {
        getAllSmartLinks ((action) => {
            if (action.action == "open") {
                Debug.Log (action.data);

                OpenCadAction parsed = OpenCadAction.CreateFromJSON (action.data);
                if (shouldDelete) {
                    StartCoroutine (delete (action.identifier));
                }
                finalAction (parsed);
            } else {
                finalAction (null);
            }
        });
    }

    void callGetSmartLink (bool shouldDelete = true) {
        getAllSmartLinks ((action) => {
            if (action.action == "open") {
                Debug.Log (action.data);

                OpenCadAction parsed = OpenCadAction.CreateFromJSON (action.data);
                if (shouldDelete) {
                    StartCoroutine (delete (action.identifier));
                }
                if (parsed != null) {
                    GlobalOpenCadAction (parsed);
                }
            }
        });
    }

    public void getAllSmartLinks (Action<LinkAction> action) {
        getUniqueIdentifier (identifier => {
            StartCoroutine (lookup (identifier, action));
        });
    }

    public void getUniqueIdentifier (Action<string> identifier) {
        StartCoroutine (getIP ((ip) => {

            Debug.Log ("starting smartlink" );
            string deviceString = SystemInfo.operatingSystem;
            if (Application.platform == RuntimePlatform.Android) {

                // On Android, keeps only the first dotted version number in the OS string; for
                // example, one containing 9.0.1 gives "Android 9.0.1".
                Match match = Regex.Match(SystemInfo.operatingSystem, @"(?:(\d+)\.)?(?:(\d+)\.)?(?:(\d+)\.)?(?:(\d+)\.)?(?:(\d+)\.\d+)");
                if (match.Success)
                {
                    deviceString = "Android " + match.Value;
                }

            }
            Debug.Log(deviceString);
            Debug.Log(ip);
            Debug.Log(deviceString + " " + ip);
            // The key is the Base64 of the UTF-8 text "<device> <ip>". The same device and IP give
            // the same key, so lookup and delete address the same link.
            string encoded = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(deviceString + " " + ip));
            Debug.Log(encoded);
            identifier(encoded);

        }));
    }

    public IEnumerator lookup (string identifier, Action<LinkAction> callback) {
        UnityWebRequest request = UnityWebRequest.Get ("https://app.modelhub.example/smartlink/" + identifier);

        yield return request.Send ();

        // The callback runs even when the request failed; a missing header gives a null type,
        // which is not "open".
        callback (new LinkAction (request.downloadHandler.text, request.GetResponseHeader ("LINK_TYPE"), identifier));
    }

    public IEnumerator delete (string identifier) {
        UnityWebRequest request = UnityWebRequest.Delete ("https://app.modelhub.example/smartlink/" + identifier);

        yield return request.Send ();
        Debug.Log (request.responseCode);
    }

    public IEnumerator getIP (Action<string> callback) {
        // Asks the ipify service for the device's public address as plain text.
        UnityWebRequest request = UnityWebRequest.Get ("https://api.ipify.org/?format=text");

        yield return request.Send ();

        callback (request.downloadHandler.text);
    }
}
