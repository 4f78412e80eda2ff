/*
 * On start, additively loads the additive designer scene and then the asset scene, keeping the
 * current scene loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DesignerUpdateScene : MonoBehaviour {

	private GameObject player;
	private GameObject manager;

	void Start () {
		SceneManager.LoadScene ("HomeDesigner/Scenes/HomeDesignerSceneAdditive", LoadSceneMode.Additive);
        SceneManager.LoadScene("HomeDesigner/Scenes/HD_AssetScene", LoadSceneMode.Additive);
	}
}
