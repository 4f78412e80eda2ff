using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Base for recorded changes. Subclasses need a public parameterless constructor and public get/set
/// properties to survive a JSON round trip. materialController is not part of the saved data, so
/// subclasses find it on first use.
/// </summary>
public abstract class DesignerAction {
    #region Private Variables

    /// <summary>
    /// Reference found in the current active session to appropriately change the material.
    /// </summary>
    protected MaterialController materialController;

    #endregion

    #region Public Variables

    /// <summary>
    /// Indicates the position of the order of the change.
    /// </summary>
    public int order { get; set; }

    /// <summary>
    /// The GameObject's name that is to be changed.
    /// </summary>
    public string gameobject { get; set; }

    #endregion

    /// <summary>
    /// Applies the change to the respective GameObject based on it's orderindx
    /// </summary>
    public abstract void apply();
}
