/*
 * On start, and on each resume from pause, asks SmartLinkManager for a pending link. When one
 * arrives, it stores the linked model and this object's Image in ProModel, then downloads the
 * model's thumbnail. The thumbnail coroutine sets haveGalleryImage when it finishes, which
 * releases WaitForDownloading. That marks the launch as coming from a link and opens the auto-load
 * page.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SmartLinkAction : MonoBehaviour {

    private Sprite spriteBlank;
    private bool haveGalleryImage = false;
    public static bool fromSmartLink = false;

    void Start () {

        openSmartLink();
    }
	
	void OnApplicationPause(bool pauseStatus){

		//only when resuming
		//can only work if this SmartLinkAction file is always instantiated
		if (pauseStatus == false) {
			Debug.Log ("on background open");

            openSmartLink();
		}

	}

    void Update(){}

    private void openSmartLink(){

        Debug.Log("Loaded scene...");

        SmartLinkManager.getSmartLink().getCadSmartLink(action =>
        {

            Debug.Log("getting smartlink now");

            // A null action means there is no link to open, so nothing is changed.
            if (action == null)
            {
                Debug.Log("Smartlink is null");

                return;
            }

            ProModel.clickedModelImage = GetComponent<Image>();
            ProModel.clickedModelData = action.model;

            // Reset before the download starts, so the waiter cannot proceed on a flag left over
            // from an earlier link.
            haveGalleryImage = false;

            Debug.Log("Gallery Thumbnail Loaded");

            StartCoroutine(VRGalleryIconDownload());
            StartCoroutine(WaitForDownloading(obj2 => {

                Debug.Log("Finished downloading model images...");
                fromSmartLink = true;
                FindObjectOfType<AutoModelLandingPage>().showAutoLoad();

            }));

        }, true);
    }

    IEnumerator VRGalleryIconDownload()
    {

        UnityWebRequest req = UnityWebRequest.GetTexture("https://s3.amazonaws.com/syraria-storage/thumbnails/" + ProModel.clickedModelData.id + ".jpg");
        yield return req.Send();

        // Any status other than 200 falls back to the Dome texture from Resources, so the image
        // still gets a sprite.
        if (req.responseCode == 200)
        {
            Texture2D texture = DownloadHandlerTexture.GetContent(req);

            ProModel.clickedModelImage.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        }
        else
        {
            Texture2D nullTexture = (Texture2D)Resources.Load("Dome", typeof(Texture2D));

            spriteBlank = Sprite.Create(nullTexture, new Rect(0f, 0f, nullTexture.width, nullTexture.height), new Vector2(0.5f, 0.5f));
            ProModel.clickedModelImage.sprite = spriteBlank;
        }

        // Set in both branches, so the auto-load page opens even after a failed download.
        haveGalleryImage = true;
        yield return null;
    }

    IEnumerator WaitForDownloading(Action<bool> done)
    {

        while (!haveGalleryImage)
        {
            yield return null;
        }

        done(true);
    }

    IEnumerator WaitForGalleryLoad(Action  <bool> done)
    {

        // Polls by name once per frame until a GalleryModel clone exists, then calls done with
        // true.
        while(GameObject.Find("GalleryModel(Clone)") == null)
        {
            yield return null;
        }

        done(true);
    } 
}
