/*
 * Acts as a colour tile: preview copies its own Image colour and texts into the shared preview
 * fields and moves the selection border onto itself. It then applies through ColorSelection, with
 * apply dropdown index 0 meaning room, 2 meaning all, and anything else this object only.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class Preview : MonoBehaviour
{
    public Image previewImage;
    public Text nameText;
    public Text colorNumberText;

    public string name;
    public string colorNumber;

    public Text brandText;
    public string Brand;

    public Image selectBorder;


    public void preview()
    {
        previewImage.color = GetComponent<Image>().color;
        nameText.text = name;
        colorNumberText.text = colorNumber;
        brandText.text = Brand;

        selectBorder.gameObject.SetActive(true);
        selectBorder.transform.SetParent(gameObject.transform, false);
        selectBorder.transform.localPosition = new Vector3(0, 0, 0);

        ColorSelection csc = FindObjectOfType<ColorSelection>();
        if(csc.applyTypeDropdown.value == 0)
            csc.applyRoom();
        else if (csc.applyTypeDropdown.value == 2)
            csc.applyAll();
        else
            csc.apply();
    }
}
