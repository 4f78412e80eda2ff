using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a model-list scene as the scene file would hold it: the "Home" canvas with the footer,
/// the sorting header, the paging controls, the scroll list, the canvases the managers switch,
/// an AccountManager (for logout on a 401) and the list manager of type T, with its fields wired.
/// </summary>
public static class ListScene
{
	public static GameObject Home;

	/// <summary>Statics that the lists read, set as a fresh app on Wi-Fi with enough memory would have them.</summary>
	public static void Reset(int role)
	{
		UserSettingsManager.userRole = role;
		UserSettingsManager.findWifiType = 2;
		UserSettingsManager.requestedWiFiType = 0;
		UserSettingsManager.InternetOn = true;
		UserSettingsManager.phoneGraphicsMemory = 4096;
		ModelCacheManager.modelStorageLocation = Application.persistentDataPath;
		SortTypeManager.sortType = 0;
		GalleryModelManager.homeChannel = 0;
		GalleryModelManager.requestGalleryRefreshOn = false;
		ProModel.proModelsHaveLoaded = false;
		ActiveScreenManager.enableVR = false;
		ConfirmSelectionMenu.madeSelection = false;
		ConfirmSelectionMenu.ConfirmOn = false;
		DescriptionManager.favSelectionsOn = false;
	}

	/// <summary>The scene, made inactive, given to more (scene objects a test adds), then opened.</summary>
	public static T Build<T>(int role, Action<T> more = null) where T : MonoBehaviour
	{
		Reset(role);
		var home = Home = new GameObject("Home");
		home.SetActive(false);
		home.AddComponent<Canvas>();
		Child(home, "GAv4").AddComponent<GoogleAnalyticsV4>();
		Child(home, "ScrollList");
		Child(home, "dummyShareTitle").AddComponent<Text>();
		Child(home, "dummyShareDesc").AddComponent<Text>();
		var holder = Child(home, "ScrollList/GalleryModelHolder");
		var header = Child(home, "SortingHeader");
		header.AddComponent<SortTypeManager>();
		Child(home, "SortingHeader/SortMsgText").AddComponent<Text>();
		var sortButton = Child(home, "SortingHeader/SortButtonText");
		sortButton.AddComponent<Text>();
		sortButton.AddComponent<Button>();
		Child(home, "SortingHeader/SortCarotImage").AddComponent<Image>();

		var account = Child(home, "AccountManager").AddComponent<AccountManager>();
		account.email = Child(home, "AccountManager/Email").AddComponent<InputField>();
		account.password = Child(home, "AccountManager/Password").AddComponent<InputField>();
		account.resendActivationLinkButton = Child(home, "AccountManager/Resend").AddComponent<Button>();
		account.login = Child(home, "AccountManager/Login").AddComponent<Button>();
		account.register = Child(home, "AccountManager/Register").AddComponent<Button>();
		Host.Wire(account, "LogoutButton", Button(home, "LogoutButton").gameObject);

		var loading = Child(home, "LoadingCanvas");
		loading.SetActive(false);
		var lc = loading.AddComponent<LoadingCanvas>();
		lc.loadingText = Child(loading, "LoadingText").AddComponent<Text>();
		lc.downloadPercentage = Child(loading, "Percentage").AddComponent<Text>();
		lc.loadingMessageText = Child(loading, "Message").AddComponent<Text>();
		lc.loadingImage = Child(loading, "Bar").AddComponent<Image>();
		Host.Wire(lc, "LoadingCancelButton", Child(loading, "Cancel"));

		var manager = Child(home, typeof(T).Name).AddComponent<T>();
		var fields = new (string name, object value)[]
		{
			("googleAnalytics", home.transform.Find("GAv4").GetComponent<GoogleAnalyticsV4>()),
			("GalleryModelHolder", holder), ("LLoadingCanvas", loading), ("DropDownList", Dropdown(home)),
			("GalleryButton", Button(home, "GalleryButton").gameObject), ("FavoritesButton", Button(home, "FavoritesButton").gameObject),
			("SharesButton", Button(home, "SharesButton").gameObject), ("ProjectsButton", Button(home, "ProjectsButton").gameObject),
			("VRModeButton", Button(home, "VRModeButton").gameObject),
			("chooseLoadingCanvas", Canvas(home, "ChooseLoadingCanvas")), ("largeModelSizeCanvas", Canvas(home, "LargeModelSizeCanvas")),
			("deleteConfirmCanvas", Canvas(home, "DeleteConfirmCanvas")), ("cloudModelsCanvas", Child(home, "CloudModelsCanvas")),
			("nextPageButton", Button(home, "NextPage")), ("prevPageButton", Button(home, "PrevPage")),
			("sortTypeButton", Button(home, "SortType")), ("sortTypeText", Child(home, "SortType/Text").GetComponent<Text>()),
			("maxPageText", Child(home, "MaxPageText").AddComponent<Text>()), ("pageText", Child(home, "PageText").AddComponent<Text>()),
			("pageNum", 1), ("maxPageNum", 1), ("sortType", 1),
		};
		foreach (var (name, value) in fields)
		{
			var f = FindField(typeof(T), name);
			if (f == null) continue;
			object v = value;
			if (f.FieldType == typeof(GameObject) && value is Component c) v = c.gameObject;
			Host.Wire(manager, name, v);
		}
		home.transform.Find("CloudModelsCanvas").gameObject.AddComponent<Canvas>();
		if (manager is GalleryModelManager gallery)
			home.transform.Find("DropDownList").GetComponent<Dropdown>().onValueChanged.AddListener(_ => gallery.onDropdownChange());
		more?.Invoke(manager);
		home.SetActive(true);
		return manager;
	}

	/// <summary>Opens the list of the given type; the combined list as Combined builds it.</summary>
	public static MonoBehaviour Open(Type list, int role) => list == typeof(ProModelManager) ? Combined(role)
		: (MonoBehaviour)typeof(ListScene).GetMethod("Build").MakeGenericMethod(list).Invoke(null, new object[] { role, null });

	/// <summary>
	/// The combined list: four fixed row slots named in page order, the source buttons'
	/// ModelTypeManager, and a ModelRefresher on the cloud-models canvas, which loads the list
	/// when the canvas opens.
	/// </summary>
	public static ProModelManager Combined(int role) => Build<ProModelManager>(role, m =>
	{
		var canvas = Child(Home, "CloudModelsCanvas");
		var prefab = Resources.Load("GalleryModel") as GameObject;
		for (int i = 1; i <= 4; i++)
			UnityEngine.Object.Instantiate(prefab, canvas.transform).name = "ProModel" + i;
		Child(Home, "ModelTypes").AddComponent<ModelTypeManager>();
		canvas.AddComponent<ModelRefresher>();
	});

	/// <summary>The combined list's slots in page order, by the names they show.</summary>
	public static string[] SlotNames() =>
		UnityEngine.Object.FindObjectsOfType<ProModel>().OrderBy(p => p.name).Select(p => p.nameLabel.text).ToArray();

	/// <summary>Rows of the list, top to bottom.</summary>
	public static ProModel[] Rows() =>
		UnityEngine.Object.FindObjectsOfType<ProModel>().Where(p => p.getProModelData() != null).OrderByDescending(p => p.transform.localPosition.y).ThenBy(p => p.name).ToArray();

	public static string[] RowNames() => Rows().Select(p => p.getProModelData().upload_name).ToArray();

	public static string[] Starred() => Rows().Where(p => p.FavoritesFilledButton.activeSelf).Select(p => p.getProModelData().upload_name).ToArray();

	public static int Count(string name) => UnityEngine.Object.FindObjectsOfType<GameObject>().Count(g => g.name == name);

	static System.Reflection.FieldInfo FindField(Type t, string name)
	{
		for (; t != null; t = t.BaseType)
		{
			var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		return null;
	}

	static Button Button(GameObject home, string path)
	{
		var go = Child(home, path);
		Child(go, "Text").AddComponent<Text>();
		return go.AddComponent<Button>();
	}

	static GameObject Canvas(GameObject home, string path)
	{
		var go = Child(home, path);
		go.AddComponent<Canvas>();
		go.AddComponent<ConfirmSelectionMenu>();
		go.SetActive(false);
		return go;
	}

	static Dropdown Dropdown(GameObject home)
	{
		var d = Child(home, "DropDownList").AddComponent<Dropdown>();
		d.captionText = Child(home, "DropDownList/Label").AddComponent<Text>();
		return d;
	}

	public static GameObject Child(GameObject root, string path) => FirstScene.Child(root, path);
}
