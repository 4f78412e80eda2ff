/*
 * On start, shows a description panel for the gallery model held in ProModel's static fields when
 * the user arrives from a model and not from a demo; arriving from a demo clears both flags
 * instead. showAutoLoad instantiates the description canvas, fills it from
 * ProModel.clickedModelData and clickedModelImage, then waits on a coroutine that polls
 * ConfirmSelectionMenu.madeSelection every frame. If the user declines, the panel is destroyed and
 * the account button is enabled again. If the user accepts, a logged-in or smart-link user goes to
 * the loading scene, and anyone else goes to the login scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AutoModelLandingPage : MonoBehaviour {
	// Use this for initialization
	void Start () {

        Debug.Log("auto load init");
        Debug.Log(ProModel.fromModel +"  "+ SceneLoader.fromDemo);
        Debug.Log("Desc VRMODE "+ PlayerPrefs.GetString("VRMode"));

        // fromDemo wins: when both flags are set, only the else branch runs and no panel is shown.
        if (ProModel.fromModel && !SceneLoader.fromDemo)
        {
            Debug.Log("showing auto load description");
            showAutoLoad();
        }
        else if (SceneLoader.fromDemo)
        {
            //set models to not from model
            SceneLoader.fromDemo = false;
            ProModel.fromModel = false;


        }
	}

    public void showAutoLoad()
    {
        
        Debug.Log("auto load really starting");

        //turn off model is fromdemo flag
        ProModel.fromModel = false;
        
        Screen.orientation = ScreenOrientation.Portrait;
        

        Instantiate(Resources.Load("Menus/DescriptionCanvas", typeof(GameObject)));
        // GameObject.Find returns the first match, so these lookups rely on only one description
        // canvas carrying these names.
        GameObject descCanvas = GameObject.Find("DescriptionCanvas(Clone)");
        GameObject descContent = GameObject.Find("DescriptionMenuText");
        GameObject descTitle = GameObject.Find("DescriptionTitle");
        GameObject descImage = GameObject.Find("DescriptionThumbnail");
        
        descCanvas.transform.SetParent(GameObject.Find("Home").transform);
        descCanvas.transform.localScale = new Vector3(1, 1, 1);
        GameObject list = GameObject.Find("ScrollList");
        // The panel matches the scroll list's width and is 110 units taller than the list.
        descCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(list.GetComponent<RectTransform>().rect.width, list.GetComponent<RectTransform>().rect.height + 110);
        Debug.Log("model ID  "+ProModel.clickedModelData.upload_name);

        descImage.GetComponent<UnityEngine.UI.Image>().sprite = ProModel.clickedModelImage.sprite;
        descTitle.GetComponent<UnityEngine.UI.Text>().text = ProModel.clickedModelData.upload_name;
        descContent.GetComponent<UnityEngine.UI.Text>().text = ProModel.clickedModelData.description;

        Debug.Log("Auto Holder   :   "+ProModel.galleryScrollPosition);
        Debug.Log(" Holder Position  :   "+GameObject.Find("GalleryModelHolder").transform.localPosition);
        //if user wants to kick off project download run coroutine
        DescriptionManager.favSelectionsOn = false;
        ConfirmSelectionMenu.madeSelection = false;
        //wait for confirm menu and load project and scene if logged in
        StartCoroutine(WaitForMenuConfirm(obj3 =>
        {
            
            // ConfirmOn being false means the user declined.
            if (!ConfirmSelectionMenu.ConfirmOn)
            {
                Debug.Log("DESC CANVAS");
                descCanvas.GetComponent<Canvas>().enabled = false;
                if(GameObject.Find("AccountButton")){
                    GameObject.Find("AccountButton").GetComponent<UnityEngine.UI.Button>().interactable = true;

                }
                Destroy(descCanvas);


                return;
            }

            //if logged in go immediately to project since loading if screen
            //if not, go to modellogin and send gallery model with it to log in
            if (SyraRia.getUserEmail().Length > 0 || SmartLinkAction.fromSmartLink)
            {
                // The upload name is passed to the loading scene through a static field.
                ActiveScreenManager.sendSceneName = ProModel.clickedModelData.upload_name;
                SmartLinkAction.fromSmartLink = false;
                SceneManager.LoadScene("Scenes/LoadingScene", LoadSceneMode.Single);
               
            }
            else
            {
                Screen.orientation = ScreenOrientation.Portrait;
                Screen.autorotateToPortrait = true;
                SceneManager.LoadScene("Login", LoadSceneMode.Single);
            }

        }));
    }

    IEnumerator WaitForModelLoading(System.Action<bool> done)
    {
        // Waits one frame, then calls done with true.
        yield return null;

        done(true);
    }
    //wait for menu to return yes  or no
    IEnumerator WaitForMenuConfirm(System.Action<bool> done)
    {
        // Polls once per frame with no timeout, so the callback runs only after
        // ConfirmSelectionMenu sets madeSelection.
        while (!ConfirmSelectionMenu.madeSelection)
            yield return null;

        done(true);
    }


}
