using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;

/// <summary>
/// Tracks the scene object being swapped and its matching template asset under "SwapObjects".
/// </summary>
public class ObjectController : MonoBehaviour {

    [HideInInspector]
    public Dictionary<string, List<GameObject>> objectDict;

    // The current GameObject we are swapping
    [HideInInspector]
    public GameObject currentObject;
    [HideInInspector]
    public GameObject currentAssetObject;
    [HideInInspector]
    public string currentObjectType;

    /// <summary>
    /// Objects are linked to templates by the text of a Text component, not by name. On a miss, the
    /// type and asset are left empty.
    /// </summary>
    public void setCurrentObject(GameObject obj)
    {
        currentObject = obj;
        currentObjectType = null;
        currentAssetObject = null;
        bool madeMatch = false;
        string objectID = getObjectID(obj);
        // Templates are gathered lazily the first time an object is selected.
        if (objectDict == null)
        {
            objectDict = new Dictionary<string, List<GameObject>>();
            gatherObjects();
        }

        if(objectID != null)
        {
            // find the object in the dictionary and store both the type that it was and the asset object for use in previewing it
            foreach (KeyValuePair<string, List<GameObject>> pair in objectDict) {
                foreach (GameObject asset in pair.Value)
                {
                    if (objectID == getObjectID(asset))
                    {
                        madeMatch = true;
                        currentObjectType = pair.Key;
                        currentAssetObject = asset;

                        // assets should not be active when the scene loads
                        if(currentAssetObject.GetComponent<Renderer>())
                        {
                            currentAssetObject.GetComponent<Renderer>().enabled = true;
                        }
                        else
                        {
                            currentAssetObject.GetComponentInChildren<Renderer>().enabled = true;
                        }
                        break;
                    }
                }
                if (madeMatch) break;
            }
        }
        else
        {
            // Clearing the asset sends later preview code a null object.
            Debug.LogError("ID for \"" + obj.name + "\" could not be found");
            currentAssetObject = null;
        }
    }

    // Gets the ID of the object. The object must have a Text component or a child with a Text component
    private string getObjectID(GameObject obj)
    {
        Text t = obj.GetComponent<Text>();
        if (t == null)
        {
            t = obj.GetComponentInChildren<Text>();
        }

        if(t != null)
        {
            return t.text;
        }
        return null;
    }

    /// <summary>
    /// Each child of "SwapObjects" is a type, and its children are the templates. When type names
    /// repeat, only the first is kept.
    /// </summary>
    private void gatherObjects()
    {
        GameObject swapObj = GameObject.Find("SwapObjects");
        foreach (Transform item in swapObj.transform)
        {
            if (!objectDict.ContainsKey(item.name))
            {
                List<GameObject> refObjs = new List<GameObject>();
                foreach (Transform refObj in item)
                {
                    refObjs.Add(refObj.gameObject);
                }
                objectDict.Add(item.name, refObjs);
            }
        }
    }
}
