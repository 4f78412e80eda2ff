/*
 * Records which child of a named object is shown. apply() activates the child at indexToApply and
 * deactivates all its siblings, so an index outside the child range leaves every child inactive.
 */
using UnityEngine;

public class SwapAction : DesignerAction {

    // Parameterless constructor needed for deserialization to work.
    public SwapAction() {

    }

    private SwapAction(int indexToApply, string gameobject)
    {
        this.gameobject = gameobject;
        this.indexToApply = indexToApply;
    }

    public int indexToApply { get; set; }

    public static SwapAction createOnIndexForGameobject(int indexToApply, GameObject gameObject)
    {
        return new SwapAction(indexToApply, gameObject.name);
    }

    public override void apply()
    {
        // index follows enumeration order, which matches GetChild order.
        int index = 0;
        GameObject swapObject = GameObject.Find(gameobject);
        Transform swapList = swapObject.transform;

        foreach (Transform child in swapList.transform)
        {
            if (index == indexToApply)
            {
                swapList.GetChild(index).gameObject.SetActive(true);
            }
            else
            {
                swapList.GetChild(index).gameObject.SetActive(false);
            }
            index++;
        }
    }
}
