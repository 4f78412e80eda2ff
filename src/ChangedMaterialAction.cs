/*
 * Records a material change to one slot of a named object's renderer so it can be replayed later
 * with apply(). The replacement material is looked up by exact name in the MaterialController's
 * matDict, and that controller is found lazily and cached in the inherited field. SINGLE gives the
 * one renderer its own copy of the slot, ROOM edits the shared material in place, and ALL
 * overwrites every held material with the same name suffix. Only ALL keeps backups, which cancel()
 * copies back.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangedMaterialAction : DesignerAction {
    private Dictionary<Material, Material> cancelApplyAllDict;

    /// <summary>
    /// Used when the action is rebuilt from a saved file; the dictionary must exist because apply()
    /// may reach applyAll.
    /// </summary>
    public ChangedMaterialAction() {
        cancelApplyAllDict = new Dictionary<Material, Material>();
    }

    private ChangedMaterialAction(APPLY_TYPE type, string material_name, int indexToApply, string gameobject) {
        cancelApplyAllDict = new Dictionary<Material, Material>();

        this.type = type;
        this.gameobject = gameobject;
        this.indexToApply = indexToApply;
        this.material_name = material_name;
    }

    public APPLY_TYPE type { get; set; }

    public string material_name { get; set; }

    public int indexToApply { get; set; }

    /// <summary>
    /// Only the object's name is kept, so apply re-finds it with GameObject.Find, which sees active
    /// objects only.
    /// </summary>
    public static ChangedMaterialAction createOfTypeWithMaterialOnIndexForObject(APPLY_TYPE type, string material_name, int indexToApply, GameObject gameObject) {
        return new ChangedMaterialAction(type, material_name, indexToApply, gameObject.name);
    }

    public override void apply() {
        

        // A type matching no case leaves the scene unchanged.
        switch (type) {
            case APPLY_TYPE.SINGLE:
                applySingle();
                break;

            case APPLY_TYPE.ALL:
                applyAll();
                break;
            case APPLY_TYPE.ROOM:
                applyRoom();
                break;
        }
    }

    private void applyAll() {
        GameObject gameObj = GameObject.Find(gameobject);
        Renderer renderer = gameObj.GetComponent<Renderer>();

        if (materialController == null) {
            materialController = Object.FindObjectOfType<MaterialController>();
        }

        Material replaceMaterial = getMaterialFromAssetScene(material_name);
        // The last segment after the delimiter is the suffix that groups related materials. For
        // example, a slot named "Wall___Brick" gives "Brick", and every held material whose name
        // contains "___Brick" is overwritten.
        string[] matSplit = renderer.sharedMaterials[indexToApply].name.Split(new[] { materialController.delimiter }, System.StringSplitOptions.None);
        // A slot name without the delimiter has no group to match, so only the shared material is
        // changed.
        if (matSplit.Length > 1) {
            foreach (Material mat in materialController.materialsHolder) {
                if (mat.name.Contains(materialController.delimiter + matSplit[matSplit.Length - 1])) {
                    // The backup is made before the overwrite so cancel() can restore the earlier
                    // look.
                    Material originalMat = new Material(Shader.Find("Standard"));
                    originalMat.CopyPropertiesFromMaterial(mat);
                    cancelApplyAllDict.Add(mat, originalMat);
                    mat.CopyPropertiesFromMaterial(replaceMaterial);
                }
            }
        }else {
            applyRoom();
        }
    }

    private void applySingle() {
        Material replaceMaterial = getMaterialFromAssetScene(material_name);
        GameObject gameObj = GameObject.Find(gameobject);
        Renderer renderer = gameObj.GetComponent<Renderer>();
        Material[] sharedMaterials = renderer.sharedMaterials;
        // renderer.materials gives this renderer its own material copies, so other objects sharing
        // the original are untouched.
        Material newMaterial = renderer.materials[indexToApply];
        newMaterial.CopyPropertiesFromMaterial(replaceMaterial);
        sharedMaterials[indexToApply] = newMaterial;
        gameObj.GetComponent<Renderer>().sharedMaterials = sharedMaterials;
    }

    private void applyRoom() {
        Material replaceMaterial = getMaterialFromAssetScene(material_name);

        if(replaceMaterial != null) {
            GameObject gameObj = GameObject.Find(gameobject);
            Renderer renderer = gameObj.GetComponent<Renderer>();

            // Editing the shared material in place changes every renderer that uses it.
            renderer.sharedMaterials[indexToApply].CopyPropertiesFromMaterial(replaceMaterial);
        }
    }

    /// <summary>
    /// Searches every list in matDict and returns the first material whose name matches exactly, or
    /// null if none does.
    /// </summary>
    private Material getMaterialFromAssetScene(string mat_name) {
        if (materialController == null) {
            materialController = Object.FindObjectOfType<MaterialController>();
        }

        foreach(KeyValuePair<string, List<Material>> kvp in materialController.matDict) {
            foreach(Material item in kvp.Value) {
                if (item.name == mat_name) {
                    return item;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Only applyAll fills the dictionary, so after a SINGLE or ROOM change this restores nothing.
    /// </summary>
    public void cancel() {
        foreach (KeyValuePair<Material, Material> kvp in cancelApplyAllDict) {
            kvp.Key.CopyPropertiesFromMaterial(kvp.Value);
        }
    }
}
