using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// Shows a product info panel and keeps clicks on it from also selecting objects in the scene. Each
/// button calls ignoreClicks, which turns off MaterialController selection and sets isClicking. The
/// next Fire1 release in Update turns selection back on and disables the camera collider.
/// infoPanelPosition anchors the panel for landscape or portrait layouts.
/// </summary>
public class ObjectInfoPopup : MonoBehaviour {

    private bool isClicking;
    public GameObject infoCanvas;
    public Text itemNameText;
    public Text itemModelIDText;
    public Text itemVendorText;
    public Text itemCostText;

    void Start() {

    }
    void Update() {
        if (Input.GetButtonUp("Fire1") && isClicking) {
            MaterialController.selecting = true;
            MaterialController.cameraCollider.enabled = false;
            isClicking = false;
        }
    }

    public void infoPanelPosition(int mode){
        RectTransform rect = infoCanvas.GetComponent<RectTransform>();
        // Mode 1 pins the panel to the bottom centre, 20 units up. Any other value pins it to the
        // top centre, 50 units down.
        if (mode == 1) { //landscape mode
            rect.anchorMax = new Vector2(0.5f, 0);
            rect.anchorMin = new Vector2(0.5f, 0);
            rect.pivot = new Vector2(0.5f, 0);
            rect.offsetMax = new Vector2(600f, 480f);
            rect.anchoredPosition = new Vector2(0, 20);
        }
        else //portrait mode
        {
            rect.anchorMax = new Vector2(0.5f, 1);
            rect.anchorMin = new Vector2(0.5f, 1);
            rect.pivot = new Vector2(0.5f, 1);
            rect.anchoredPosition = new Vector2(0, -50);
            rect.offsetMin = new Vector2(-600f, -500f);
        }
    }

    public void cancel() {
        ignoreClicks();
        infoCanvas.SetActive(false);
    }

    public void openInfoLink() {
        ignoreClicks();
        string link = "https://www.wayfair.com/furniture/pdp/brayden-studio-swiger-convertible-sleeper-sofa-bray2783.html";
        Application.OpenURL(link);
    }


    public void modifyItemButton() {
        MaterialController mController = FindObjectOfType<MaterialController>();
        mController.acceptObjectForEditing();
    }

    public void showInfoCanvas() {
        ignoreClicks();
        // The labels are reset to fixed placeholder text only when the canvas is about to open.
        if (!infoCanvas.GetActive()) {
            itemNameText.text = ("Item Name");
            itemModelIDText.text = ("Item Model ID");
            itemVendorText.text = ("Item Vendor");
            itemCostText.text = ("Item Cost");
        }
        infoCanvas.SetActive(!infoCanvas.GetActive());
    }

    private void ignoreClicks() {
        isClicking = true;
        MaterialController.selecting = false;    
    }
}
