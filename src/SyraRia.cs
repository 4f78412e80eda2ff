using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class SyraRia {

    public static String url =
#if STAGING
        "http://staging.modelviewer.example";
#elif LOCAL
        "http://localhost:8888";
#else
        "https://app.modelviewer.example";
#endif



	private static string UnityVersion = "560";

	private static readonly string tokenName = "oauth";

	public static bool isDownloading;

	private string username;
	private string password;

	private static string getUrl() {
		return url;
	}
	
	public string getSerialNumber() {
		return SystemInfo.deviceUniqueIdentifier;
	}

	public static string getApiToken() {
		return PlayerPrefs.GetString (tokenName);
	}

	public static void setApiToken(string token) {
		PlayerPrefs.SetString (tokenName, token);
		PlayerPrefs.Save ();
	}
	public static void deleteApiToken()
	{
		PlayerPrefs.DeleteKey (tokenName);
		PlayerPrefs.Save ();
	}
	public static void deleteEmail()
	{
        PlayerPrefs.SetString("UserRole", "Guest");
		PlayerPrefs.DeleteKey ("email");
        PlayerPrefs.DeleteKey("password");
		PlayerPrefs.Save ();
	}
	public static void setEmail(string email) {
		PlayerPrefs.SetString("email", email.ToLower());
		PlayerPrefs.Save ();
	}
	public static string getUserEmail() {
		return PlayerPrefs.GetString("email");
	}

	public IEnumerator resendActivationLink(string temporaryToken, Action<bool> done) {

        UnityWebRequest request = new UnityWebRequest (url + "/api/activateEmail/resendEmail");
		byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes("email=hello");
		request.uploadHandler = new UploadHandlerRaw(bodyRaw);
		request.downloadHandler = new DownloadHandlerBuffer();

        request.method = "POST";
		request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded; charset=utf-8");
		request.SetRequestHeader("Accept", "application/json");
		request.SetRequestHeader ("Authorization", "Bearer " + temporaryToken);

		yield return request.Send();
		if (request.isError)
        {
			done(true);
        }
        else
        {
			done(false);
        }
	}
    

    static public bool haveUserRole = false;

    public IEnumerator getAuthenticatedUser (Action<bool, UserData> error)
	{
		UnityWebRequest request = UnityWebRequest.Get (url + "/api/user");
		request.SetRequestHeader ("Authorization", "Bearer " + getApiToken());

        yield return request.Send();

        UserData data = JsonConvert.DeserializeObject<UserData>(request.downloadHandler.text);
        error (request.responseCode != 200, data);
        yield return null;
        haveUserRole = true;
	}

	public IEnumerator updateCadPreferences(string cadID, PreferencesData data, Action<bool> done) {
		Debug.Log (cadID);
        UnityWebRequest req = new UnityWebRequest (url + "/api/cads/" + cadID + "/updatePreferences");

		string converted = JsonConvert.SerializeObject (data);
		Debug.Log (converted);
		byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(converted);
		req.uploadHandler = new UploadHandlerRaw(bodyRaw);
		req.downloadHandler = new DownloadHandlerBuffer();
		req.method = "POST";
		req.SetRequestHeader("Content-Type", "application/json; charset=utf-8");
		req.SetRequestHeader("Accept", "application/json");
		req.SetRequestHeader("Authorization", "Bearer " + getApiToken());

        yield return req.Send();
		Debug.Log (req.downloadHandler.text);
        if (req.responseCode != 200 || req.isError) {
			done(false);
		}
        else
           {
               done(true);
        }
	}



	public IEnumerator getDownloadLinkForID(int id, string buildFolder, Action<DownloadLink> callback) {
		
		if (ModelCacheManager.isModelCached(buildFolder)) {
			DownloadLink tempLink = new DownloadLink ();
			tempLink.link = buildDownloadLink (buildFolder);
			callback (tempLink);
			yield break;
		} 

        UnityWebRequest req;
		if (Application.platform == RuntimePlatform.Android)
		{
			req = UnityWebRequest.Get (url + "/api/cads/" + id + "/download/Android?version=" + UnityVersion);
		}
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			req = UnityWebRequest.Get (url + "/api/cads/" + id + "/download/iOS?version=" + UnityVersion);
		}
		else
		{
			req = UnityWebRequest.Get (url + "/api/cads/" + id + "/download/Android?version=" + UnityVersion);
		}
		req.SetRequestHeader ("Authorization", "Bearer " + getApiToken());

		Debug.Log (req.url);
		yield return req.Send();

	
		Debug.Log (req.downloadHandler.text);
		if (!req.isError) {
			DownloadLink res = JsonConvert.DeserializeObject<DownloadLink> (req.downloadHandler.text);
			Debug.Log (res.link);
			callback (res);


		} else {
			Debug.Log ("else");
			if (ModelCacheManager.isModelCached (buildFolder)) {
				DownloadLink tempLink = new DownloadLink ();
				tempLink.link = buildDownloadLink (buildFolder);
				callback (tempLink);

			} else {
				callback (new DownloadLink ());
			}
		}
	}

	public static string buildDownloadLink(string buildFolder) {
		string link = "https://s3.amazonaws.com/modelviewer-storage/users/" + getUserEmail().Replace("@","%") +"/" + buildFolder + "/" + UnityVersion + "_" + buildFolder + string.Empty;
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			link = link + "_iOS.unity3d";
		} else {
			link = link+"_Android.unity3d";
		}
		return link;
	}

	public IEnumerator checkInternetConnect(Action<bool> done) {
		UnityWebRequest www = UnityWebRequest.Get("http://google.com");
		yield return www.Send();
		done (www.isError ? false : true);
	}

	//application cancelled download
	public static void cancelDownload()
	{
		isDownloading = false;
		if (currentDownload != null) currentDownload.Dispose ();
	}


    private static string escapeFormValue(string value)
    {
        return value == null ? string.Empty : Uri.EscapeDataString(value);
    }
    
    //email auth
    public IEnumerator login(string email, string password, Action<LoginValidator> val, Action<bool> error)
    {
        UnityWebRequest request = new UnityWebRequest(url+"/api/login");
        byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes("email=" + escapeFormValue(email) + "&password=" + escapeFormValue(password));
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();

        request.method = "POST";
        request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded; charset=utf-8");
        request.SetRequestHeader("Accept", "application/json");

        yield return request.Send();
        Debug.Log("\n\nRESPONSE CODE : " + request.responseCode + "\n\n");
        
        
        

        
        //error
        if (request.responseCode != 200 && request.responseCode != 302 && request.responseCode != 401)
        {
            error(true);
        }
        //success Username or email 
        else
        {
            LoginValidator validator = JsonConvert.DeserializeObject<LoginValidator>
                                                (request.downloadHandler.text);

            val(validator);
        }
    }
    public IEnumerator register(string email, string password, string passwordConfirm, string firstname, string lastname, Action<RegisterValidtor> val, Action<bool> error)
    {
        UnityWebRequest request = new UnityWebRequest(url+"/api/register");
        byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes("email=" + escapeFormValue(email) + "&password=" + escapeFormValue(password) + "&password_confirmation=" + escapeFormValue(passwordConfirm) + "&first_name=" + escapeFormValue(firstname) + "&last_name=" + escapeFormValue(lastname));
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();

        request.method = "POST";
        request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded; charset=utf-8");
        request.SetRequestHeader("Accept", "application/json");
       
        yield return request.Send();
        // if any other error return bool error
        if (request.isError)
        {
            error(true);

        }
        // if success return 
        else
        {

            // parse success response to json
            RegisterValidtor validator = JsonConvert.DeserializeObject<RegisterValidtor>
                                                (request.downloadHandler.text);
            // set object to return when done


            val(validator);
        }
    }

	public IEnumerator getModels(Action<ProModelData[], string, long,bool> del)
	{
        UnityWebRequest req = UnityWebRequest.Get (url + "/api/cads");
		
		req.SetRequestHeader ("Authorization", "Bearer " + getApiToken());
		req.SetRequestHeader("Accept", "application/json");
		yield return req.Send();

        Debug.Log(req.downloadHandler.text);
		if (req.responseCode == (long) System.Net.HttpStatusCode.Unauthorized)
		{
			del (null, req.downloadHandler.text, req.responseCode,true);
			yield break;
		}

		else if(!req.isError && req.responseCode == 200)
		{
			ProModelData[] list = JsonConvert.DeserializeObject<ProModelData[]>
                                               (req.downloadHandler.text);
			del(list, req.downloadHandler.text, req.responseCode,false);
			yield break;
		}
		else if (req.isError || req.responseCode != 200)
		{
			Debug.Log ("Failed Getting Models");
			del(null,req.downloadHandler.text, req.responseCode,true);
			yield break;
		}
	}

	//cancel model portion
	public IEnumerator downloadFile(DownloadLink downloadLink, Action<bool, AssetBundle> done, Action<float> download){

		isDownloading = true;
		Resources.UnloadUnusedAssets ();
		Debug.Log (downloadLink);



        while (!Caching.ready) {
		yield return null;
		}
		 // Start download
        using (WWW req = WWW.LoadFromCacheOrDownload(downloadLink.link, 0))
        {
			currentDownload = req;

            while (!req.isDone) {
                download(req.progress);
                // cancel out of model load
                // done happens in disp[osewait
                if (!isDownloading)
                {
                    if (disposeComplete)
                    {
                        disposeComplete = false;
                        yield break;
                    }
                }
                yield return new WaitForSeconds(0.1f);
            }
			
			yield return req;

			// Create asset bundle
			AssetBundle bundle = req.assetBundle;

			yield return bundle;
			
			if (!Caching.IsVersionCached(downloadLink.link,0)) {
				done(!string.IsNullOrEmpty(req.error), bundle);
			}
			else {
				done (false, bundle);
			}
		}
	}
	static WWW currentDownload;
	bool disposeComplete = false;
	public IEnumerator WaitForDispose() {
		currentDownload.Dispose ();
		yield return null;
		disposeComplete = true;
	}



	public IEnumerator getGalleries(Action<bool, Channel[]> callback)
	{
		UnityWebRequest request = UnityWebRequest.Get (url+"/api/channels");

		yield return request.Send();

		Channel[] channels = JsonConvert.DeserializeObject<Channel[]> (request.downloadHandler.text);
		callback (!(request.responseCode == 200), channels);
		yield break;
	}
	public IEnumerator getGalleryModels(int channelId, Action<bool, ProModelData[]> callback) {
		UnityWebRequest request = UnityWebRequest.Get (url+"/api/channels/" + channelId + "/cads");

		yield return request.Send();

		ProModelData[] proModelData = JsonConvert.DeserializeObject<ProModelData[]> (request.downloadHandler.text);
		callback (!(request.responseCode == 200), proModelData);
		yield break;
	}

	public IEnumerator deleteModel(int id, Action<bool> del)
	{
        UnityWebRequest req = UnityWebRequest.Get (url + "/api/cads/"+id +"/delete");

		req.SetRequestHeader ("Authorization", "Bearer " + getApiToken());

		yield return req.Send();

		del(req.isError);
		yield break;
	}
	public IEnumerator addModelToProjects(int id, Action<bool> add)
	{
        UnityWebRequest req = UnityWebRequest.Get (url + "/api/shareCad/"+id);
		req.SetRequestHeader ("Authorization", "Bearer " + getApiToken());
		yield return req.Send();


		add(req.isError);
		yield break;
	}
    public IEnumerator getModel(int id,Action<ProModelData> data)
    {
        UnityWebRequest req = UnityWebRequest.Get(url+"/api/v2/projects/" + id);
        req.SetRequestHeader("Authorization", "Bearer " + getApiToken());
        req.SetRequestHeader("Accept", "application/json");
        yield return req.Send();
        Debug.Log(req.downloadHandler.text);
        if (!req.isError && req.responseCode == 200)
        {
            ProModelData[] list = JsonConvert.DeserializeObject<ProModelData[]>
                                               (req.downloadHandler.text);
            data(list[0]);
            yield break;
        }
        data(null);
    }

}
