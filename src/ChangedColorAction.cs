using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Records one paint colour put on a material slot of a GameObject found by name, so it can be
/// saved and replayed. cancelColors keeps the colours that apply overwrote, and cancelSlot the
/// material that a SINGLE change replaced in its slot.
/// </summary>
public class ChangedColorAction : DesignerAction {
    private Dictionary<Material, Color> cancelColors;
    private Material cancelSlot;

    /// <summary>
    /// Public parameterless constructor lets the JSON deserializer create the action and then fill
    /// its properties.
    /// </summary>
    public ChangedColorAction() {
        cancelColors = new Dictionary<Material, Color>();
    }

    private ChangedColorAction(APPLY_TYPE type, Color color, int indexToApply, string gameobject) {
        cancelColors = new Dictionary<Material, Color>();

        this.type = type;
        this.gameobject = gameobject;
        this.indexToApply = indexToApply;
        this.color = color;
    }

    public APPLY_TYPE type { get; set; }

    public Color color { get; set; }

    public int indexToApply { get; set; }

    public static ChangedColorAction createOfTypeWithColorOnIndexForObject(APPLY_TYPE type, Color color, int indexToApply, GameObject gameObject) {
        return new ChangedColorAction(type, color, indexToApply, gameObject.name);
    }

    public override void apply() {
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
        Renderer renderer = GameObject.Find(gameobject).GetComponent<Renderer>();

        if (materialController == null) {
            materialController = UnityEngine.Object.FindObjectOfType<MaterialController>();
        }

        // Every held material that shares the slot's suffix after the delimiter is painted.
        string[] matSplit = renderer.sharedMaterials[indexToApply].name.Split(new[] { materialController.delimiter }, StringSplitOptions.None);
        if (matSplit.Length > 1) {
            foreach (Material mat in materialController.materialsHolder) {
                if (mat.name.Contains(materialController.delimiter + matSplit[matSplit.Length - 1])) {
                    paint(mat);
                }
            }
        } else {
            applyRoom();
        }
    }

    private void applySingle() {
        GameObject gameObj = GameObject.Find(gameobject);
        Renderer renderer = gameObj.GetComponent<Renderer>();
        Material[] sharedMaterials = renderer.sharedMaterials;
        cancelSlot = sharedMaterials[indexToApply];
        // renderer.materials hands back per-renderer "(Instance)" copies, so only this object
        // changes. The array is written back through sharedMaterials so the other slots keep their
        // current materials.
        Material newMaterial = renderer.materials[indexToApply];
        paint(newMaterial);
        sharedMaterials[indexToApply] = newMaterial;
        renderer.sharedMaterials = sharedMaterials;
    }

    private void applyRoom() {
        // Paints the shared material in place, so every renderer that uses it changes too.
        paint(GameObject.Find(gameobject).GetComponent<Renderer>().sharedMaterials[indexToApply]);
    }

    private void paint(Material mat) {
        if (!cancelColors.ContainsKey(mat)) {
            cancelColors.Add(mat, mat.color);
        }
        mat.color = color;
    }

    /// <summary>
    /// Puts back the colours that apply overwrote, and for SINGLE the slot's earlier material.
    /// </summary>
    public void cancel() {
        foreach (KeyValuePair<Material, Color> kvp in cancelColors) {
            kvp.Key.color = kvp.Value;
        }
        cancelColors.Clear();
        if (cancelSlot != null) {
            Renderer renderer = GameObject.Find(gameobject).GetComponent<Renderer>();
            Material[] sharedMaterials = renderer.sharedMaterials;
            sharedMaterials[indexToApply] = cancelSlot;
            renderer.sharedMaterials = sharedMaterials;
            cancelSlot = null;
        }
    }
}
