using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.VR; //-- we need this for all of the VR settings!
using UnityEngine.UI; //-- we need this for resizing the text thumbnails!
using DarModal;


/// <summary>
/// Routes button clicks to scenes, opens demo description menus and starts the cloud download of
/// the Mars demo. The static fields below outlive scene loads, so values set here are still set in
/// the next scene.
/// </summary>
public class SceneLoader : Queueable
{
	[SerializeField]
	private GameObject LLoadingCanvas;

	/// <summary>
	/// Static, so once set to true it stays true across scene loads until other code clears it.
	/// </summary>
	public static bool fromDemo = false;

	public GoogleAnalyticsV4 googleAnalytics;

	void OnEnable ()
	{
			// GameObject.Find returns null when no active object is named "GAv4", and
			// GAMan.GetComponent then throws, so this object must only be enabled in scenes that
			// have it.
			GameObject GAMan = GameObject.Find ("GAv4");
			googleAnalytics = GAMan.GetComponent<GoogleAnalyticsV4> ();
	}

	//-- this function will find the SceneLoader game object and reference it whenever and wherever this function is called
	public static SceneLoader getSceneLoader()
	{
		// Returns the first active SceneLoader found, or null when the scene has none; callers
		// that dereference the result need one to be present.
		return FindObjectOfType<SceneLoader> ();
	}

	//-- we have already looked through authentication and this is all about managing user clicks and routing to the correct scenes (based on authentication)
	public void showFBLogin()
	{
			// Orientation is forced to portrait before the load so the next scene starts in
			// portrait.
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.autorotateToPortrait = true;
			SceneManager.LoadScene("FBLogin");
	}

	//-- this goes to the gallery scene that should be loaded after the user has logged in
	public void showLobby()
	{
		SceneManager.LoadScene("Main"); //-- main is the best home for all of our processes and interactions within OffBeatVR
	}

	//-- this goes to the login screen
	public void showHome()
	{
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.autorotateToPortrait = true;
			SceneManager.LoadScene("Login");
	}

	//-- this goes to the registration screen
	public void showregistration()
	{
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.autorotateToPortrait = true;
			SceneManager.LoadScene("Register");
	}

	/// <summary>
	/// The body is empty, so calling this changes nothing.
	/// </summary>
	public void fixRotation()
	{
	}
		
	/* DEMO MODELS! --> ALWAYS DOWNLOAD THE LARGER BUNDLES RATHER THAN LICAP EXTRACTION IS GOOD TO GO*/

	/* ---------------------------------------------------------------- NEW METHOD FOR ALL IN-APP DEMOS------------------------------------------------------------------------- */
	private void showDemoDescription(Image thumb, string title, string description, string sceneString, bool loadAsync)
	{
			// Set before any menu is built, so the flag is already true even when the user later
			// declines the demo.
			fromDemo = true; //- this flags us as having come from inside a demo so we can get back to it later
		Debug.Log ("fromDemo : " + fromDemo);


		// The clone is found below by its "(Clone)" name, so only one description canvas may exist
		// at a time or Find may return a different one.
		Object.Instantiate (Resources.Load ("Menus/DescriptionCanvas", typeof(GameObject))); 

		//-- we have to pass the string version of the scene to the confirm menu, which will receive the confirmation (via 0 or 1 since it is a slider)
		ActiveScreenManager.sendSceneName = sceneString;

			//-- this is a description menu for the villa demo
			GameObject descCanvas = GameObject.Find ("DescriptionCanvas(Clone)");
			// These lookups by name only succeed once the instantiated canvas is in the scene, so
			// they must stay after the Instantiate call.
			GameObject descriptionMenuText = GameObject.Find ("DescriptionMenuText");
			GameObject descriptionTitle = GameObject.Find ("DescriptionTitle");
			GameObject descriptionThumbnail = GameObject.Find ("DescriptionThumbnail");
			GameObject favoriteButton = GameObject.Find ("DescFavoriteButton");
			GameObject shareButton = GameObject.Find ("DescShareButton");


			//-- enable the canvas
			descCanvas.GetComponent<Canvas> ().enabled = true;

			//-- set the parent to home
			descCanvas.transform.SetParent (GameObject.Find ("Home").transform);
			// Position and scale are reset after SetParent, because reparenting keeps the world
			// transform and the canvas would otherwise carry the scale of its old parent.
			descCanvas.transform.localPosition = new Vector3 (0, 0, 0);
			descCanvas.transform.localScale = new Vector3 (1, 1, 1);

		//-- hide the buttons
			favoriteButton.GetComponent<Image> ().enabled = false;
			shareButton.GetComponent<Image> ().enabled = false;
			// The filled favorite button is hidden as well, so demos show neither favorite state.
			GameObject.Find ("DescFavoriteFilledButton").GetComponent<Image> ().enabled = false;

			//-- set the description menu thumbnail to the one in the background
			descriptionThumbnail.GetComponent<Image> ().sprite = thumb.sprite; 

			//-- set the title and body of the text
			descriptionTitle.GetComponent<UnityEngine.UI.Text> ().text = title; 
			descriptionMenuText.GetComponent<UnityEngine.UI.Text> ().text = description;


			//-- get the rect height of the scrolllist area so you can fill the screen
			GameObject scroll_bg = GameObject.Find ("ScrollList");
			// Width matches the scroll list and the height is 110 units taller; a 1000-unit list
			// gives a 1110-unit canvas.
			descCanvas.GetComponent<RectTransform> ().sizeDelta = new Vector2 (scroll_bg.GetComponent<RectTransform> ().rect.width, scroll_bg.GetComponent<RectTransform> ().rect.height + 110); 

				//-- Needed if the user wants to add a model to the library
				ProModel.clickedModelImage = descriptionThumbnail.GetComponent<Image>();


			//-- load the model after the confirmation is made --------------------------------------------------------
			ConfirmSelectionMenu.madeSelection = false;
			// madeSelection is cleared just before the wait starts, so an answer left over from an
			// earlier menu cannot finish this wait at once.
			StartCoroutine (WaitForMenuConfirm( (bool done) =>
			{
					//--- If they don't want to start the demo, go back to normal
					if (!ConfirmSelectionMenu.ConfirmOn)
					{
						// Declining hides and destroys the menu and loads nothing. fromDemo stays
						// true.
						descCanvas.GetComponent<Canvas>().enabled = false;
						Destroy(descCanvas); //-- wipe it from memory
					}

					//-- Or  if you'd like to go for ahead with the demo
					else
					{

						//-- send loading message
						showLoadingMessage("Loading the demo.  Please Wait.");
					

						// Analytics are logged before the scene load, while the active scene is
						// still the one the user picked the demo from.
						googleAnalytics.LogEvent (sceneString, "Model "+SceneManager.GetActiveScene ().name, "Select Demo", 1);
						googleAnalytics.LogScreen ("Demo "+sceneString);

						//-- because there were memory issues with loading arthur and cylenor, I had to add an asynchronous load
						if (loadAsync == true) {
							// When loadAsync is true the scene streams in the background, and the
							// current scene stays up until it is ready.
							SceneManager.LoadSceneAsync (sceneString);
						} else {
							SceneManager.LoadScene (sceneString);
						}

					}
			 }));
	}

	//-- this is necessary for local demos
	private IEnumerable LoadSceneInBackground( string sceneString )
	{
		// LoadScene runs before the first yield, so nothing here happens in the background. This
		// iterator only runs if something enumerates it.
		SceneManager.LoadScene( sceneString );
		yield return null;
	}

	//-- LOAD THE CAR SCENE
	public void LoadCarScene()
	{
		//-- set the home scene so we can always get back to it
		ProModel.homeScene = SceneManager.GetActiveScene ().name;

		// Outside VR the description and confirm menu come first. In VR the scene loads at once
		// after the VR device is turned off.
		if (ActiveScreenManager.enableVR == false) {
		//-- show the description menu first planned for demos
			showDemoDescription(GameObject.Find ("IconCar").GetComponent<Image> (), "In-App Demo:\nMcLaren F1", "Start in the engine and explore every pipe, manifold and iterface.  Tour this vehicle in its entirety!", "Scenes/Free Models/CarScene", true);
		} else {
			// Loading the device named "None" turns VR rendering off before the demo scene opens.
			VRSettings.LoadDeviceByName ("None");
				SceneManager.LoadScene ("Scenes/Free Models/CarScene");
		}
	}

	//-- LOAD THE RESTUARANT SCENE
	public void LoadRestaurantScene()
	{
		ProModel.homeScene = SceneManager.GetActiveScene ().name;

		if (ActiveScreenManager.enableVR == false) {
		//-- show the description menu first planned for demos
			showDemoDescription (GameObject.Find ("IconRestaurant").GetComponent<Image> (), "In-App Demo:\nA Restuarant Walkthrough", "Visit this restaurant on the water.  Tour inside and on the patio.", "Scenes/Free Models/RestarauntScene", true);
		} else {
			VRSettings.LoadDeviceByName ("None");
				SceneManager.LoadScene ("Scenes/Free Models/RestarauntScene");
		}
	}


	//-- MARS SCENE USING UNITY CACHE ----- I'm using this only because it is a public endpoint that will suit the method
	public void LoadMarsScene()
	{
			//-- need to add google analytics here
			googleAnalytics.LogEvent ("Demo Mars", "Model "+SceneManager.GetActiveScene().name, "Select Demo", 2);
			// Analytics are logged before the network check below, so a run that stops for network
			// reasons is still counted.
			googleAnalytics.LogScreen ("Demo Mars");

			DownloadLink demoObj = new DownloadLink ();
			if (Application.platform == RuntimePlatform.Android) {
				// Each platform gets its own bundle link. Everything that is not Android gets the
				// iOS bundle.
				demoObj.link = "https://models.example/demos/mars/5846ce4637518_Android.unity3d";
			} else {
				demoObj.link = "https://models.example/demos/mars/5846ce4637518_iOS.unity3d";
			}
			// build_folder is also the name of the scene loaded once the bundle arrives, so it has
			// to match the scene name inside the bundle.
			demoObj.build_folder = "5846ce4637518";
			// Size in MB, used for the progress text; at progress 0.5 it reads "10 of 21 MB".
			demoObj.size = 21;
			
				/*--- distinguish the main scene from the gallery --- Still in development!! -------------*/
				//-- main scene
				if (SceneManager.GetActiveScene ().name == "Scenes/Main" || SceneManager.GetActiveScene ().name == "Main") {
						//-- show the loading canvas at the beginning of the load
							CanvasManager.getCanvasManager ().showLoadingCanvas ("Loading...");
				} else {
					//-- need these to log in case you run into an error and you are unable to return to the gallery
							LLoadingCanvas.SetActive (true);
				}
				

				//-- get the loading canvas control here
					LoadingCanvas loadingCanvas = LoadingCanvas.getLoadingCanvas ();
					
					// The title holds the model's attribution line; the network warnings below
					// write over it.
					loadingCanvas.setDownloadName ("Mars One Mission - Base by jdoe3d is licensed under CC Attribution");

					//-- make sure you don't start a download you don't have permission to complete!!
				if ((UserSettingsManager.findWifiType < 2 && UserSettingsManager.requestedWiFiType == 0) || UserSettingsManager.findWifiType < 0)
				{
					
					//-- if this model is not already in the cache, you won't be able to load it at this time... give the correct warning to the user
					if (!Caching.IsVersionCached (demoObj.link, 0)) {
						// Reached only when downloading is not allowed right now and the bundle is
						// not already cached; without this return the download would start anyway.
						if (UserSettingsManager.requestedWiFiType == 0) {
								loadingCanvas.setDownloadName ("Mars has not downloaded. Connect to Wi-Fi or allow Mobile Network Download.");
						} else {
								loadingCanvas.setDownloadName ("Mars has not downloaded. Connect either Wi-Fi or Mobile Network.");
						}
						return;
					}

				}

				//-- ready the syraria class
				SyraRia cad = new SyraRia ();

				// The first callback runs when the download ends and the second reports progress
				// from 0 to 1.
				StartCoroutine (cad.downloadFile (demoObj, (bool error, AssetBundle bundle) =>
												 {
							//-- error on the gallery side...but still okay
							if (error == true)
							{
								//-- show the cloud models canvas so the error can be seen
								CanvasManager.getCanvasManager().showCloudModels();
								// On failure the cloud models canvas is shown and the scene is
								// left unchanged.
								return;
							}

					
										//-- create the model data
					ProModelData modelData = new ProModelData();
					PositionData newPosition = new PositionData();
					// The camera start position is given as strings, because PositionData's fields
					// are strings.
					newPosition.x = "4.128732";
					newPosition.y = "67.36369";
					newPosition.z = "-8.706326";
					newPosition.ry = "0.6268238" ;

					modelData.sky_sphere = "FloorOnly";
					modelData.position = newPosition;
					modelData.speed = 1f;
					modelData.moveMode = "fly";
					modelData.lighting = 1f;
					modelData.height = 1.727f;
					modelData.showSettings = true;
					modelData.has_gallery = true;


					// Static, so the settings reach the Mars scene after the load; they must be
					// set before LoadSceneAsync is called.
					CloudTrackandMove.modelData = modelData;
										//-- load the downloaded model
										SceneManager.LoadSceneAsync (demoObj.build_folder);

										//-- raise the loading priority
										Application.backgroundLoadingPriority = ThreadPriority.High;


									},

				                       (float downloadProg) => {
										//-- main scene
									if (SceneManager.GetActiveScene ().name == "Scenes/Main" || SceneManager.GetActiveScene ().name == "Main") {					
										// The active scene is checked on every tick, and the
										// progress goes to whichever UI that scene shows.
										loadingCanvas.setDownloadProgress (downloadProg, demoObj.size);
									} 
									 	//-- scene anywhere else
									else {
										// Needs an object named "MarsPercentage" in the current
										// scene; Find returns null without one.
										GameObject textObj = GameObject.Find ("MarsPercentage");
										// The product is truncated to whole MB, so 0.99 of 21
										// shows "20 of 21 MB".
										textObj.GetComponent<Text> ().text = ((int)(downloadProg * demoObj.size)).ToString () + " of " + demoObj.size.ToString () + " MB";
									}

				                       }
				             ));



	}


	//-- LOAD THE TERRACE SCENE
	public void LoadTerraceDayScene()
	{
		//-- set the home scene so we can always get back to it
		ProModel.homeScene = SceneManager.GetActiveScene ().name;

		if (ActiveScreenManager.enableVR == false) {
		//-- show the description menu first planned for demos
			showDemoDescription(GameObject.Find ("IconTerrace").GetComponent<Image> (), "In-App Demo:\nApartment Terrace", "This apartment terrace has a view on top of the city.  See the fully rendered lights within environment.", "Scenes/Free Models/TerraceDayScene", true);
		} else {
			VRSettings.LoadDeviceByName ("None");

			//-- load the model
			SceneManager.LoadScene ("Scenes/Free Models/TerraceDayScene");

		}
	}



	// LOAD THE CYLENOR SCENE
	public void LoadCylenorScene()
	{

		//-- set the home scene so we can always get back to it
		ProModel.homeScene = SceneManager.GetActiveScene ().name;

		if (ActiveScreenManager.enableVR == false) {
		//-- show the description menu first planned for demos
			showDemoDescription(GameObject.Find ("IconArthur").GetComponent<Image> (), "Interactive Walkthrough\n2-Story Residential House", "From 2D drawing to 3D model.  A virtual house to walk through and modify with your preferences.", "HomeDesigner/Scenes/HD_Cylenor_Arthur", true);
		
		} else {
			VRSettings.LoadDeviceByName ("None");
				SceneManager.LoadScene ("HomeDesigner/Scenes/HD_Cylenor_Arthur");

		}

	}

	// LOAD THE HATCHER SCENE
	public void LoadHatcherScene()
	{

		//-- set the home scene so we can always get back to it
		ProModel.homeScene = SceneManager.GetActiveScene ().name;

		if (ActiveScreenManager.enableVR == false) {
		//-- show the description menu first planned for demos
			showDemoDescription(GameObject.Find ("IconHatcher").GetComponent<Image> (), "In-App Demo:\nBirch Hollow Elm Court", "From 2D drawing to 3D model.  A virtual house to walk through and modify", "HomeDesigner/Scenes/HD_Hatcher", true);
		
		} else {
			VRSettings.LoadDeviceByName ("None");
				SceneManager.LoadScene ("HomeDesigner/Scenes/HD_Hatcher");

		}

	}


	//-- LOAD THE ARCHIVIZ SCENE
	public void LoadArchViz1Scene()
	{

		//-- set the home scene so we can always get back to it
		ProModel.homeScene = SceneManager.GetActiveScene ().name;

		if (ActiveScreenManager.enableVR == false) {
		//-- show the description menu first planned for demos
			showDemoDescription(GameObject.Find ("IconArchViz1").GetComponent<Image> (), "In-App Demo:\nFarnsworth House", "This famous architectural and artistic landmark was designed by Mies van der Rohe in 1945 and is one of his many contributions to the design world. This house is an American icon and represents the modern movement of contrasting the sleek against the organic environment around. Minimal structure and glass walls creates a connection to nature without mimicking it. \n\nThis model has 6 light sources (including the sun) and 9 reflective probes that make this model look beautifully photorealistic.", "Scenes/Free Models/ArchViz1Scene", true);
		} else {
			VRSettings.LoadDeviceByName ("None");
				SceneManager.LoadScene ("Scenes/Free Models/ArchViz1Scene");
		}
	}


	/*-------------------- ALLOW THE USER TO ADD A 2D PROJECT FILE, EITHER PDF OR IMAGE---------------------*/
	public void LoadProjects2dScene()
	{

		SceneManager.LoadScene ("Scenes/Projects2D");

	}

	//-- THIS FUNCTION LOADS THE GALLERY SCENE
	public void LoadGalleryScene()
	{
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.autorotateToPortrait = true;
			//-- in the future, make sure you are loading a gallery scene that makes sense and looks pleasing
			SceneManager.LoadScene ("Scenes/Gallery");
	}


	/*-------------------- THIS FUNCTION LOADS THE FAVORITES SCENE---------------------*/
	public void LoadFavoritesScene()
	{
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.autorotateToPortrait = true;
			SceneManager.LoadScene ("Scenes/FavoritesScene");
	}

	/*-------------------- THIS FUNCTION LOADS THE SHARES SCENE---------------------*/
	public void LoadSharesScene()
	{
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.autorotateToPortrait = true;
			SceneManager.LoadScene ("Scenes/SharesScene");
	}

	/*-------------------- THIS FUNCTION LOADS THE PROJECTS SCENE---------------------*/
	public void LoadProjectsScene()
	{
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.autorotateToPortrait = true;
			SceneManager.LoadScene ("Scenes/ProjectsScene");
	}


	// The bundle of the custom scene loaded last; a new load unloads it first.
	static AssetBundle customBundle;

	//--- THIS FUNCTION LOADS THE CUSTOM SCENE WITH THE BUILD FOLDER -------------------------
	public void LoadCustomScene(string buildfolder)
	{

			//-- to load on mobile devices and PC...
			string fileName = ModelCacheManager.modelStorageLocation + "/" + buildfolder + ".imrz";


				// The custom bundle loaded before is unloaded first, so only one stays loaded and
				// the same file can be loaded again.
				if (customBundle != null) customBundle.Unload (false);
				customBundle = AssetBundle.LoadFromFile (fileName);

			// Loading a scene by the build folder name only works because the bundle loaded above
			// holds a scene of that name.
			SceneManager.LoadSceneAsync (buildfolder);
			
		
	}

	//--- THIS FUNCTION LOADS THE CUSTOM SCENE WITH THE BUILD FOLDER
		public void LoadCustomScene(byte[] array, string buildfolder)
		{
		
		
		//-- asset bundle now needs to load pulled from cloud
		if (customBundle != null) customBundle.Unload (false);
		customBundle = AssetBundle.LoadFromMemory (array);

		// The bundle loaded above must hold a scene named buildfolder, or this load fails.
		SceneManager.LoadScene (buildfolder);
		
		
	}

	public static IEnumerator LoadFileAsync(string file, string buildFolder)
	{
		// The scene load starts only after the bundle has finished loading, because the scene
		// comes from that bundle.
		if (customBundle != null) customBundle.Unload (false);
		AssetBundleCreateRequest req = AssetBundle.LoadFromFileAsync (file);
		yield return req;
		customBundle = req.assetBundle;

		AsyncOperation op = SceneManager.LoadSceneAsync (buildFolder);
		yield return op;

	}

	//-- THIS FUNCTION CANCELS THE DOWNLOAD IN PROGRESS AND CONTINUES IN THE APP
	public void cancelDownload()
	{
		//-- stop the download
		SyraRia.cancelDownload ();
		
		//-- hide the loading canvas
		LLoadingCanvas.SetActive (false);
	}

	//-- THIS FUNCTION TELPORTS US TO THE VISIT THE GALLERY IF THE CORRECT WIFI CONDITIONS CAN BE MET
	public void visitTheGallery()
	{
				//-- get the wifi status
				MorePanelManager.getWiFiStatus ();

				// A negative wifi type means no connection. Below 2 with requested type 0 means
				// mobile data only, which the settings do not allow.
				if (UserSettingsManager.findWifiType < 0) {
					GameObject.Find ("VisitTheGalleryText").GetComponent<UnityEngine.UI.Text> ().text = "Please, connect to the internet to view the VR Gallery.";
				} else if (UserSettingsManager.findWifiType < 2 && UserSettingsManager.requestedWiFiType == 0) {
					GameObject.Find ("VisitTheGalleryText").GetComponent<UnityEngine.UI.Text> ().text = "Please, connect to Wifi or update your settings to allow Mobile Data Carrier downloading.";
				} else {


					//-- need to add google analytics here
					googleAnalytics.LogEvent ("Demo button Gallery", "Model " + SceneManager.GetActiveScene ().name, "Select Gallery button", 3);

				//-- make sure the channeldropdown is on all the assets rather than the favorites
					GameObject.Find ("ChannelsDropdown").GetComponent<Dropdown>().value = 0;

				}


	}

	//-- wait until the user has made a selection in the confirm menu
	private IEnumerator WaitForMenuConfirm(System.Action<bool> done)
	{
		// Polls the static flag once per frame and never times out, so it waits until the confirm
		// menu sets madeSelection.
		while(!ConfirmSelectionMenu.madeSelection)
			yield return null;
		
		// done is always passed true, so callers read ConfirmOn to find out what the user chose.
		done(true);
	}


	

	/*----------------------------------------------SEND A LOADING MESSAGE ---------------------------------------------*/
	private void showLoadingMessage(string message)
	{
		// Only one loading prefab may exist at a time, because the lines below find it by type and
		// by its clone name.
		Object.Instantiate(Resources.Load("UX/LoadingModelPrefab", typeof(GameObject))); //-- send a loading message in its place

		//-- make it a modal prefab
		Object.FindObjectOfType<SetUXPrefabSize> ().modalType = 0; //-- turn it into a small modal popup


		GameObject loadingModal = GameObject.Find ("LoadingModelPrefab(Clone)");

		//-- set the parent to home
		loadingModal.transform.SetParent (GameObject.Find ("Home").transform);

		//-- get the text component and grab the menu text
		GameObject textGO = GameObject.Find ("loadingMessage");
		textGO.GetComponent<Text> ().text = message; //-- set the main message title



		//-- set scale
		loadingModal.transform.localScale = new Vector3 (1, 1, 1);
	}


}
