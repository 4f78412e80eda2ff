// The app's first scene, built as the scene file would hold it: the "Home" canvas, the intro pages
// of IntroMenuManager, and UserSettingsManager, which decides the role and what opens next.
using UnityEngine;
using UnityEngine.UI;

public static class FirstScene
{
	public static GameObject Build()
	{
		var home = new GameObject("Home");
		var intro = new GameObject("IntroMenuManager").AddComponent<IntroMenuManager>();
		Host.Wire(intro, "IntroHolder", Child(home, "IntroHolder"));
		foreach (var step in new[] { "Step0", "Step1", "Step2", "Step4", "Step_later", "Step_register" })
			Host.Wire(intro, step, Child(home, step));
		Host.Wire(intro, "Step0ModalText", Child(home, "Step0/ModalText").AddComponent<Text>());
		Host.Wire(intro, "Step1DescriptionText", Child(home, "Step1/DescriptionText").AddComponent<Text>());
		Host.Wire(intro, "Step1ModalText", Child(home, "Step1/ModalText").AddComponent<Text>());
		new GameObject("UserSettingsManager").AddComponent<UserSettingsManager>();
		return home;
	}

	/// <summary>The object at path under root, made if missing.</summary>
	public static GameObject Child(GameObject root, string path)
	{
		Transform t = root.transform;
		foreach (var name in path.Split('/'))
		{
			var next = t.Find(name);
			if (next == null) { next = new GameObject(name).transform; next.SetParent(t, false); }
			t = next;
		}
		return t.gameObject;
	}
}
