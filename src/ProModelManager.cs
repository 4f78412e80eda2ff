/*
 * Fills a page of model slots in the scene from one of four cloud lists, chosen by loadAPIType,
 * and opens a chosen model by downloading it and loading its scene. Each load finds and clears the
 * slots and fetches the list. On success it writes that list to a per-source JSON cache, and on
 * failure it reads that cache instead, then sorts, pages and inserts the rows. Page and sort state
 * are static, so they carry over between sources, and the paging buttons and the sort toggle
 * change them and then reload the current source. Downloads and deletes open confirm menus and
 * wait on the shared ConfirmSelectionMenu flags, which are cleared before each wait.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.Collections;
using System.Linq;

public class ProModelManager : ModelManager
{
	/// <summary>
	/// Holds the scene slots in name order, with slot i showing row i of the current page. It is
	/// null until findProModels runs, and each load calls findProModels before resetProModels.
	/// </summary>
	private ProModel[] proModelGameObjectsArray;

	/// <summary>
	/// Holds the full list of the source loaded last, before sorting and paging, and nextPage and
	/// prevPage page it again. It is null after an empty answer that did not fail.
	/// </summary>
	private ProModelData[] proModelDataArray;

	[SerializeField]
	private GameObject deleteConfirmCanvas;
	[SerializeField]
	private GameObject cloudModelsCanvas;
	[SerializeField]
	private GameObject chooseLoadingCanvas;
	[SerializeField]
	private GameObject largeModelSizeCanvas;

	/// <summary>
	/// Holds the size in MB of the current download, set from the link and read again by the
	/// progress callback.
	/// </summary>
	private float loadingFilesizeMB;

	// 0 means load all models from all_models database
	// 1 means load all models from favs database
	// 2 means load all models from shares database
	// 3 means load all models from projects database
	public int loadAPIType = APITypeEnum.Projects;

	private static int sortType = 1; // 0 sorts by name, 1 by date

	// IF CHANGE NUMBER BELOW MUST UPDATE PREFABS
	private int modelsPerPage = 4; // Number of pro models per page

	[SerializeField]
	private Button sortTypeButton;
	[SerializeField]
	private Text sortTypeText;
	[SerializeField]
	private Button nextPageButton;
	[SerializeField]
	private Button prevPageButton;
	[SerializeField]
	private Text maxPageText;
	[SerializeField]
	private Text pageText;

	/// <summary>
	/// Because it is static, the page carries over between sources, and pageRows clamps it to the
	/// list being shown, e.g. page 3 becomes page 1 for a list of 4 rows.
	/// </summary>
	private static int pageNum = 1;
	/// <summary>
	/// Only pageRows sets this, and only when the list spans more than one page, so with
	/// modelsPerPage rows or fewer it keeps its earlier value.
	/// </summary>
	private static int maxPageNum = 1;

	public ProModelManager()
	{

	}

	private void OnEnable()
    {
		LoadingCanvas.loadingOn = false;
	}

	/// <summary>
	/// Slots are ordered by GameObject name, so slot i is the i-th name in that order. The count
	/// found must cover modelsPerPage slots or insertProModels runs past the array.
	/// </summary>
	private void findProModels()
    {
		proModelGameObjectsArray = FindObjectsOfType<ProModel>();
		proModelGameObjectsArray = proModelGameObjectsArray.OrderBy(go => go.name).ToArray();
	}

	public static ProModelManager getProModelManager()
	{
		return FindObjectOfType<ProModelManager>();
	}

	public ProModelData[] getProModelDataArray()
    {
		return proModelDataArray;
    }

	public void cancelDownload()
    {
		SyraRia.cancelDownload();
		// An email longer than one character leads back to the cloud list, and any other email
		// leads to the demo list.
		if(SyraRia.getUserEmail().Length >1)
		CanvasManager.getCanvasManager().showCloudModels();
		else CanvasManager.getCanvasManager().showDemoModels();
	}

	public void loadProModels()
    {
		// A value of 0 loads the full list, and values outside 0 to 3 load nothing and leave the
		// slots as they are.
		if (loadAPIType == 0)
			loadProModelsAll();
		else if (loadAPIType == APITypeEnum.Favorites)
			loadProModelsFavs();
		else if (loadAPIType == APITypeEnum.Shares)
			loadProModelsShares();
		else if (loadAPIType == APITypeEnum.Projects)
			loadProModelsProjects();
	}

	public void loadProModelsAll()
    {
		findProModels();
		resetProModels();

		Debug.Log("Trying...");
        // With no token, the slots stay cleared and no request is sent.
        if (SyraRia.getApiToken() == null || SyraRia.getApiToken().Length < 1)
            return;
		Debug.Log("RELOADING PRO MODELS");

		Debug.Log("1.) Retriving Pro Models From Cloud...");
		SyraRia syraRia = new SyraRia();

		StartCoroutine(
			syraRia.getModels((models, json, code, failed) =>
			{
				// On an unauthorized answer this source logs out and returns to the home scene,
				// while the other three sources only log out.
				if (code == 401)
				{
					FindObjectOfType<AccountManager>().LogoutButtonPressed();
					SceneLoader.getSceneLoader().showHome();
					return;
				}

				// A null list without a failure means the account has no models, so the list is
				// cleared and paging then has nothing to show.
				if (models == null && !failed)
				{
					Debug.Log("There are no models in your account!");
					proModelDataArray = null;
					resetProModels();
					return;
				}

				if (models == null && failed)
				{
					Debug.Log("No internet was found... Loading Models From Cache");
					proModelDataArray = JsonConvert.DeserializeObject<ProModelData[]>(ModelCacheManager.getModelJson("promodel"));
				}

				// Any answer, an empty array included, replaces the list and the cache.
				if (models != null)
				{
					Debug.Log("Models were found. Writing to file for offline use.");
					proModelDataArray = models;
					var converted_json = JsonConvert.SerializeObject(proModelDataArray);
					ModelCacheManager.writeModelJson(converted_json, "promodel");
					Debug.Log(converted_json);
				}

				// This catches an empty answer as well as a missing or empty cache, and the slots
				// stay cleared.
				if (proModelDataArray == null || proModelDataArray.Length == 0)
				{
					resetProModels();
					return;
				}

				insertProModels(proModelDataArray);
			})
		);

	}

	// share load
	public void loadProModelsShares()
	{
        // Any objects with these clone names are destroyed before the slots are refilled.
        GameObject noShare = GameObject.Find("NoSharesPrefab(Clone)");
		if (noShare != null)
        {
			Destroy(noShare);
        }
		GameObject noGuestShare= GameObject.Find("GuestSharesPrefab(Clone)");
		if (noGuestShare != null)
		{
			Destroy(noGuestShare);
		}
		findProModels();
		resetProModels();

		Debug.Log("Trying...");


		Debug.Log("favs      : " + UserSettingsManager.userRole);

		// Shares and favorites need a role of at least 1, and projects need at least 2, e.g. role
		// 1 sees shares but not projects.
		if (UserSettingsManager.userRole < 1)
			return;

		//load Shares Data For LOGGED Users
		Debug.Log("RELOADING PRO MODELS");

		Debug.Log("1.) Retriving Pro Models From Cloud...");
		SharesAPI sharesAPI = SharesAPI.createSharesAPI();


		StartCoroutine(
			sharesAPI.GetModels((models, json, code, failed) =>
			{

				if (code == 401)
				{
					Debug.Log("\n\n\nSHARES  unauthorized\n\n\n");
					FindObjectOfType<AccountManager>().LogoutButtonPressed();
					Debug.Log("\n\n401 ERROR CODE\n\n");
					return;
				}

				if (models == null && !failed)
				{
					Debug.Log("There are no models in your account!");
					proModelDataArray = null;
					resetProModels();
					return;
				}
				if (models == null && failed)
				{
					Debug.Log("No internet was found... Loading Models From Cache");
					proModelDataArray = JsonConvert.DeserializeObject<ProModelData[]>(ModelCacheManager.getModelJson("share"));
				}

				if (models != null)
				{
					Debug.Log("Models were found. Writing to file for offline use.");
					proModelDataArray = models;
					var converted_json = JsonConvert.SerializeObject(proModelDataArray);
					ModelCacheManager.writeModelJson(converted_json, "share");
					Debug.Log(converted_json);
				}

				if (proModelDataArray == null || proModelDataArray.Length == 0)
				{
					Debug.Log("There are no models in proModelDataArray!");
					resetProModels();
					return;
				}
				insertProModels(proModelDataArray);
				Debug.Log("done loading proj");
			})
		);

	}
	// Projects load
	public void loadProModelsProjects()
    {
		findProModels();
		resetProModels();

		Debug.Log("Trying...");


		Debug.Log("favs      : " + UserSettingsManager.userRole);

		if (UserSettingsManager.userRole <= 1)
			return;

		//load Project Data For LOGGED Users
		Debug.Log("RELOADING PRO MODELS");

		Debug.Log("1.) Retriving Pro Models From Cloud...");
		ProjectsAPI projectsAPI = ProjectsAPI.createProjectsAPI();


		StartCoroutine(
			projectsAPI.GetModels((models, json, code, failed) =>
			{

				if (code == 401)
				{
					Debug.Log("\n\n\nPROJECTS  unauthorized\n\n\n");
					FindObjectOfType<AccountManager>().LogoutButtonPressed();
					Debug.Log("\n\n401 ERROR CODE\n\n");
					return;
				}

				// Unlike the shares and all-models loads, this branch does not reset the slots,
				// which stay cleared from the reset before the request.
				if (models == null && !failed)
				{
					Debug.Log("There are no models in your account!");
					proModelDataArray = null;
					return;
				}
				// On failure the projects last cached under "project" are shown.
				if (models == null && failed)
				{
					Debug.Log("No internet was found... Loading Models From Cache");
					proModelDataArray = JsonConvert.DeserializeObject<ProModelData[]>(ModelCacheManager.getModelJson("project"));
				}

				if (models != null)
				{
					Debug.Log("Models were found. Writing to file for offline use.");
					proModelDataArray = models;
					var converted_json = JsonConvert.SerializeObject(proModelDataArray);
					ModelCacheManager.writeModelJson(converted_json, "project");
					Debug.Log(converted_json);
				}

				if (proModelDataArray == null || proModelDataArray.Length == 0)
				{
					Debug.Log("There are no models in proModelDataArray!");
					resetProModels();
					return;
				}
				insertProModels(proModelDataArray);
				Debug.Log("done loading proj");
			})
		);
	}
	// fav load
	public void loadProModelsFavs()
    {
		findProModels();
		resetProModels();

		Debug.Log("Trying...");


		Debug.Log("favs      : " + UserSettingsManager.userRole);
		
		if (UserSettingsManager.userRole < 1)
			return;

		//load Favorites Data For LOGGED Users
		Debug.Log("RELOADING PRO MODELS");

		Debug.Log("1.) Retriving Pro Models From Cloud...");
		FavoritesAPI favoritesAPI = FavoritesAPI.createFavoritesAPI();

		StartCoroutine(
			favoritesAPI.GetModels((models, json, code, failed) =>
			{

				if (code == 401)
				{
					Debug.Log("\n\n\nFAVORTIES  unauthorized\n\n\n");
					FindObjectOfType<AccountManager>().LogoutButtonPressed();
					Debug.Log("\n\n401 ERROR CODE\n\n");
					return;
				}

				if (models == null && !failed)
				{
					Debug.Log("There are no models in your account!");
					proModelDataArray = null;
					return;
				}

				if (models == null && failed)
				{
					Debug.Log("No internet was found... Loading Models From Cache");
					proModelDataArray = JsonConvert.DeserializeObject<ProModelData[]>(ModelCacheManager.getModelJson("favorite"));
				}

				if (models != null)
				{
					Debug.Log("Models were found. Writing to file for offline use.");
					proModelDataArray = models;
					var converted_json = JsonConvert.SerializeObject(proModelDataArray);
					ModelCacheManager.writeModelJson(converted_json, "favorite");
					Debug.Log(converted_json);
				}

				if (proModelDataArray == null || proModelDataArray.Length == 0)
				{
					Debug.Log("There are no models in proModelDataArray!");
					resetProModels();
					return;
				}
				insertProModels(proModelDataArray);
				Debug.Log("done loading proj");
			})
		);

	}

    public override void downloadModel(ProModel model)
    {
        SyraRia syraRia = new SyraRia();
		CanvasManager.getCanvasManager().showLoadingCanvas("Loading...");
		LoadingCanvas loadingCanvas = LoadingCanvas.getLoadingCanvas();
		loadingCanvas.setDownloadName(model.getProModelData().upload_name);

		StartCoroutine(
			syraRia.getDownloadLinkForID(model.getProModelData().id, model.getProModelData().build_folder, (DownloadLink downloadLink) =>
			{
				// An empty link ends the attempt and returns to the cloud list without downloading
				// anything.
				if (string.IsNullOrEmpty(downloadLink.link))
				{
					CanvasManager.getCanvasManager().showCloudModels();
					return;
				}
				// Converts bytes to MB, e.g. 450,000,000 gives 450, which is over 400 and only
				// shows the large-model warning. A size of 50,000,000 gives 50 and leads to the
				// loading choice, while exactly 400, or 20 or less, loads at once.
				loadingFilesizeMB = downloadLink.size / 1000000.0F;
				Debug.Log("filesize   " + loadingFilesizeMB);
				// The flags are cleared before any menu opens, so WaitForMenuConfirm waits for a
				// new answer and not an earlier one.
				ConfirmSelectionMenu.madeSelection = false;
				ConfirmSelectionMenu.ConfirmOn = false;
				ConfirmSelectionMenu.dontShowAgain = false;
				if (loadingFilesizeMB > 400)
				{
					largeModelSizeCanvas.SetActive(true);
					cloudModelsCanvas.GetComponent<Canvas>().enabled = false;

					// Only a confirm hides the warning and reopens the cloud list, and the
					// download does not start on either answer.
					StartCoroutine(WaitForMenuConfirm((obj2) =>
					{
						if (ConfirmSelectionMenu.ConfirmOn)
						{
							largeModelSizeCanvas.SetActive(false);
							cloudModelsCanvas.GetComponent<Canvas>().enabled = true;
							CanvasManager.getCanvasManager().showCloudModels();
						}
					}));
					return;
				}


				// Progress goes to the loading canvas along with the size in MB, and an error
				// returns to the cloud list.
				StartCoroutine(syraRia.downloadFile(downloadLink, (error, bundle) =>
				{
					if (error)
					{
						CanvasManager.getCanvasManager().showCloudModels();
						return;
					}
					loadingCanvas.setDownloadName("Please Wait");
					loadingCanvas.loadingMessageText.gameObject.SetActive(true);
					LoadingCanvas.loadingOn = true;
					// The model's image, sky sphere, data and ID go into shared static fields
					// before any scene load starts.
					GameObject.Find("DomeImage").GetComponent<Image>().sprite = model.VRGalleryImage.sprite;
					Debug.Log(model.getProModelData().build_folder);

					CloudTrackandMove.SkySphere = model.getProModelData().sky_sphere;
					CloudTrackandMove.modelData = model.getProModelData();

					NetworkManager.currentFileID = model.getProModelData().id;
					// When the saved preference is "true", dontShowAgain is set, and the loading
					// choice menu below is skipped.
					if (PlayerPrefs.GetString("dontshowloading") == "true")
					{
						ConfirmSelectionMenu.dontShowAgain = true;
					}
					Debug.Log("PREF   :  " + PlayerPrefs.GetString("dontshowloading"));

					// Only sizes strictly between 20 and 400 MB let the user choose. Smaller
					// files, and exactly 400, load asynchronously with high background priority.
					if (loadingFilesizeMB < 400 && loadingFilesizeMB > 20)
					{
						chooseLoadingCanvas.SetActive(true);
						cloudModelsCanvas.GetComponent<Canvas>().enabled = false;
						if (ConfirmSelectionMenu.dontShowAgain)
						{
							SceneManager.LoadScene(model.getProModelData().build_folder);
							chooseLoadingCanvas.SetActive(false);
							cloudModelsCanvas.GetComponent<Canvas>().enabled = true;
						}
						else
						{
							StartCoroutine(WaitForMenuConfirm((obj2) =>
							{
								if (ConfirmSelectionMenu.ConfirmOn)
								{
									if (ConfirmSelectionMenu.dontShowAgain)
									{
										// Saving the choice makes later downloads in this size
										// range load without showing the menu.
										PlayerPrefs.SetString("dontshowloading", "true");
										PlayerPrefs.Save();
										Debug.Log("SET PREF   :  " + PlayerPrefs.GetString("dontshowloading"));
									}

									SceneManager.LoadScene(model.getProModelData().build_folder);
								}
								else CanvasManager.getCanvasManager().showCloudModels();
								chooseLoadingCanvas.SetActive(false);
								cloudModelsCanvas.GetComponent<Canvas>().enabled = true;
							}));
						}
					}
					else
					{
						SceneManager.LoadSceneAsync(model.getProModelData().build_folder);
						Application.backgroundLoadingPriority = ThreadPriority.High;
						chooseLoadingCanvas.SetActive(false);
						cloudModelsCanvas.GetComponent<Canvas>().enabled = true;
					}

				},
				(downloadProg) =>
				{
					loadingCanvas.setDownloadProgress(downloadProg, loadingFilesizeMB);
				}));



			})
		);
    }

	/// <summary>
	/// Polls once per frame until madeSelection is set, then calls done with true. Callers ignore
	/// that value and read ConfirmOn to get the answer.
	/// </summary>
	private IEnumerator WaitForMenuConfirm(System.Action<bool> done)
	{
		// wait until the user has answered the confirm menu
		while (!ConfirmSelectionMenu.madeSelection) { yield return null; }
		done(true);
	}

	public override void deleteProModel(ProModel model)
    {
		// Clears the shared flags so that the wait below ends only on a new answer.
		ConfirmSelectionMenu.madeSelection = false;
		ConfirmSelectionMenu.ConfirmOn = false;
		deleteConfirmCanvas.SetActive(true);
		cloudModelsCanvas.GetComponent<Canvas>().enabled = false;
		StartCoroutine( WaitForMenuConfirm( (obj)=>
			{
				if (ConfirmSelectionMenu.ConfirmOn)
				{
					SyraRia delete = new SyraRia();
					Debug.Log("1.) Sending delete request for model...");


					StartCoroutine(
						delete.deleteModel(model.getProModelData().id, (error) =>
						{
							Debug.Log("Deleted");
							model.resetToDefault();
						})
					);

				}
				else // NOTHING CONFIRMED NO ACTION TAKEN, STORE DATA BACK INTO UNITY THEN RESET CONFIRM SELECTION
				{
					model.setProModelData(model.getProModelData(), this);
				}
				// The menu closes as soon as the user answers, before any delete request has
				// completed.
				deleteConfirmCanvas.SetActive(false);
				cloudModelsCanvas.GetComponent<Canvas>().enabled = true;
			})
		);
	}

	public void insertProModels(ProModelData[] newModelData)
	{
			Debug.Log("INSERTING PRO MODELS");
			// This name order decides the order of ties under the date sort, because LINQ ordering
			// is stable.
			newModelData = newModelData.OrderBy(go => go.upload_name).ToArray();

			if (sortType == 0) //sort alphabetical
			{ 
				newModelData = newModelData.OrderBy(go => go.upload_name).ToArray();
			}
			else //sort bydate
			{
				// The date order is by descending id, so the highest id comes first.
				newModelData = newModelData.OrderByDescending(go => go.id).ToArray();
			}

			// The page is brought within this source's pages, e.g. page 3 of 10 projects is page 1
			// of 2 shares; only that page's rows, at most modelsPerPage, fill the slots.
			newModelData = pageRows(newModelData, ref pageNum, pageText, modelsPerPage, ref maxPageNum, maxPageText, nextPageButton);
			for (int i = 0; i < newModelData.Length; i++)
			{
				Debug.Log("1.) SETTING A PRO MODEL DATA TO PRO MODEL OBJECT");

				// At most modelsPerPage rows are set, and slots past the page's row count are left
				// as they were.
				proModelGameObjectsArray[i].setProModelData(newModelData[i], this);
				Debug.Log(i + "  " + (i + (pageNum - 1) * modelsPerPage) + "  " + proModelDataArray[i].upload_name);

			}
	}

	public void resetProModels()
	{
		// Needs findProModels to have run first, because the array is null until then.
		for (int i = 0; i < proModelGameObjectsArray.Length; i++)
		{
			proModelGameObjectsArray[i].resetToDefault();
		}
	}

	public void nextPage()
	{
		// Moves on only while rows remain past this page. With 10 rows on page 2, 10 - 8 = 2, so
		// page 3 follows; on page 3, 10 - 12 is negative and the page stays.
		if (proModelDataArray != null && (proModelDataArray.Length - pageNum * modelsPerPage) > 0 )
		{
			pageNum++;
			resetProModels();
			insertProModels(proModelDataArray);
			pageText.text = pageNum.ToString();
		}
		if (pageNum == (maxPageNum)) nextPageButton.interactable = false; 
		prevPageButton.interactable = true;
		
		// Every page change also reloads the current source, which fetches the list again and
		// refills the slots for the new pageNum.
		loadProModels();
	}

	public void prevPage()
	{
		// Page 1 is the lowest page, and without a loaded list the page does not change.
		if (pageNum >= 2 && proModelDataArray != null)
		{
			pageNum--;
			insertProModels(proModelDataArray);
			pageText.text = pageNum.ToString();
		}
		if (pageNum == 1) prevPageButton.interactable = false; 
		nextPageButton.interactable = true;
		
		loadProModels();
	}

	public void sortTypeToggle()
	{
		// Flips between name and date order. The static value stays for later loads of any source,
		// and the reload below applies it.
		if (sortType == 0)
		{
			sortType = 1;
		}
		else if (sortType == 1)
		{
			sortType = 0;
		}

		if (sortType == 0)
		{
			sortTypeText.text = "NAME";
		}
		else
		{
			sortTypeText.text = "DATE";
		}

		loadProModels();
	}
}

/// <summary>
/// Values of ProModelManager.loadAPIType.
/// </summary>
public static class APITypeEnum {
	/// <summary>
	/// There is no constant for 0, the all-models value, which loadProModels checks as a literal.
	/// </summary>
	public const int Favorites = 1;
	public const int Shares = 2;
	public const int Projects = 3;
}
