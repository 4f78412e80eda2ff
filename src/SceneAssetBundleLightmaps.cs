/*
 * Reapplies stored lightmap index and scale-offset values to the listed renderers twelve seconds
 * after Awake; an empty or missing list starts nothing.
 */
using UnityEngine;
using System.Collections;
using System;

public class SceneAssetBundleLightmaps : MonoBehaviour {

    [SerializeField]
    private RendererInfo[] m_RendererInfo;

    private void Awake()
    {
        if (m_RendererInfo == null || m_RendererInfo.Length == 0)
        {
            return;
        }
        StartCoroutine(waitToApply());
    }

    IEnumerator waitToApply()
    {
        yield return new WaitForSeconds(12);
        Debug.Log("assigning lightmaps...");
        ApplyRendererInfo(m_RendererInfo);
    }

    private static void ApplyRendererInfo(RendererInfo[] infos)
    {
        for (int i = 0; i < infos.Length; i++)
        {
            var info = infos[i];
            info.renderer.lightmapIndex = info.lightmapIndex;
            info.renderer.lightmapScaleOffset = info.lightmapOffsetScale;
        }
    }

    /// <summary>
    /// Serializable so the array is saved with the component; each entry pairs one renderer with
    /// the lightmap slot and UV scale-offset it should use.
    /// </summary>
    [Serializable]
    struct RendererInfo
    {
        public Renderer renderer;
        public int lightmapIndex;
        public Vector4 lightmapOffsetScale;
    }
}
