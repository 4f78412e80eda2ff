/*
 * Every frame, makes the panels follow the toggle: when it is on, only the small background panel
 * shows; when it is off, the main background and hideThisPanel show and the small panel hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowPanelBackground : MonoBehaviour
{
    [SerializeField]
    private GameObject MainBackgroundPanel;
    [SerializeField]
    private GameObject SmallBackgroundPanel;
    [SerializeField]
    private GameObject hideThisPanel;

    [SerializeField]
    private Toggle showBackground;
    
    // Update is called once per frame
    void Update()
    {
        MainBackgroundPanel.SetActive(!showBackground.isOn);
        hideThisPanel.SetActive(!showBackground.isOn);
        SmallBackgroundPanel.SetActive(showBackground.isOn);
    }
}
