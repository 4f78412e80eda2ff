/*
 * Requests the colour list from the "api/colors" path under the inherited url, sending a bearer
 * token from getApiToken and asking for JSON. A 200 response is deserialized with Newtonsoft.Json
 * into PaintData objects. Every outcome is passed to the callback as data, raw body, status code
 * and an error flag.
 */
using Assets.Scripts;
using Newtonsoft.Json;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class PaintAPI : SyraRia
{

    string baseAPI = "colors";

    public static PaintAPI createColorsAPI()
    {
        return new PaintAPI();
    }

    private void SetHeaders(UnityWebRequest request)
    {
        request.SetRequestHeader("Authorization", "Bearer " + getApiToken());
        request.SetRequestHeader("Accept", "application/json");
    }

    public IEnumerator GetColors(Action<PaintData[], string, long, bool> action)
    {
        UnityWebRequest request = UnityWebRequest.Get(url + "/api/" + baseAPI);
        SetHeaders(request);
        yield return request.Send();

        // A 401 is reported before the other checks, with null data and the error flag set.
        if (request.responseCode == 401)
        {
            action(null, request.downloadHandler.text, request.responseCode, true);
            yield break;
        }

        if (!request.isError && request.responseCode == 200)
        {
            // Unity's isError covers network failures, not HTTP error codes, so the status is
            // checked too before deserialization.
            PaintData[] data = JsonConvert.DeserializeObject<PaintData[]>(request.downloadHandler.text);
            action(data, request.downloadHandler.text, request.responseCode, false);
            yield break;
        }
        // Network errors and any other non-200 status land here with null data, the raw body and
        // the error flag set.
        if (request.isError || request.responseCode != 200)
        {
            Debug.Log("Failed Getting Models");
            action(null, request.downloadHandler.text, request.responseCode, true);
            yield break;
        }
    }
}
