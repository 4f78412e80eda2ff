/*
 * Colours a UI text with the highlight colour while the pointer is over this object and sets it
 * back to white on exit; enabling and disabling only log and set an internal flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class HighlightText : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
     [SerializeField]
     public Text theText;

     [SerializeField]
     public Color highlightColor = Color.yellow;

     private bool isEnabled = false;
     public void OnPointerEnter(PointerEventData eventData)
     {
          theText.color = highlightColor;
     }

     public void OnPointerExit(PointerEventData eventData)
     {
          theText.color = Color.white;
     }

     void OnDisable()
     {
          Debug.Log("Here LOL");
          isEnabled = false;
     }

     void OnEnable()
     {
          Debug.Log("ENABLED");
          isEnabled = true;
     }
}
