using System.Linq;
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

	/// <summary>
	/// Only this page's rows are shown, modelsPerPage to a page; the page count rounds up, e.g. 10 models give
	/// 3 pages. With more than one page the count is shown and next is off on the last page.
	/// A load starts on a page that exists, e.g. page 1 once a list of 6 has shrunk to 3.
	/// </summary>
	protected static ProModelData[] pageRows(ProModelData[] newModelData, ref int pageNum, Text pageText, int modelsPerPage, ref int maxPageNum, Text maxPageText, Button nextPageButton)
	{
		pageNum = Mathf.Clamp(pageNum, 1, Mathf.Max(1, (int)Mathf.Ceil((float)newModelData.Length / (float)modelsPerPage)));
		pageText.text = pageNum.ToString();
		if (newModelData.Length > modelsPerPage)
		{
			nextPageButton.interactable = true;
			maxPageNum = (int)Mathf.Ceil((float)newModelData.Length / (float)modelsPerPage);
			maxPageText.text = maxPageNum.ToString();
			if (pageNum == maxPageNum) nextPageButton.interactable = false;
		}
		return newModelData.Skip((pageNum - 1) * modelsPerPage).Take(modelsPerPage).ToArray();
	}
}

namespace SyraRia_Components { }
