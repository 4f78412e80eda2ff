/*
 * Calls the favorites endpoints under the SyraRia server URL to add, list and remove a user's
 * favorite models. Every request goes through SetHeaders, which adds the stored API token as a
 * bearer header and asks for a JSON response. Each coroutine reports through its callback once the
 * request finishes, and in the boolean callbacks true means failure.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

public class FavoritesAPI : SyraRia, ModelAPI
{
    private string baseAPI = "v2/favorites";


    public static FavoritesAPI createFavoritesAPI()
    {
        return new FavoritesAPI();
    }
   
    private void SetHeaders(ref UnityWebRequest request)
    {
        request.SetRequestHeader("Authorization", "Bearer " + SyraRia.getApiToken());
        request.SetRequestHeader("Accept", "application/json");
    }

    public IEnumerator FavoriteModel(int ID, Action<bool> error)
    {

        WWWForm form = new WWWForm();
        form.AddField("id", ID);
        // The id is sent as a form field in a POST to the collection endpoint, and the callback
        // receives request.isError.
        UnityWebRequest request = UnityWebRequest.Post(url + "/api/" + baseAPI, form);
        SetHeaders(ref request);
        yield return request.Send();
        error(request.isError);
    }
    public IEnumerator GetModels(Action<ProModelData[], string, long, bool> action)
    {
        UnityWebRequest request = UnityWebRequest.Get(url + "/api/" + baseAPI);
        SetHeaders(ref request);
        yield return request.Send();
        // A 401 is reported with a null list and the error flag set before the general checks, so
        // callers can tell an unauthorized token apart by the response code.
        if (request.responseCode == (long)System.Net.HttpStatusCode.Unauthorized)
        {
            action(null, request.downloadHandler.text, request.responseCode, true);
            yield break;
        }
        else
        if (!request.isError && request.responseCode == 200)
        {
            // Only a 200 with no transport error is parsed, and the body must be a JSON array of
            // ProModelData.
            ProModelData[] list = JsonConvert.DeserializeObject<ProModelData[]>
                                               (request.downloadHandler.text);
            action(list, request.downloadHandler.text, request.responseCode,false);
            yield break;
        }
        else if (request.isError || request.responseCode != 200)
        {
            Debug.Log("Failed Getting Models");
            action(null,request.downloadHandler.text, request.responseCode,true);
            yield break;
        }
    }
    public IEnumerator DeleteModel(int ID, Action<bool> del)
    {
        Debug.Log(ID);
        // Removes a favorite by appending the id to the collection path in a DELETE request.
        UnityWebRequest req = UnityWebRequest.Delete(url + "/api/" + baseAPI + "/" + ID);
        SetHeaders(ref req);
        yield return req.Send();
        Debug.Log(req.error);
        del(req.isError);

    }

}
