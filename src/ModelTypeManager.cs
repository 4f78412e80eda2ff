/*
 * Button handlers that switch the scene's ProModelManager to favorites, shares or projects. Each
 * one sets loadAPIType before calling loadProModels, so the reload reads the new type.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ModelTypeManager : MonoBehaviour {
    public ModelTypeManager () {

    }
    public void FavSelected () {
        FindObjectOfType<ProModelManager> ().loadAPIType = APITypeEnum.Favorites;
        FindObjectOfType<ProModelManager> ().loadProModels ();
    }

    public void SharesSelected () {
        FindObjectOfType<ProModelManager> ().loadAPIType = APITypeEnum.Shares;
        FindObjectOfType<ProModelManager> ().loadProModels ();

    }

    public void ProjectsSelected () {
        FindObjectOfType<ProModelManager> ().loadAPIType = APITypeEnum.Projects;
        FindObjectOfType<ProModelManager> ().loadProModels ();

    }
}
