/*
 * Prepares an imported model's materials once, at Start. Every Renderer in the scene gets the
 * Standard shader when the model is neither tilted nor double, and glass-named materials are
 * replaced by Glassmat. Then every GameObject whose name holds a see-through keyword also gets
 * Glassmat. Last, the reticle gets its GoogleVR shader, and when the model has no sky spheres,
 * modelSphere's meshes switch to an unlit textured shader.
 */
using UnityEngine;
using System.Linq;

public class TransparentImport : MonoBehaviour
{

    public Material Glassmat;
    private GameObject[] glass;
    private Renderer[] Importmat;
    private Material[] multimat;
    Shader standardShader;
    void Start()
    {
        if (CloudTrackandMove.modelData.tilt == false && CloudTrackandMove.modelData.isDouble == false)
        {
            standardShader = Shader.Find("Standard");
        }
        else
        {
            standardShader = Shader.Find("SyraRiaStandardCullOff");
        }

        Importmat = FindObjectsOfType<Renderer>();
        for (int i = 0; i < Importmat.Length; ++i)
        {
            if (CloudTrackandMove.modelData.tilt == false && CloudTrackandMove.modelData.isDouble == false)
            {
                // Writes to the shared material, so every renderer using the same material asset
                // gets this shader.
                Importmat[i].sharedMaterial.shader = standardShader;
            }
            if (Importmat[i].sharedMaterials.Length > 1)
            {
                int multimat = Importmat[i].sharedMaterials.Length;
                for (int j = 0; j < multimat; j++)
                {
                    if (CloudTrackandMove.modelData.tilt == false && CloudTrackandMove.modelData.isDouble == false)
                    {
                        Importmat[i].sharedMaterials[j].shader = standardShader;
                    }
                    if (Importmat[i].sharedMaterials[j].name.ToLower().Contains("glass"))
                    {
                        // sharedMaterials returns a copy of the array, so the slot is replaced in
                        // that copy and the whole array is assigned back.
                        Material[] materials = Importmat[i].sharedMaterials;
                        materials[j] = Glassmat;
                        Importmat[i].sharedMaterials = materials;
                    }
                }
            }
            else
            {
                // Reading .material gives this renderer its own material instance; lowercasing
                // makes a name such as "Glass_01" match.
                if (Importmat[i].material.name.ToLower().Contains("glass"))
                {
                    Importmat[i].sharedMaterial = Glassmat;
                }
            }
        }

        glass = FindObjectsOfType<GameObject>();
        for (int i = 0; i < glass.Length; i++)
        {
            Renderer renderer = glass[i].GetComponent<Renderer>();
            if (renderer == null)
            {
                continue;
            }

            // Every keyword leads to the same result: an object named "Window_Frame" lowercases to
            // window_frame, matches "window" and takes Glassmat. Objects without a Renderer were
            // skipped above.
            if (glass[i].name.ToLower().Contains("glazed"))
            {
                renderer.sharedMaterial = Glassmat;
            }
            else if (glass[i].name.ToLower().Contains("glazing"))
            {
                renderer.sharedMaterial = Glassmat;
            }
            else if (glass[i].name.ToLower().Contains("clear"))
            {
                renderer.sharedMaterial = Glassmat;
            }
            else if (glass[i].name.ToLower().Contains("window"))
            {
                renderer.sharedMaterial = Glassmat;
            }
            else if (glass[i].name.ToLower().Contains("glass"))
            {
                renderer.sharedMaterial = Glassmat;
            }
            else if (glass[i].name.ToLower().Contains("transparent"))
            {
                renderer.sharedMaterial = Glassmat;
            }
            else if (glass[i].name.ToLower().Contains("transparency"))
            {
                renderer.sharedMaterial = Glassmat;
            }
            else
            {

            }
        }
        // Needs an object named GvrReticlePointer with a MeshRenderer in the scene.
        GameObject.Find("GvrReticlePointer").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("GoogleVR/Reticle");

        //add shader for sky spheres
        if (CloudTrackandMove.modelData.sky_spheres == null)
        {
            // Both blocks set Unlit/Texture on every MeshRenderer under modelSphere; the second
            // runs only when modelSphere itself has one.
            if (GameObject.Find("modelSphere"))
            {
                MeshRenderer[] Renderer = GameObject.Find("modelSphere").GetComponentsInChildren<MeshRenderer>();
                for (int i = 0; i < Renderer.Length; i++)
                {
                    Debug.Log("MR   = " + i);
                    Renderer[i].sharedMaterial.shader = Shader.Find("Unlit/Texture");
                }
            }

            if (GameObject.Find("modelSphere") && GameObject.Find("modelSphere").GetComponent<MeshRenderer>())
            {
                MeshRenderer[] Renderer = GameObject.Find("modelSphere").GetComponentsInChildren<MeshRenderer>();
                foreach (MeshRenderer Rend in Renderer)
                {
                    Rend.sharedMaterial.shader = Shader.Find("Unlit/Texture");
                }
            }
        }
    }
}
