using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.VR; //-- we need this for all of the VR settings!
using DarModal;


//--- THIS CLASS WILL OPEN THE LOCAL ASSET BUNDLES AND ONLY IS AVAILABLE ON MOBILE
public class LoadingModelManager : MonoBehaviour
{

	//--- INPUTS:
	//-- TThe loading canvas
	public GameObject LLoadingCanvas;

	//-- Loading Modal menu prefab
	[SerializeField]
	private GameObject chooseLoadingCanvas;


	//-- Loading modal you can't continue due to size menu prefab
	[SerializeField]
	private GameObject largeModelSizeCanvas;


	/// <summary>
	/// These three objects belong to the loading scene. They are turned off once the model scene
	/// has its own camera.
	/// </summary>
	[SerializeField]
	private GameObject LoadingMainCanvas;

	[SerializeField]
	private GameObject LoadingMainCamera;

	[SerializeField]
	private GameObject LoadingEventSystem;

	//-- size of the model being loaded, in MB
	private float loadingFilesizeMB;

	/// <summary>
	/// Builds the description menu from ProModel.clickedModelData and ProModel.clickedModelImage,
	/// so both must be set before this scene loads.
	/// </summary>
	private void Start()
	{

		//-- create the description menu so we know the exact percentage of
		//-- loading that is completed during this process - - - ---
		Object.Instantiate(Resources.Load("Menus/DescriptionCanvas", typeof(GameObject))); 

		//-- disables the back button until the data is ready
		GameObject.Find ("DescBackButton").GetComponent<UnityEngine.UI.Button> ().interactable = false; 

		//-- this is a description menu for the villa demo
		GameObject descCanvas = GameObject.Find ("DescriptionCanvas(Clone)");
		GameObject descriptionMenuText = GameObject.Find ("DescriptionMenuText");
		GameObject descriptionTitle = GameObject.Find ("DescriptionTitle");
		GameObject descriptionThumbnail = GameObject.Find ("DescriptionThumbnail");

		//-- enable the canvas
		descCanvas.GetComponent<Canvas> ().enabled = true;

		//-- set the parent to home
		descCanvas.transform.SetParent (GameObject.Find ("Home").transform);
		descCanvas.transform.localScale = new Vector3 (1, 1, 1);
		descCanvas.transform.localPosition = new Vector3 (0, 0, 0);

		//-- get the rect height of the scroll bg area so you can fill the screen
		GameObject scroll_bg = GameObject.Find ("ScrollList");
		// Same size as the scroll list, plus 110 units of height.
		descCanvas.GetComponent<RectTransform> ().sizeDelta = new Vector2 (scroll_bg.GetComponent<RectTransform> ().rect.width, scroll_bg.GetComponent<RectTransform> ().rect.height + 110);

		//-- set the description menu thumbnail to the one in the background
		descriptionThumbnail.GetComponent<Image> ().sprite = ProModel.clickedModelImage.sprite; 

		//-- set the thumbnail again 
		descriptionThumbnail.GetComponent<Image> ().sprite = GameObject.Find ("DescriptionThumbnail").GetComponent<Image> ().sprite;


		//-- set the title and body of the text
		descriptionTitle.GetComponent<UnityEngine.UI.Text> ().text = ProModel.clickedModelData.upload_name; 
		// The title and body come straight from the clicked model, so empty strings leave both
		// texts blank.
		descriptionMenuText.GetComponent<UnityEngine.UI.Text> ().text = ProModel.clickedModelData.description;
	
		Debug.Log ("Auto Holder   :   "+ProModel.galleryScrollPosition);
		Debug.Log (" Holder Position  :   "+GameObject.Find ("GalleryModelHolder").transform.localPosition);

		//-- latch selections to off
		DescriptionManager.favSelectionsOn = false;

		//-- start download the asset bundle
		downloadModel(ProModel.clickedModelData);
	}

	//--- Download the selected model and build folder
	public void downloadModel(ProModelData model)
	{

		/*--------------------------------------------------THE LOADING CANVAS PHASE--------------------------------------------------*/
		//-- show the loading canvas at the beginning of the load
		showLoadingCanvas ("Loading...");

		//-- Download and cancel button
		SyraRia cad = new SyraRia ();

		//-- get the loading canvas control here
		LoadingCanvas loadingCanvas = LoadingCanvas.getLoadingCanvas();

		//-- update the loading canvas title with the name of the model
		loadingCanvas.setDownloadName (model.upload_name);

		//--------------------------------------------------THE DOWNLOADING PHASE--------------------------------------------------
		Debug.Log(model.id);
		Debug.Log(model.build_folder);

		// Asks for the download link first; the file download is only started inside this
		// callback.
		StartCoroutine (cad.getDownloadLinkForID (model.id, model.build_folder, (DownloadLink downloadLink) => {

			/* ======= when there is no download link but you are still connected in some way - error scenarios ============= */
			if (string.IsNullOrEmpty (downloadLink.link))
			{
				//-- hide the loading canvas if there is an error
				LLoadingCanvas.SetActive (false);
				GameObject.Find ("DescBackButton").GetComponent<UnityEngine.UI.Button> ().interactable = true;
				return;
			}


			//-- early check the size of this file and coerce the user back to the gallery if the file is too large

			loadingFilesizeMB = (float)downloadLink.size / 1000000;

			// downloadLink.size is in bytes, converted with decimal MB: 250,000,000 bytes gives 250 MB.
			Debug.Log ("filesize   " + loadingFilesizeMB);
			//--- reset the confirm menus
			ConfirmSelectionMenu.madeSelection = false;
			// All three confirm flags are reset so the size warning below starts from a fresh
			// answer.
			ConfirmSelectionMenu.ConfirmOn = false;
			ConfirmSelectionMenu.dontShowAgain = false;

			//--- If the file size is too large, about 400
			if (loadingFilesizeMB > 400)
			{
				//-- hide the loading canvas
				LLoadingCanvas.SetActive(false);


				//-- show the big size warning overlay
				largeModelSizeCanvas.SetActive(true);

					// Whatever the user answers, nothing is downloaded from this path.
					StartCoroutine (WaitForMenuConfirm((bool done) =>
					{
						//-- if the download is between 400 and when your device thinks it is too big for your device...

						//-- Or  if you'd like to go for ahead with the download (even if the device isn't tech supported
						if (ConfirmSelectionMenu.ConfirmOn)
						{
							largeModelSizeCanvas.SetActive (false);

							largeModelSizeCanvas.SetActive (false);
							LLoadingCanvas.SetActive (false);
						}
						GameObject.Find ("DescBackButton").GetComponent<UnityEngine.UI.Button> ().interactable = true;
					}));	

				// Models over 400 MB stop here.
				return;
			}

			//--- otherwise download the model
			StartCoroutine(cad.downloadFile(downloadLink, (bool error, AssetBundle bundle) => {

				//-- if there is an error, hide the loading canvas and go back to the gallery
				if (error == true)
				{
					//-- hide the loading canvas
					LLoadingCanvas.SetActive(false);
					// On error the loading canvas hides and the scene stays unchanged.
					GameObject.Find ("DescBackButton").GetComponent<UnityEngine.UI.Button> ().interactable = true;
					return;
				}



				// These statics must be set before the model scene loads, because that scene reads
				// them for the companion-device sync.
				loadingCanvas.setDownloadName("Please Wait");

				//-- start the needed processes for synching with the android tv device
				LoadingCanvas.loadingOn = true;
				CloudTrackandMove.modelData = model;
				CloudTrackandMove.SkySphere = model.sky_sphere;
				NetworkManager.currentFileID = model.id;


				//- load the model
			StartCoroutine(LoadTheModel(model.build_folder));

			}, (float downloadProg) => {

				//-- supply the correct approximation of download progress
				loadingCanvas.setDownloadProgress(downloadProg, loadingFilesizeMB);
			}));

		}));
	}

	//--- THIS COROUTINE LOADS THE MODEL SCENE
	private IEnumerator LoadTheModel(string modelBuildFolder)
	{

		//-- add back in the loading canvas from the last page
		LLoadingCanvas.SetActive (true);

		//-- fill the screen on log in to the next scene
		LoadingCanvas loadingCanvas = LoadingCanvas.getLoadingCanvas();
		// The progress bar is shown as full while the scene loads.
		loadingCanvas.setDownloadProgress(.999f, loadingFilesizeMB);

		//-- send loading message through here as well
		showLoadingMessage("Loading the demo.  Please Wait.");



		//-- load the scene
		SceneManager.LoadScene (modelBuildFolder, LoadSceneMode.Additive);
		// Yields once so the scene load can take effect before the camera search below.
		yield return null;

		// Waits frame by frame with no timeout until an active object named "Main Camera" exists.
		while(!GameObject.Find ("Main Camera")) {
			Debug.Log ("No Camera");
			yield return null;
		}

		Debug.Log ("MAIN CAMERA");

		// Loading objects are hidden only after the model camera exists, so the screen never goes
		// blank in between.
		HideLoadingMenus ();



	}


	private void HideLoadingMenus()
	{
		LoadingMainCanvas.SetActive(false); 
		LoadingMainCamera.SetActive(false); 
		LoadingEventSystem.SetActive(false);

		Debug.Log ("HIDE MENUS");
	}


	//	 SHOW SIZE ONLY ONCE!!
	private IEnumerator WaitForMenuConfirm(System.Action<bool> done)
	{
		// Polls each frame until a confirm menu sets madeSelection; it never times out.
		while(!ConfirmSelectionMenu.madeSelection)
			yield return null;
		
		done(true);
	}

	/*---------------------------------------PUBLIC FUNCTIONS ----------------------------------------------------*/
	//- function to load the loading canvas - - - - ---
	public void showLoadingCanvas(string loadingText)
	{
		LLoadingCanvas.SetActive(true);
		LLoadingCanvas.GetComponentInChildren<UnityEngine.UI.Text>().text = loadingText;
	}


	//-- THIS FUNCTION CANCELS THE DOWNLOAD IN PROGRESS AND CONTINUES IN THE HOME SCENE
	public void cancelDownload()
	{
		Debug.Log ("Start Cancel");

		//-- I think I have to use start coroutine here... since I need the object to exist, also it wants to destroy!, keeps them all alive
		SyraRia cad = new SyraRia ();
		// A coroutine is started on this object so the dispose wait runs on something that lives
		// on.
		StartCoroutine (cad.WaitForDispose ());


		//-- stop the download
		SyraRia.cancelDownload ();

		//-- return to ...
		ProModel.fromModel = true;
		// Relies on ProModel.homeScene being set before the model load began.
		SceneManager.LoadScene (ProModel.homeScene);

		Debug.Log ("Load Scene");

		//-- hide the loading canvas
		LLoadingCanvas.SetActive (false);
	}

	//-- send a loading message - this is still in development
	private void showLoadingMessage(string message)
	{
		Object.Instantiate(Resources.Load("UX/LoadingModelPrefab", typeof(GameObject))); //-- send a loading message in its place

		//-- make it a modal prefab
		Object.FindObjectOfType<SetUXPrefabSize> ().modalType = 0; //-- turn it into a small modal popup


		GameObject loadingModal = GameObject.Find ("LoadingModelPrefab(Clone)");

		//-- set the parent to home
		loadingModal.transform.SetParent (GameObject.Find ("Home").transform);

		//-- get the text component and grab the menu text
		GameObject textGO = GameObject.Find ("loadingMessage");
		textGO.GetComponent<Text> ().text = message; //-- set the main message title

		loadingModal.transform.localScale = new Vector3 (1, 1, 1);
	}




}
