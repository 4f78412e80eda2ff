/*
 * Wraps the notes endpoints under /api/notes/ as coroutines: it lists notes by an integer id and
 * creates, deletes and updates single notes. Each request carries the bearer token from
 * SyraRia.getApiToken and reports once through a callback, so callers run these methods with
 * StartCoroutine and act on the result in that callback. GetNotes deserializes the response into
 * NoteData objects with Newtonsoft.Json, and createNote and updateNote serialize NoteData in the
 * same way, so NoteData's property names are the field names sent and received.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;

public class NotesAPI : SyraRia
{
    private string baseAPI = "notes/";

    public static NotesAPI createNotesAPI(){
        return new NotesAPI();
    }

    /// <summary>
    /// Only GetNotes uses this helper. The other requests set these two headers inline, along with
    /// Content-Type.
    /// </summary>
    private void SetHeaders(UnityWebRequest request)
    {
        request.SetRequestHeader("Authorization", "Bearer " + SyraRia.getApiToken());
        request.SetRequestHeader("Accept", "application/json");
    }

    /// <summary>
    /// The callback gets the parsed notes, the raw body, the status code and an error flag. A 401
    /// is checked first and reported as an error with null notes, so such a response never reaches
    /// deserialization.
    /// </summary>
    public IEnumerator GetNotes(int ID, System.Action<NoteData[], string, long, bool> action)
    {
        UnityWebRequest request = UnityWebRequest.Get(url + "/api/" + baseAPI + ID);
        SetHeaders(request);
        yield return request.Send();

        if (request.responseCode == 401)
        {
            action(null, request.downloadHandler.text, request.responseCode, true);
            yield break;
        }

        // Only the 401 status is tested on its own, so any other status without isError set is
        // deserialized here. A body that is not a JSON array makes DeserializeObject throw.
        if (!request.isError)
        {
            NoteData[] result = JsonConvert.DeserializeObject<NoteData[]>(request.downloadHandler.text);
            action(result, request.downloadHandler.text, request.responseCode, false);
            yield break;
        }

        // This branch runs only when isError is true, because both earlier branches end with yield
        // break.
        if(request.isError)
        {
            Debug.Log("Failed Getting Models");
            action(null, request.downloadHandler.text, request.responseCode, true);
            yield break;
        }
    }

    public IEnumerator createNote(NoteData data, System.Action<int> done)
    {
        var req = new UnityWebRequest(url + "/api/" + baseAPI + "create");
       
        string converted = JsonConvert.SerializeObject(data);

        byte[] bodyRaw = Encoding.UTF8.GetBytes(converted);

        req.uploadHandler = new UploadHandlerRaw(bodyRaw);
        req.downloadHandler = new DownloadHandlerBuffer();
        req.method = "POST";
        req.SetRequestHeader("Content-Type", "application/json; charset=utf-8");
        req.SetRequestHeader("Accept", "application/json");
        req.SetRequestHeader("Authorization", "Bearer " + SyraRia.getApiToken());

        yield return req.Send();
        // On failure the error text and status code are logged and -1 is reported. On success the
        // body goes through int.Parse, so a 200 with a non-numeric body throws and done is never
        // called.
        if (req.responseCode != 200 || req.isError)
        {
            Debug.LogError(req.error);
            Debug.LogError(req.responseCode);
            done(-1);
        }
        else
        {
            done(int.Parse(req.downloadHandler.text));
        }
    }

    public IEnumerator deleteNote(string noteID, System.Action<bool> done)
    {
        // noteID is added to the path unescaped, and the delete route is requested with GET. Only
        // a 200 with no error counts as success.
        var req = new UnityWebRequest(url + "/api/" + baseAPI + "delete/" + noteID);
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

    public IEnumerator updateNote(string noteID, NoteData data, System.Action<bool> done)
    {
        var req = new UnityWebRequest(url + "/api/" + baseAPI + "update/" + noteID);

        string converted = JsonConvert.SerializeObject(data);
        // The outgoing JSON is logged before it is sent. It holds the whole NoteData, including
        // the nested waypoint object.
        Debug.Log(converted);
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
