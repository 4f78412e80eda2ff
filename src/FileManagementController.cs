using UnityEngine;
using System.Collections;
using System.IO;
using System;
using UnityEngine.UI;
using System.Linq;

public class FileManagementController : MonoBehaviour {

    [SerializeField]
    private GameObject contentHolder;

    [SerializeField]
    private GameObject newSavePanel;

	// Use this for initialization
	void Start () {
        getSaveGames();
	}

    public void EmailShare() {
		StartCoroutine(getWWW());
    }

	/// <summary>
	/// Builds a mailto link with the model's link, then each "PaintMe" object's name and the colour
	/// of each of its shared materials, one line per material. The recipient is left empty for the
	/// user to fill in.
	/// </summary>
	IEnumerator getWWW () {

        string email = string.Empty;
		string link = "https://app.norvoza.example/model/" + ProModel.CAD_ID.ToString();

		yield return null;

		var subject = MyEscapeURL ("Sample Builder Options Selected  " + DateTime.Today.Date.ToString ());
		var body = link + "\n";
		// Append all materials to body
		body += "   Object Name - [ID #] - COLOR \n";
		body += "------------------------------------------- \n";
		GameObject[] go = GameObject.FindObjectsOfType<GameObject>();
		for (int c = 0; c < go.Length; c++) {
			if (go [c].tag == "PaintMe") {
				if (go [c].GetComponent <Renderer> ()) {
					Renderer r = go [c].GetComponent <Renderer> ();
					Material[] m = r.sharedMaterials;
					for (int i = 0; i < m.Length; i++) {
						body += go [c].name + ", " + m [i].color + "\n";
					}
				}
			}
		}

        Application.OpenURL("mailto:"+email+"?subject=" + subject + "&body=" + MyEscapeURL(body));

    }

    /// <summary>
    /// EscapeURL encodes spaces as "+", which mail clients show literally in subject and body, so
    /// they become "%20".
    /// </summary>
    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+","%20");
    }

    /// <summary>
    /// Save names are stored as one PlayerPrefs string joined by ", "; a missing or empty key shows
    /// no entries.
    /// </summary>
    private void getSaveGames() {
        if (!PlayerPrefs.HasKey("scenename_SaveGame")) {
            return;
        } else {
            if (PlayerPrefs.GetString("scenename_SaveGame").Equals(string.Empty)) {
                return;
            }
            string[] saveGames = PlayerPrefs.GetString("scenename_SaveGame").Split(new string[] {", "}, StringSplitOptions.None);
            for (int i = 0; i < saveGames.Length; i++) {
                Debug.Log(saveGames[i]);
                makeConfigHolder(saveGames[i]);
            }
        }
    }

    private void makeConfigHolder(string objectName) {
        // The content holder is disabled while the entry is parented and reset, then enabled
        // again.
        contentHolder.SetActive(false);
        GameObject config = (GameObject)Instantiate(Resources.Load("DesignConfigHolder", typeof(GameObject)));
        config.transform.SetParent(contentHolder.transform);
        config.transform.localScale = Vector3.one;
        config.transform.localPosition = Vector3.zero;
        config.GetComponentInChildren<Text>(true).text = objectName;
        contentHolder.SetActive(true);
    }

    public void createNewFile() {
        newSavePanel.SetActive(true);
    }

    public void closeNewFilePanel() {
        newSavePanel.SetActive(false);
    }

    public void close() {
        FindObjectOfType<DesignerUIButtonScripts>().closeFilePanel();
        Destroy(gameObject);
    }

    public void newSaveGame() {
        if (newSavePanel.GetActive()) {
            newSavePanel.SetActive(false);
        }

        string name = uniqueSaveGame(newSavePanel.GetComponentInChildren<InputField>(true).text);
        makeConfigHolder(name);
        // The current design is saved under the new name from now on.
        DesignerActionController.getDesignerActionController().setName(name);
        saveGamesList();

    }

    /// <summary>
    /// The selected save is the entry whose button is not interactable, and its file is copied to
    /// the new name. With none selected there is no such file, and the copy throws before any
    /// entry is made.
    /// </summary>
    public void duplicateSaveGame() {
        //finding the save game that is currently selected 
        DesignConfigController[] holder = FindObjectsOfType<DesignConfigController>();
        string save = string.Empty;
        for (int i = 0; i < holder.Length; i++) {
            if (!holder[i].gameObject.GetComponentInChildren<Button>().interactable) {
                save = holder[i].gameObject.GetComponentInChildren<Text>().text;
            }
        }
        
        string copy = uniqueSaveGame(save);
        File.Copy(Application.persistentDataPath + "/scenename_" + save + ".homedesigner", Application.persistentDataPath + "/scenename_" + copy + ".homedesigner");
        makeConfigHolder(copy);
        saveGamesList();

    }

    /// <summary>
    /// Appends "+" until the name is unused: with "Home" and "Home+" saved, "Home" becomes
    /// "Home++".
    /// </summary>
    public string uniqueSaveGame(string saveName) {
        string[] saveGames = PlayerPrefs.GetString("scenename_SaveGame").Split(new string[] {", "}, StringSplitOptions.None);
        bool contains = false;
        for (int i = 0; i < saveGames.Length; i++) {
            if (saveGames[i] == saveName) {
                contains = true;
            }
        }

        while (contains) {
            saveName += "+";
            contains = false; 
            for (int i = 0; i < saveGames.Length; i++) {
                if (saveGames[i] == saveName) {
                    contains = true;
                }
            }
        }

        return saveName;
    }
    
    /// <summary>
    /// Rebuilds the stored list from every entry on screen, sorted by ordinal-free default string
    /// order, joined by ", ". It also creates an empty .homedesigner file for each entry that has
    /// none.
    /// </summary>
    public void saveGamesList() {
        DesignConfigController[] configs = FindObjectsOfType<DesignConfigController>();
        string part = string.Empty;
        string[] list = new string[configs.Length];

        for (int i = 0; i < configs.Length; i++) {
            list[i] = configs[i].gameObject.GetComponentInChildren<Text>().text;
            writeFileToPath(list[i]);
        }

        list = list.OrderBy(x => x).ToArray();
        //save is each game name 
        for (int i = 0; i < list.Length -1; i++) {
            part += list[i] + ", ";
        }
        if (list.Length > 0) {
            part += list[list.Length-1];
        } else {
            part = string.Empty;
        }
        Debug.Log(part);
        PlayerPrefs.SetString("scenename_SaveGame", part);
                PlayerPrefs.Save();
    }

    private void load (string name) {
    }

    /// <summary>
    /// FileMode.OpenOrCreate keeps a saved design as it is and leaves an empty file under a new
    /// save name.
    /// </summary>
    private void writeFileToPath(string name) {

        StreamWriter sw = new StreamWriter(new FileStream(Application.persistentDataPath + "/scenename_" + name + ".homedesigner", FileMode.OpenOrCreate));
        sw.Close();
    }

    public void save() {
        DesignerActionController.getDesignerActionController().save();
    }
}
