/*
 * Sends requests to create, delete and update comments as coroutines that report their result once
 * through a callback, not through a return value. Each request is built on the inherited url
 * prefix and carries a bearer token from SyraRia.getApiToken plus JSON Accept and Content-Type
 * headers. Callers must start these methods with StartCoroutine and act on the result inside the
 * callback. The request bodies are CommentData serialized with Newtonsoft.Json, so its property
 * names become the JSON field names.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;



public class CommentsAPI : SyraRia
{
    private string baseAPI = "comments/";

    public static NotesAPI createNotesAPI()
    {
        return new NotesAPI();
    }

    private void SetHeaders(UnityWebRequest request)
    {
        request.SetRequestHeader("Authorization", "Bearer " + SyraRia.getApiToken());
        request.SetRequestHeader("Accept", "application/json");
    }

    public IEnumerator postComment(CommentData data, System.Action<int> done)
    {
        var req = new UnityWebRequest(url + "/api/comments/post");

        string converted = JsonConvert.SerializeObject(data);

        byte[] bodyRaw = Encoding.UTF8.GetBytes(converted);

        req.uploadHandler = new UploadHandlerRaw(bodyRaw);
        req.downloadHandler = new DownloadHandlerBuffer();
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json; charset=utf-8");
        req.SetRequestHeader("Accept", "application/json");
        req.SetRequestHeader("Authorization", "Bearer " + SyraRia.getApiToken());

        yield return req.Send();
        // Both a non-200 status and a transport error report -1. On success the body is read with
        // int.Parse, so a 200 response whose body is not a bare integer throws and done is never
        // called.
        if (req.responseCode != 200 || req.isError)
        {
            done(-1);
        }
        else
        {
            done(int.Parse(req.downloadHandler.text));
        }
    }

    /// <summary>
    /// The ID is added to the path as given, with no escaping, and the delete route is requested
    /// with GET. Only a 200 with no error counts as success, and the response body is ignored.
    /// </summary>
    public IEnumerator deleteComment(string ID, System.Action<bool> done)
    {
        var req = new UnityWebRequest(url + "/api/comments/delete/" + ID);
        req.downloadHandler = new DownloadHandlerBuffer();
        req.method = "GET";
        req.SetRequestHeader("Content-Type", "application/json; charset=utf-8");
        req.SetRequestHeader("Accept", "application/json");
        req.SetRequestHeader("Authorization", "Bearer " + SyraRia.getApiToken());
        yield return req.Send();
        if (req.responseCode != 200 || req.isError)
        {
            done(false);
        }
        else
        {
            done(true);
        }
    }

    /// <summary>
    /// The ID in the path picks the target, while the whole serialized CommentData is sent as the
    /// body. The result is true only on a 200 with no error.
    /// </summary>
    public IEnumerator updateComment(string ID, CommentData data, System.Action<bool> done)
    {
        var req = new UnityWebRequest(url + "/api/comments/update/" + ID);

        string converted = JsonConvert.SerializeObject(data);

        byte[] bodyRaw = Encoding.UTF8.GetBytes(converted);

        req.uploadHandler = new UploadHandlerRaw(bodyRaw);
        req.downloadHandler = new DownloadHandlerBuffer();
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json; charset=utf-8");
        req.SetRequestHeader("Accept", "application/json");
        req.SetRequestHeader("Authorization", "Bearer " + SyraRia.getApiToken());

        yield return req.Send();
        if (req.responseCode != 200 || req.isError)
        {
            done(false);
        }
        else
        {
            done(true);
        }
    }
}
