/*
 * Each time this object is enabled, it asks the scene's ProModelManager to reload its models.
 */
using UnityEngine;

public class ModelRefresher : MonoBehaviour {

    void OnEnable () {
        ProModelManager.getProModelManager ().loadProModels ();
    }
}
