/*
 * Every frame, resizes a list to fill the canvas height left between a header and a footer, and
 * pins the footer to the bottom of the canvas. The measured heights are published in static fields
 * so other code can read them.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoListSize : MonoBehaviour
{

    [SerializeField]
    private GameObject CanvasObject;
    [SerializeField]
    private GameObject HeaderObject;
    [SerializeField]
    private GameObject FooterObject;
    [SerializeField]
    private GameObject ListObject;

    //flex size and header/footer sizes
    public static float flexListHeight;
    public static float headerHeight;
    public static float footerHeight;
    //private widths and canvas scaling
    private float headerWidth;

    void Update()
    {
        //get header width
        headerWidth = HeaderObject.GetComponent<RectTransform>().rect.width;
        //get header and footer sizes
        headerHeight = HeaderObject.GetComponent<RectTransform>().rect.height;
        footerHeight = FooterObject.GetComponent<RectTransform>().rect.height;

        RectTransform RT = CanvasObject.GetComponent<RectTransform>();
        //calculate scale factor
        float scaleFactor = RT.sizeDelta.x / CanvasObject.GetComponent<CanvasScaler>().referenceResolution.x;
        //determine flex list size
        flexListHeight = (RT.rect.height / scaleFactor) - headerHeight - footerHeight;
        //set list size
        ListObject.GetComponent<RectTransform>().sizeDelta 
            = new Vector2(headerWidth, flexListHeight);
        //move footer
        FooterObject.transform.localPosition = new Vector3(0, -(RT.rect.height / scaleFactor));
        
        
    }


}
