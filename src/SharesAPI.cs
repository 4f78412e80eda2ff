/*
 * Lists and deletes models through the shares endpoint. It uses the same coroutine, header and
 * callback pattern as the projects client, but has no update operation.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

public class SharesAPI : SyraRia, ModelAPI
{
    /// <summary>
    /// Uses the same URL scheme as projects, so deleting ID 7 requests url + "/api/v2/shares/7".
    /// </summary>
    string baseAPI = "v2/shares/";
    public static SharesAPI createSharesAPI()
    {
        return new SharesAPI();
    }
    private void SetHeaders(UnityWebRequest request)
    {
        request.SetRequestHeader("Authorization", "Bearer " + getApiToken());
        request.SetRequestHeader("Accept", "application/json");
    }

    public IEnumerator GetModels(System.Action<ProModelData[], string, long, bool> action)
    {
        UnityWebRequest request = UnityWebRequest.Get(url + "/api/" + baseAPI);
        SetHeaders(request);

        yield return request.Send();

        // Status handling matches ProjectsAPI.GetModels: a 401 and any other failure pass null
        // models with the error flag set, and only an error-free 200 is parsed.
        if (request.responseCode == 401)
        {
            action(null, request.downloadHandler.text, request.responseCode, true);
            yield break;
        }
        else if (!request.isError && request.responseCode == 200)
        {
            ProModelData[] models = JsonConvert.DeserializeObject<ProModelData[]>(request.downloadHandler.text);
            action(models, request.downloadHandler.text, request.responseCode, false);
            yield break;
        }
        else if (request.isError || request.responseCode != 200)
        {
            Debug.Log("Failed Getting Models");
            action(null, request.downloadHandler.text, request.responseCode, true);
            yield break;
        }
    }

    public IEnumerator DeleteModel(int ID, System.Action<bool> del)
    {
        UnityWebRequest request = UnityWebRequest.Delete(url + "/api/" + baseAPI + ID);
        SetHeaders(request);

        yield return request.Send();

        // The callback receives true when the request failed.
        del(request.isError);
    }
}
