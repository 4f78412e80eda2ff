/*
 * Talks to the projects endpoint. Each method is a coroutine that builds a UnityWebRequest, adds
 * bearer-token and JSON headers, waits for the response and reports through a callback. GetModels
 * lists projects, UpdateModel sends a JSON PUT for one project and DeleteModel removes one.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine.Networking;

/// <summary>
/// Client for the user's own projects; url and getApiToken come from SyraRia.
/// </summary>
public class ProjectsAPI : SyraRia, ModelAPI
{
    /// <summary>
    /// This is appended after url + "/api/", and an ID is appended directly, so ID 42 gives url +
    /// "/api/v2/projects/42".
    /// </summary>
    string baseAPI = "v2/projects/";
    public static ProjectsAPI createProjectsAPI()
    {
        return new ProjectsAPI();
    }
    /// <summary>
    /// Called on every request, and the token is read at that moment, so a token change affects all
    /// later requests.
    /// </summary>
    private void SetHeaders(UnityWebRequest request)
    {
        request.SetRequestHeader("Authorization", "Bearer " + getApiToken());
        request.SetRequestHeader("Accept", "application/json");
    }

    /// <summary>
    /// The callback receives the parsed models, the raw body, the HTTP status and an error flag,
    /// and models is null whenever the flag is true.
    /// </summary>
    public IEnumerator GetModels(System.Action<ProModelData[], string, long, bool> action)
    {
        UnityWebRequest request = UnityWebRequest.Get(url + "/api/" + baseAPI);
        SetHeaders(request);

        yield return request.Send();

        // A 401 is reported with the error flag set before the generic failure branch, so callers
        // can tell it apart by the status code.
        if (request.responseCode == 401)
        {
            action(null, request.downloadHandler.text, request.responseCode, true);
            yield break;
        }
        else if (!request.isError && request.responseCode == 200)
        {
            ProModelData[] models = JsonConvert.DeserializeObject<ProModelData[]>(request.downloadHandler.text);
            action(models, request.downloadHandler.text, request.responseCode, false);
            Debug.Log("**********    " + request.downloadHandler.text);
            yield break;
        }
        else if (request.isError || request.responseCode != 200)
        {
            Debug.Log("Failed Getting Models");
            action(null, request.downloadHandler.text, request.responseCode, true);
            yield break;
        }
    }


    public IEnumerator UpdateModel(int ID, Dictionary<string, string> dictionary, System.Action<bool> del)
    {
        // The dictionary becomes a flat JSON object of string values, such as {"key": "True"}.
        string data = JsonConvert.SerializeObject(dictionary, Formatting.Indented);
        UnityWebRequest request = UnityWebRequest.Put(url + "/api/" + baseAPI + ID, data);
        SetHeaders(request);
        request.SetRequestHeader("Content-Type", "application/json");
        request.SetRequestHeader("Accept", "application/json");

        yield return request.Send();

        // The callback gets a failure flag rather than a success flag, and no response body is
        // read.
        del(request.isError);
    }


    public IEnumerator DeleteModel(int ID, System.Action<bool> del)
    {
        UnityWebRequest request = UnityWebRequest.Delete(url + "/api/" + baseAPI + ID);
        SetHeaders(request);

        yield return request.Send();

        // As with UpdateModel, true means the request failed.
        del(request.isError);
    }
}
