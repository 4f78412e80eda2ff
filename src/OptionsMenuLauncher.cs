/*
 * Instantiates the MorePanel prefab under the scene's Canvas and points OptionsScrollRect's
 * viewport at that Canvas. The panel's local scale and position are reset after parenting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OptionsMenuLauncher : MonoBehaviour {

    public void showOptions()
    {
        GameObject OptionsMenu = Instantiate(Resources.Load("Menus/MorePanel") as GameObject);
        
        OptionsMenu.transform.SetParent(GameObject.Find("Canvas").transform);
        GameObject.Find("OptionsScrollRect").GetComponent<ScrollRect>().viewport = GameObject.Find("Canvas").GetComponent<RectTransform>();  
        OptionsMenu.transform.localScale = new Vector3(1, 1, 1);
        OptionsMenu.transform.localPosition = new Vector3(0, 0, 0);
    }

}
