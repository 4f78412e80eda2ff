/*
 * Builds the first scene and runs frames to check start-up routing. A signed-in professional who
 * finished the intro should reach the projects scene with role 3. With no stored email, the guest
 * role is set and intro step 0 shows while the scene stays Init.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : AppTest
{
	[Fact]
	public void StoredProfessionalLoginOpensProjects()
	{
		SignIn("pro@example.com");
		PlayerPrefs.SetString("intro", "complete");
		FirstScene.Build();
		Host.RunFrame();
		// A returning user sees no intro background while the role is fetched.
		Assert.Null(GameObject.Find("BlankUXPrefab(Clone)"));
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().path == "Scenes/ProjectsScene", 300));
		Assert.Equal(3, UserSettingsManager.userRole);
		Assert.Equal("Professional", PlayerPrefs.GetString("UserRole"));
		Assert.Equal(2, UserSettingsManager.findWifiType);
	}

	[Fact]
	public void NoStoredEmailStartsIntroAsGuest()
	{
		// The counter is static and outlives each test, so it is reset to keep earlier intro
		// progress from changing which step is shown.
		IntroMenuManager.nextTextCounter = 0;
		var home = FirstScene.Build();
		Host.RunFrames(10);
		Assert.Equal(0, UserSettingsManager.userRole);
		Assert.Equal("Guest", PlayerPrefs.GetString("UserRole"));
		Assert.True(home.transform.Find("Step0").gameObject.activeSelf);
		Assert.False(home.transform.Find("Step1").gameObject.activeSelf);
		Assert.Equal("Init", SceneManager.GetActiveScene().name);
	}
}
