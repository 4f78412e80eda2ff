/*
 * Sizes a bordered modal panel every frame from the list heights held in AutoListSize, or for one
 * type swaps its layout group to match orientation. For modalType 4 or below, setModalLayout picks
 * a height and a vertical offset, then Update stretches the border to that height and insets the
 * inner panel by borderWidth on each side. For type 5 the object's own aspect picks a horizontal
 * or a vertical layout group. Higher values do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DarModal {
    public class SetUXPrefabSize : MonoBehaviour {
        [SerializeField] private GameObject backgroundPanelColor;
        [SerializeField] private GameObject backgroundBorderColor;
        public GameObject PanelLayout;

        /// <summary>
        /// Inset on each side: a 600×500 border gives a 520×420 panel placed 40 units down.
        /// </summary>
        private float borderWidth = 40;
        private float modalHeight;
        private float modalWidth;

        public int modalType;

        void Update() {
            //set modal content, header, flyout boxes
            if (modalType <= 4) {
                setModalLayout();
                //set height
                backgroundBorderColor.GetComponent<RectTransform>().sizeDelta = new Vector2(backgroundBorderColor.GetComponent<RectTransform>().sizeDelta.x, modalHeight);
                //set width
                Vector2 tempSize = backgroundBorderColor.GetComponent<RectTransform>().sizeDelta;
                //set Panel Height to Border Height - border width
                backgroundPanelColor.transform.localPosition = new Vector3(0, -borderWidth);
                backgroundPanelColor.GetComponent<RectTransform>().sizeDelta = new Vector2(tempSize.x - (2 * borderWidth), tempSize.y - (2 * borderWidth));

            }
            else if (modalType == 5) {//change modal layout object based on orientation
                Vector2 tempSize = GetComponent<RectTransform>().sizeDelta;
                // Wider than tall picks horizontal; square or taller picks vertical. The component
                // check makes each swap happen once per orientation change, and the canvas stays
                // off while one group is removed and the other is added.
                if (tempSize.x > tempSize.y) {
                    if (PanelLayout && !PanelLayout.GetComponent<HorizontalLayoutGroup>()) {
                        gameObject.GetComponent<Canvas>().enabled = false;
                        Destroy(PanelLayout.GetComponent<VerticalLayoutGroup>());
                        PanelLayout.AddComponent<HorizontalLayoutGroup>();
                        gameObject.GetComponent<Canvas>().enabled = true;
                    }
                }
                else {
                    if (PanelLayout && !PanelLayout.GetComponent<VerticalLayoutGroup>()) {
                        gameObject.GetComponent<Canvas>().enabled = false;
                        Destroy(PanelLayout.GetComponent<HorizontalLayoutGroup>());
                        PanelLayout.AddComponent<VerticalLayoutGroup>();
                        gameObject.GetComponent<Canvas>().enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Heights add up from the sections shown: with flex 300, header 60 and footer 40, type 0
        /// gives 400 at y 0 and type 2 gives 340 at y -60. Types without a header move down by the
        /// header height.
        /// </summary>
        void setModalLayout() {
            if (modalType == 0) {//flex content, header, footer
                transform.localPosition = new Vector3(0, 0, 0);
                modalHeight = AutoListSize.flexListHeight + AutoListSize.headerHeight + AutoListSize.footerHeight;
            }
            else if (modalType == 1) {//flex content only
                transform.localPosition = new Vector3(0, -AutoListSize.headerHeight, 0);
                modalHeight = AutoListSize.flexListHeight;
            }
            else if (modalType == 2) {//flex content, footer
                transform.localPosition = new Vector3(0, -AutoListSize.headerHeight, 0);
                modalHeight = AutoListSize.flexListHeight + AutoListSize.footerHeight;
            }
            else if (modalType == 3) {//flex content, header
                transform.localPosition = new Vector3(0, 0, 0);
                modalHeight = AutoListSize.flexListHeight + AutoListSize.headerHeight;
            }
            else {//flex content only
                modalHeight = AutoListSize.flexListHeight;
                transform.localPosition = new Vector3(0, -AutoListSize.headerHeight, 0);
            }
        }
    }

    /// <summary>
    /// Values of SetUXPrefabSize.modalType: a page has header, footer and content, a loader content only.
    /// </summary>
    public static class ModalType {
        public const int Page = 0;
        public const int Loader = 1;
    }
}
