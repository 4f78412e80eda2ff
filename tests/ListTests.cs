/*
 * Drives the app's model list screens frame by frame through a test host, against a stub server
 * whose store each test edits before or during the run. Each test signs in, builds or opens a list
 * manager and waits for rows. It then acts through the same public methods a button would call,
 * and checks the rows, stars, placeholders, scenes and the server store. Wait, Settle and Reopen
 * wrap frame pumping so that asserts see a finished load. Several tests stop the server, empty its
 * store or break it, to check that lists fall back to what an earlier run cached.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static ListScene;

/// <summary>Jobs B1–B10: the model lists, sort, details, share, delete and the offline cache.</summary>
public class ListTests : AppTest
{
	/// <summary>
	/// Asserts that the condition turned true within the frame budget, 600 frames by default. A
	/// list that never loads therefore fails here, not at a later assert with a less clear message.
	/// </summary>
	static void Wait(Func<bool> condition, int frames = 600) => Assert.True(Host.RunUntil(condition, frames));

	/// <summary>Runs frames until no request is left in flight long enough for a reload to finish.</summary>
	static void Settle() => Host.RunFrames(200);

	/// <summary>
	/// Loads the scene named after the list type, then runs one frame before opening. Unity
	/// finishes a scene load on the next frame, so Open finds the new scene's objects and not the
	/// old ones.
	/// </summary>
	static MonoBehaviour Reopen(Type list, int role)
	{
		SceneManager.LoadScene(list.Name);
		Host.RunFrame();
		return Open(list, role);
	}

	/// <summary>
	/// Adds a CAD straight to the stub server's store. For example, AddCad(301, 3, "Extra 1") gives
	/// a 1,000,000-byte model owned by user 3, with build folder "cad301".
	/// </summary>
	static void AddCad(int id, int user, string name) => Server.StubServer.Store.Cads.Add(new Server.Cad { id = id, user_id = user, upload_name = name, build_folder = "cad" + id, file_size = 1000000 });

	/// <summary>Clicks a row outside VR, which opens its description canvas.</summary>
	static DescriptionManager OpenDetails(string name)
	{
		// Lets pending loads finish first, so the row picked by name is not replaced right after
		// the click.
		Settle();
		// First throws if no row carries that name, which fails the test at once.
		Rows().First(r => r.getProModelData().upload_name == name).modelClicked();
		// Two frames give the description canvas time to appear; FindObjectOfType returns null if
		// it has not.
		Host.RunFrames(2);
		return UnityEngine.Object.FindObjectOfType<DescriptionManager>();
	}

	[Fact]
	public void GalleryListsChannelCadsWithFavouritesMarked()
	{
		SignIn("free@example.com");
		int errors = 0;
		// Counts log lines that start with "Exception:", so the tutorial added below can be
		// checked for not throwing.
		Host.log = line => { if (line.StartsWith("Exception:")) errors++; };
		// The setup callback adds a GalleryTutorialManager to the gallery manager's own object
		// before the list loads.
		Build<GalleryModelManager>(1, m => m.gameObject.AddComponent<GalleryTutorialManager>());
		var dropdown = Home.GetComponentInChildren<Dropdown>();
		Wait(() => RowNames().Length == 2);
		// On a first run the gallery's scroll tutorial waits for its prompt without throwing.
		Assert.Equal(0, errors);
		Assert.Equal(new[] { "Residential", "Commercial" }, dropdown.options.Select(o => o.text));
		Assert.Equal(new[] { "Beach House", "Modern Villa" }, RowNames());
		Assert.Equal(new[] { "Modern Villa" }, Starred());

		// With the last favourite removed, the next collection still loads.
		var villa = Rows()[1];
		// removeFav takes the row itself as its argument.
		villa.removeFav(villa);
		// The empty-star button shows only once the server has answered the removal.
		Wait(() => villa.FavoritesButton.activeSelf);
		// Index 1 picks "Commercial", whose only row is "Office Park".
		dropdown.value = 1;
		Wait(() => RowNames().SequenceEqual(new[] { "Office Park" }));
		Settle();
		// A reload must not add a second trial placeholder; exactly one must remain.
		Assert.Equal(1, Count("FreeStartTrialPrefab(Clone)"));
	}

	[Fact]
	public void GallerySwitchedTwiceQuicklyListsOnlyTheLastCollection()
	{
		SignIn("free@example.com");
		Build<GalleryModelManager>(1);
		var dropdown = Home.GetComponentInChildren<Dropdown>();
		Wait(() => RowNames().Length == 2);
		Settle();
		// The second choice waits for the first one's rows, then replaces them.
		dropdown.value = 1;
		dropdown.value = 0;
		Settle();
		Assert.Equal(new[] { "Beach House", "Modern Villa" }, RowNames());
	}

	[Fact]
	public void GalleryWithFewerCollectionsThanTheLastChoiceLoadsOne()
	{
		SignIn("free@example.com");
		// Leaves a single channel, while homeChannel is set to 1, one past the end of the list.
		Store.Channels.RemoveAt(1);
		Build<GalleryModelManager>(1, m => GalleryModelManager.homeChannel = 1);
		Wait(() => RowNames().Length == 2);
		// The label falls back to the first collection instead of the stored choice.
		Assert.Equal("Residential", Home.transform.Find("DropDownList/Label").GetComponent<Text>().text);
	}

	[Fact]
	public void ProjectsListsOwnCadsWithStars()
	{
		SignIn("pro@example.com");
		// User 3's favourites become just cad 201, "Lake House", so the expected stars are known.
		Store.Favorites.RemoveAll(f => f.user_id == 3);
		Store.Favorites.Add(new Server.Favorite { cad_id = 201, user_id = 3 });
		var projects = Build<ProjectsModelManager>(3);
		Wait(() => RowNames().Length == 2);
		Assert.Equal(new[] { "City Tower", "Lake House" }, RowNames());
		Assert.Equal(new[] { "Lake House" }, Starred());

		var lake = Rows()[1];
		lake.removeFav(lake);
		Wait(() => lake.FavoritesButton.activeSelf);
		Assert.DoesNotContain(Store.Favorites, f => f.user_id == 3);
		// One frame lets the reload start before waiting; the old rows already number two and
		// would satisfy the wait at once.
		projects.loadProModels();
		Host.RunFrame();
		Wait(() => RowNames().Length == 2);
		// After the reload the server reports no favourite, so no row is starred.
		Assert.Empty(Starred());
	}

	[Fact]
	public void FavouriteRemovedAndAddedOnServerAndList()
	{
		SignIn("personal@example.com");
		var favourites = Build<FavoritesModelManager>(2);
		Wait(() => RowNames().SequenceEqual(new[] { "Beach House" }));
		var row = Rows()[0];

		// The row switches in the request's callback, once the server has answered; only then is
		// the store read, which the server's threads change while a request is in flight.
		row.removeFav(row);
		Wait(() => row.FavoritesButton.activeSelf);
		Assert.DoesNotContain(Store.Favorites, f => f.user_id == 2);
		row.makeFav(row);
		Wait(() => row.FavoritesFilledButton.activeSelf);
		Assert.Contains(Store.Favorites, f => f.user_id == 2 && f.cad_id == 102);

		row.removeFav(row);
		Wait(() => row.FavoritesButton.activeSelf);
		Assert.DoesNotContain(Store.Favorites, f => f.user_id == 2);
		// With user 2's only favourite gone, the reload shows the NoFavoritesPrefab placeholder
		// and no rows.
		favourites.loadProModels();
		Wait(() => Count("NoFavoritesPrefab(Clone)") == 1);
		Assert.Empty(Rows());
	}

	[Fact]
	public void SharesListsCadsSharedWithMe()
	{
		SignIn("personal@example.com");
		// User 2's favourites become just cad 201, which is also the one model shared with them.
		Store.Favorites.RemoveAll(f => f.user_id == 2);
		Store.Favorites.Add(new Server.Favorite { cad_id = 201, user_id = 2 });
		var shares = Build<SharesModelManager>(2);
		Wait(() => RowNames().Length == 1);
		Assert.Equal(new[] { "Lake House" }, RowNames());
		Assert.Equal(new[] { "Lake House" }, Starred());

		// With the last favourite removed, the reload still draws the row, unstarred.
		var lake = Rows()[0];
		lake.removeFav(lake);
		Wait(() => lake.FavoritesButton.activeSelf);
		shares.loadProModels();
		// One frame, for the same reason as in the projects test: the old single row would satisfy
		// the wait at once.
		Host.RunFrame();
		Wait(() => RowNames().Length == 1);
		Assert.Empty(Starred());
	}

	[Fact]
	public void CombinedListPagesFourToAPageAndSwitchesSource()
	{
		SignIn("pro@example.com");
		// Six extra CADs, 301 to 306, for user 3. With City Tower and Lake House that makes eight
		// models, four to a page, which is two pages, and the newest, "Extra 6", comes first.
		for (int i = 1; i <= 6; i++) AddCad(300 + i, 3, "Extra " + i);
		var combined = Combined(3);
		Wait(() => SlotNames()[0] == "Extra 6");
		Assert.Equal(new[] { "Extra 6", "Extra 5", "Extra 4", "Extra 3" }, SlotNames());
		Assert.Equal("2", Home.transform.Find("MaxPageText").GetComponent<Text>().text);

		combined.nextPage();
		Wait(() => SlotNames()[0] == "Extra 2");
		Assert.Equal(new[] { "Extra 2", "Extra 1", "City Tower", "Lake House" }, SlotNames());
		combined.prevPage();
		Wait(() => SlotNames()[0] == "Extra 6");

		// Switching the source to shares leaves only "Garden Cottage"; the other three slots show
		// a two-space blank.
		Home.GetComponentInChildren<ModelTypeManager>().SharesSelected();
		Wait(() => SlotNames()[0] == "Garden Cottage");
		Assert.Equal(new[] { "Garden Cottage", "  ", "  ", "  " }, SlotNames());
	}

	[Theory]
	[InlineData(typeof(ProjectsModelManager), "GalleryModel(Clone)", "2", new[] { "Lake House" })]
	[InlineData(typeof(SharesModelManager), "GalleryModel(Clone)", "2", new[] { "Garden Cottage" })]
	[InlineData(typeof(ProModelManager2D), "Projects2DModel(Clone)", "3", new[] { "Extra 3", "Extra 2", "Extra 1", "Garden Cottage" })]
	public void ListsPageFourToAPageWithoutPilingRows(Type list, string row, string pages, string[] page2)
	{
		SignIn("pro@example.com");
		// Extras 1 to 3 belong to user 3; extras 4 to 7 belong to user 1 and are shared with user
		// 3 below. For example, projects then hold five models, which is two pages, with "Lake
		// House" alone on page 2.
		for (int i = 1; i <= 7; i++) AddCad(300 + i, i <= 3 ? 3 : 1, "Extra " + i);
		for (int i = 4; i <= 7; i++) Store.Shares.Add(new Server.Share { cad_id = 300 + i, user_id = 3 });
		var manager = Open(list, 3);
		Wait(() => RowNames().Length == 4);
		var page1 = RowNames();
		Assert.Equal(pages, Home.transform.Find("MaxPageText").GetComponent<Text>().text);

		// Calls the paging methods through reflection, because the list type is a test parameter.
		list.GetMethod("nextPage").Invoke(manager, null);
		Wait(() => RowNames().SequenceEqual(page2));
		Settle();
		// Counting the row prefabs checks that the page's rows replaced the old ones rather than
		// being added below them.
		Assert.Equal(page2.Length, Count(row));
		list.GetMethod("prevPage").Invoke(manager, null);
		Wait(() => RowNames().SequenceEqual(page1));
	}

	[Theory]
	[InlineData(typeof(ProjectsModelManager))]
	[InlineData(typeof(SharesModelManager))]
	[InlineData(typeof(FavoritesModelManager))]
	[InlineData(typeof(ProModelManager2D))]
	[InlineData(typeof(ProModelManager))]
	public void ListThatShrankLoadsOnAPageThatExists(Type list)
	{
		SignIn("pro@example.com");
		// Each of the five extras is owned, shared and favourited by user 3, so every list type
		// gets a second page.
		for (int i = 1; i <= 5; i++)
		{
			AddCad(300 + i, 3, "Extra " + i);
			Store.Shares.Add(new Server.Share { cad_id = 300 + i, user_id = 3 });
			Store.Favorites.Add(new Server.Favorite { cad_id = 300 + i, user_id = 3 });
		}
		var manager = Open(list, 3);
		Wait(() => RowNames().Length == 4);
		list.GetMethod("nextPage").Invoke(manager, null);
		Settle();
		// Page 2 must be reached and must hold rows before the list shrinks.
		Assert.Equal("2", Home.transform.Find("PageText").GetComponent<Text>().text);
		Assert.NotEmpty(RowNames());

		// Deleting all five extras leaves every list short enough for one page.
		for (int i = 1; i <= 5; i++) Store.DeleteCad(Store.CadById(300 + i));
		// The page number is static, so it outlasts the scene: the list opens again on page 2.
		Host.Wire(Reopen(list, 3), "pageNum", 2);
		Wait(() => RowNames().Length > 0);
		// Once loaded, the list must show page 1, since page 2 no longer exists.
		Assert.Equal("1", Home.transform.Find("PageText").GetComponent<Text>().text);
	}

	[Theory]
	[InlineData(typeof(ProjectsModelManager), "free@example.com", 1)]
	[InlineData(typeof(SharesModelManager), null, 0)]
	[InlineData(typeof(FavoritesModelManager), null, 0)]
	[InlineData(typeof(ProModelManager2D), null, 0)]
	[InlineData(typeof(ProModelManager), null, 0)]
	public void PageButtonsWithNoModelsShowNoRows(Type list, string email, int role)
	{
		// A null email leaves the user signed out, which matches role 0.
		if (email != null) SignIn(email);
		var manager = Open(list, role);
		Settle();
		// nextPage on a list with no models must not move to a page with rows.
		list.GetMethod("nextPage").Invoke(manager, null);
		Settle();
		// The page number is static, so a list paged earlier opens on page 2.
		Host.Wire(manager, "pageNum", 2);
		list.GetMethod("prevPage").Invoke(manager, null);
		Settle();
		// prevPage from page 2 of an empty list must still draw no rows.
		Assert.Empty(RowNames());
	}

	[Theory]
	[InlineData("0", "Newest", new[] { "Zen Garden", "City Tower", "Lake House" })]
	[InlineData("1", "Oldest", new[] { "Lake House", "City Tower", "Zen Garden" })]
	[InlineData("2", "A - Z", new[] { "City Tower", "Lake House", "Zen Garden" })]
	[InlineData("3", "Z - A", new[] { "Zen Garden", "Lake House", "City Tower" })]
	public void SortModalReordersRows(string toggle, string caption, string[] order)
	{
		SignIn("pro@example.com");
		// A third model for user 3, so each of the four orders is distinct.
		AddCad(204, 3, "Zen Garden");
		Build<ProjectsModelManager>(3);
		Wait(() => RowNames().Length == 3);

		Home.transform.Find("SortingHeader").GetComponent<SortTypeManager>().showSortTypeModal();
		Host.RunFrames(2);
		var modal = GameObject.Find("SortingModal(Clone)");
		// The toggles are named "0" to "3", matching the sort orders and captions in the data
		// rows.
		modal.transform.Find("Toggles/" + toggle).GetComponent<Toggle>().isOn = true;
		// Applying the choice through the modal's own SortTypeManager must reorder the rows,
		// update the caption and close the modal.
		modal.GetComponent<SortTypeManager>().setSortSetting();
		Host.RunFrame();
		Wait(() => RowNames().SequenceEqual(order));
		Assert.Equal(caption, GameObject.Find("SortButtonText").GetComponent<Text>().text);
		Assert.Null(GameObject.Find("SortingModal(Clone)"));
	}

	[Theory]
	[InlineData(256, true)]
	[InlineData(4096, false)]
	public void DetailsShowModelAndMemoryWarningThenOpenInVR(int memory, bool warned)
	{
		SignIn("personal@example.com");
		Build<GalleryModelManager>(2);
		// Set after the build and before the details open. 256 MB is below the 512 MB this model
		// needs, so a warning shows; 4096 MB gives none.
		UserSettingsManager.phoneGraphicsMemory = memory;
		Wait(() => RowNames().Length == 2);
		var details = OpenDetails("Modern Villa");

		Assert.Equal("Modern Villa", GameObject.Find("DescriptionTitle").GetComponent<Text>().text);
		Assert.Equal("A two-storey villa with a pool.", GameObject.Find("DescriptionMenuText").GetComponent<Text>().text);
		// The thumbnail must be the same sprite object the row already shows, not a fresh
		// download.
		Assert.Same(Rows().First(r => r.getProModelData().id == 101).VRGalleryImage.sprite, GameObject.Find("DescriptionThumbnail").GetComponent<Image>().sprite);
		Assert.Equal(warned, GameObject.Find("MemoryMsgText") != null);
		if (warned)
			Assert.Equal("Available 256 MB, Required 512 MB", GameObject.Find("MemoryMsgText").GetComponent<Text>().text);

		// Favouriting from the details canvas must reach the server store, checked after the scene
		// change.
		details.makeFav();
		details.selectVRMode();
		// VR mode leads to the loading scene and stores "True" under the VRMode preference.
		Wait(() => SceneManager.GetActiveScene().path == "Scenes/LoadingScene");
		Assert.Contains(Store.Favorites, f => f.user_id == 2 && f.cad_id == 101);
		Assert.Equal("True", PlayerPrefs.GetString("VRMode"));
	}

	[Fact]
	public void DetailsOfflineKeepCachedBrandingLogo()
	{
		SignIn("free@example.com");
		var logo = new byte[] { 1, 2, 3 };
		// The stub server serves these three bytes as model 101's branding logo.
		Store.Files["/branding_logo/101/app.jpg"] = logo;
		Build<GalleryModelManager>(1);
		Wait(() => RowNames().Length == 2);
		// The first click caches the model's logo; with the server down, the next click shows it again.
		OpenDetails("Modern Villa").closeDescription();
		// Stops the server, so the second click can only use the logo cached by the first.
		server.StopAsync().Wait();
		OpenDetails("Modern Villa");
		Settle();
		// The logo held on ProModel must encode back to the same bytes the server first sent.
		Assert.Equal(logo, ((Texture2D)ProModel.BrandingLogoImage).EncodeToJPG());
	}

	[Fact]
	public void ShareSendsMailAndFacebookPostWithModelLink()
	{
		SignIn("free@example.com");
		// Fake Facebook credentials, so the login below and the posts succeed without a network.
		Facebook.Unity.FBHost.accessToken = "fb-token";
		Facebook.Unity.FBHost.userId = "fb-user";
		Build<GalleryModelManager>(1);
		Wait(() => RowNames().Length == 2);
		OpenDetails("Modern Villa").closeDescription();
		Host.RunFrames(2);
		// Opens sharing for "Beach House", id 102.
		Rows().First(r => r.getProModelData().id == 102).shareModel();
		Host.RunFrame();
		var share = UnityEngine.Object.FindObjectOfType<ShareManager>();
		Facebook.Unity.FB.LogInWithReadPermissions(new[] { "public_profile" });

		share.EmailShare();
		Host.RunFrames(2);
		// Email sharing must open exactly one URL.
		var mail = Assert.Single(Application.openedURLs);
		Assert.StartsWith("mailto:?subject=", mail);
		// The model link appears URL-escaped inside the mailto, and the name appears with %20 for
		// the space.
		Assert.Contains(WWW.EscapeURL("https://app.viewer.example/model/102"), mail);
		Assert.Contains("Beach%20House", mail);

		share.FacebookShareTimelinePressed();
		// The timeline post is recorded in FBHost.shared, and the friend invite below adds a
		// second entry.
		Wait(() => Facebook.Unity.FBHost.shared.Count == 1);
		Assert.Equal(new Uri("https://app.viewer.example/model/102"), Facebook.Unity.FBHost.shared[0]["link"]);
		Assert.StartsWith("Beach House", (string)Facebook.Unity.FBHost.shared[0]["linkCaption"]);
		share.inviteFBFriends();
		Wait(() => Facebook.Unity.FBHost.shared.Count == 2);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void DeleteAsksThenRemovesModelFromServerAndList(bool confirm)
	{
		SignIn("personal@example.com");
		var combined = Combined(2);
		// For user 2 the first slot is "Garden Cottage", id 203.
		Wait(() => SlotNames()[0] == "Garden Cottage");
		// Ordering the slots by name makes the same one get picked on every run.
		UnityEngine.Object.FindObjectsOfType<ProModel>().OrderBy(p => p.name).First().deleteModelClicked();
		Host.RunFrame();
		var dialog = GameObject.Find("DeleteConfirmCanvas").GetComponent<ConfirmSelectionMenu>();
		if (confirm) dialog.ConfirmButton(); else dialog.CancelButton();
		Wait(() => GameObject.Find("DeleteConfirmCanvas") == null);
		Settle();
		// Cad 203 stays on the server only when the dialog was cancelled.
		Assert.Equal(!confirm, Store.Cads.Any(c => c.id == 203));

		combined.loadProModels();
		Settle();
		// A deleted model leaves a two-space blank in its slot after the reload.
		Assert.Equal(confirm ? "  " : "Garden Cottage", SlotNames()[0]);
	}

	[Theory]
	[InlineData(typeof(FavoritesModelManager), "personal@example.com", 2, false)]
	[InlineData(typeof(SharesModelManager), "personal@example.com", 2, false)]
	[InlineData(typeof(ProjectsModelManager), "pro@example.com", 3, false)]
	[InlineData(typeof(ProModelManager), "pro@example.com", 3, false)]
	[InlineData(typeof(SharesModelManager), "personal@example.com", 2, true)]
	[InlineData(typeof(ProjectsModelManager), "pro@example.com", 3, true)]
	public void ServerDownShowsLastListFromCache(Type list, string email, int role, bool emptied)
	{
		SignIn(email);
		// Uses the role number as the user id; users 2 and 3 have roles 2 and 3 here.
		Store.Favorites.Add(new Server.Favorite { cad_id = 201, user_id = role });
		Open(list, role);
		Wait(() => RowNames().Length > 0);
		Settle();
		if (emptied)
		{
			// An empty answer replaces the list and its cache.
			Store.Shares.Clear();
			Store.Cads.RemoveAll(c => c.user_id == role);
			// Raising this flag makes the open list load again from the emptied store.
			GalleryModelManager.requestGalleryRefreshOn = true;
			Settle();
			Assert.Empty(RowNames());
		}
		var names = RowNames();
		var stars = Starred();

		// The all-models list caches its own answer; then the list is opened again with the server down.
		Reopen(typeof(ProModelManager2D), role);
		Settle();
		// Stops the server only after the all-models list has cached its own answer.
		server.StopAsync().Wait();
		Reopen(list, role);
		Wait(() => RowNames().Length == names.Length);
		Settle();
		Assert.Equal(names, RowNames());
		Assert.Equal(stars, Starred());
		// Only the emptied projects list shows the ViewPlans placeholder from its cached empty
		// state.
		Assert.Equal(list == typeof(ProjectsModelManager) && emptied ? 1 : 0, Count("ViewPlansPrefab(Clone)"));
	}

	[Theory]
	[InlineData(typeof(SharesModelManager), "personal@example.com", 2)]
	[InlineData(typeof(ProjectsModelManager), "pro@example.com", 3)]
	[InlineData(typeof(ProModelManager2D), "pro@example.com", 3)]
	[InlineData(typeof(FavoritesModelManager), "free@example.com", 1)]
	public void ServerErrorShowsLastListFromCache(Type list, string email, int role)
	{
		SignIn(email);
		Open(list, role);
		Wait(() => RowNames().Length > 0);
		Settle();
		var names = RowNames();

		// A broken row in the server's store makes the lists answer 500.
		Store.Cads.Add(null);
		// The reload gets a server error, so the rows must be the same names as before.
		Reopen(list, role);
		Settle();
		Assert.Equal(names, RowNames());
	}

	[Theory]
	[InlineData(typeof(ProjectsModelManager), "free@example.com", 1, "ViewPlansPrefab(Clone)", 1)]
	[InlineData(typeof(FavoritesModelManager), null, 0, "GuestFavoritesPrefab(Clone)", 1)]
	[InlineData(typeof(SharesModelManager), null, 0, "GuestSharesPrefab(Clone)", 1)]
	[InlineData(typeof(GalleryModelManager), "free@example.com", 1, "FreeStartTrialPrefab(Clone)", 1)]
	[InlineData(typeof(GalleryModelManager), "pro@example.com", 3, "FreeStartTrialPrefab(Clone)", 0)]
	public void RoleGatesShowOnePlaceholderAcrossReloads(Type list, string email, int role, string placeholder, int count)
	{
		if (email != null) SignIn(email);
		Open(list, role);
		Settle();
		// Forces a second load, so a placeholder added on every load would be counted twice.
		GalleryModelManager.requestGalleryRefreshOn = true;
		Settle();
		Assert.Equal(count, Count(placeholder));
		// Rows appear for roles above 1, and for the gallery at any role.
		Assert.Equal(role > 1 || list == typeof(GalleryModelManager), Rows().Length > 0);
	}

	[Theory]
	[InlineData(typeof(ProjectsModelManager))]
	[InlineData(typeof(SharesModelManager))]
	[InlineData(typeof(FavoritesModelManager))]
	[InlineData(typeof(ProModelManager))]
	[InlineData(typeof(GalleryModelManager))]
	public void ExpiredLoginLogsOutAndShowsNoCachedList(Type list)
	{
		// The list is shown and cached; the login then expires and the list is opened again.
		SignIn("pro@example.com");
		Store.Favorites.Add(new Server.Favorite { cad_id = 101, user_id = 3 });
		// The first pass loads and caches the list with a valid login. The second clears the
		// server's tokens, so the same request is rejected.
		for (int i = 0; i < 2; i++)
		{
			if (i == 1) Store.Tokens.Clear();
			Reopen(list, 3);
			// ProModelManager shows favourites only after its favourites tab is selected.
			if (list == typeof(ProModelManager)) Home.GetComponentInChildren<ModelTypeManager>().FavSelected();
			// On the second pass no rows are expected, so the wait passes at once.
			Wait(() => i == 1 || RowNames().Length > 0);
			Settle();
		}
		// A rejected login must clear the saved token and email and set the role back to 0.
		Assert.Equal("", PlayerPrefs.GetString("oauth"));
		Assert.Equal("", PlayerPrefs.GetString("email"));
		Assert.Equal(0, UserSettingsManager.userRole);
		// Only the gallery still lists models, and nothing is starred, since the signed-out user
		// has no favourites.
		Assert.Equal(list == typeof(GalleryModelManager), RowNames().Length > 0);
		Assert.Empty(Starred());
	}

	[Theory]
	[InlineData(450000000, "LargeModelSizeCanvas", false)]
	[InlineData(30000000, "ChooseLoadingCanvas", true)]
	[InlineData(8000000, null, true)]
	public void SizeGateBeforeDownload(uint size, string prompt, bool downloaded)
	{
		SignIn("pro@example.com");
		// 450,000,000 bytes is refused with LargeModelSizeCanvas. 30,000,000 bytes asks through
		// ChooseLoadingCanvas yet is cached. 8,000,000 bytes loads scene "lake201" directly.
		Store.CadById(201).file_size = size;
		Build<ProModelManager2D>(3);
		Wait(() => RowNames().Contains("Lake House"));
		Rows().First(r => r.getProModelData().id == 201).modelClicked();

		if (prompt != null)
			Wait(() => GameObject.Find(prompt) != null);
		else
			Wait(() => SceneManager.GetActiveScene().name == "lake201");
		// Whether "lake201" sits in the model cache shows whether the download went ahead.
		Assert.Equal(downloaded, ModelCacheManager.isModelCached("lake201"));
		if (!downloaded)
		{
			// OK on the refusal closes it over the list, with nothing left loading.
			GameObject.Find(prompt).GetComponent<ConfirmSelectionMenu>().ConfirmButton();
			Wait(() => GameObject.Find(prompt) == null);
			Assert.Null(GameObject.Find("LoadingCanvas"));
		}
	}

	[Fact]
	public void EmptyAllModelsListLeavesGalleryAndVRButtonsUsable()
	{
		SignIn("free@example.com");
		// A free user, role 1, has no models in the all-models list.
		Build<ProModelManager2D>(1);
		Settle();
		Assert.Empty(RowNames());
		// An empty list must still leave the gallery and VR buttons usable.
		Assert.True(Home.transform.Find("GalleryButton").GetComponent<Button>().interactable);
		Assert.True(Home.transform.Find("VRModeButton").GetComponent<Button>().interactable);
	}

	[Theory]
	[InlineData(NetworkReachability.NotReachable, "To download this model, please connect to the internet")]
	[InlineData(NetworkReachability.ReachableViaCarrierDataNetwork, "Please, connect to WiFi or go to Options to allow Mobile Data downloads")]
	public void NetworkGateBeforeDownload(NetworkReachability network, string message)
	{
		SignIn("free@example.com");
		Build<GalleryModelManager>(1);
		Wait(() => RowNames().Length == 2);
		var details = OpenDetails("Modern Villa");
		// Reachability is set after the details open and before full mode is chosen.
		Application.reachabilityValue = network;
		details.selectFullMode();
		Host.RunFrames(5);
		// The refusal text replaces the row's name label; the details canvas closes and the scene
		// stays "Init".
		Assert.Equal(message, Rows().First(r => r.getProModelData().id == 101).nameLabel.text);
		Assert.Null(GameObject.Find("DescriptionCanvas(Clone)"));
		Assert.Equal("Init", SceneManager.GetActiveScene().name);
	}
}
