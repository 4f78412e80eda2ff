using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SyraRia_Components;
using Newtonsoft.Json;

/// <summary>
/// Subclasses must supply downloadModel; deleting is optional and does nothing unless overridden.
/// </summary>
public abstract class ModelManager : MonoBehaviour
{
	public virtual void deleteProModel(ProModel model)
	{

	}

	public abstract void downloadModel(ProModel model);
}

namespace SyraRia_Components { }
