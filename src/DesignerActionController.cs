using UnityEngine;
using System.IO;

using Newtonsoft.Json;

/// <summary>
/// Responsible for controlling the saving, loading, and final application of all teh designer file data.
/// </summary>
public class DesignerActionController {
    #region Singleton Variables

    /// <summary>
    /// Holds the current singleton instance of the action controller for this session.
    /// </summary>
    private static DesignerActionController _singletonActionController = null;

    #endregion

    #region Non Serializable Variables

    /// <summary>
    /// Hold the entire current selection of designer changes appropriated to this session.
    /// </summary>
    private DesignerFileFormat currentDesignerFile;

    #endregion

    #region Public Variables

    /// <summary>
    /// What file is requested to be loaded after switching levels.
    /// </summary>
    public string fileToLoad;

    #endregion

    #region Constructor

    /// <summary>
    /// The constructor for the actual singleton instance this controller represents. Prefer the getter found below.
    /// </summary>
    public DesignerActionController() {
        currentDesignerFile = new DesignerFileFormat();
    }

    /// <summary>
    /// Gets the current single instance of this controller. If one is not found then it instantiates a new instance. Then it returns
    /// the instance found or the new one created.
    /// </summary>
    /// <returns></returns>
    public static DesignerActionController getDesignerActionController() {
        // Created on first use. As a plain static it outlives scene loads, which carries
        // fileToLoad from the menu into the design scene.
        if(_singletonActionController == null) {
            return _singletonActionController = new DesignerActionController();
        }

        return _singletonActionController;
    }

    #endregion

    /// <summary>
    /// Will attempt to load the queued file is one is found.
    /// </summary>
    public static void loadQueuedFile() {
        DesignerActionController controller = getDesignerActionController();
        // Cleared after loading so the same file is not replayed again on a later call.
        if(controller.fileToLoad != null) {
            controller.load(controller.fileToLoad);
            controller.fileToLoad = null;
        }
    }


    #region Public Actions

    /// <summary>
    /// Adds the designer action to the current designer file.
    /// </summary>
    /// <param name="action"></param>
    public void add(DesignerAction action) {
        currentDesignerFile.add(action);
    }

    /// <summary>
    /// Loads the designer file that is given to the method. Tries to deserialize the contents into 
    /// the already created object controller for the defined session.
    /// </summary>
    /// <param name="file">What file to attempt to load contents from.</param>
    public void load(string file = "") {
        // Check if the file given is a file that exists
        if(!File.Exists(file)) {
            // A missing file leaves the current design unchanged.
            Debug.LogError("This configuration file does not exist.");
            return;
        }
        // If deserializing throws, the assignment never happens and the previous design stays
        // current. Text such as "null" yields null and is replaced by an empty design.
        try {
            // Attempt to apply the contents of the json file to the already instantiated object
            if((currentDesignerFile = JsonConvert.DeserializeObject<DesignerFileFormat>(File.ReadAllText(file))) == null) {
                // If the deserialization of the contents fails it will return null so we re-instantiate the session variable
                currentDesignerFile = new DesignerFileFormat();
            }
        }catch(JsonException ex) {          
                Debug.LogError(ex.Message);
            // If the file is incorrect or the contents are unreadable, then inform the user with the developer's message
            // that explains why the contents could not be loaded.
            return;
        }

        // The name comes from the file, so save() writes back to the same path:
        // "/scenename_Kitchen.homedesigner" gives "Kitchen".
        currentDesignerFile.name = Path.GetFileNameWithoutExtension(file).Substring("scenename_".Length);
        // Update the objects with the serialized instructions
        applyChangesFromCurrentDesignFile();
    }

    /// <summary>
    /// Saves all the items in DesignerFileFormat object to a json string and writes it to the designer file.
    /// </summary>
    public void save() {
        if (currentDesignerFile == null) {
            Debug.LogError("There is not a designer file loaded.");
            return;
        }
        using (var file = new StreamWriter(new FileStream(Application.persistentDataPath + "/scenename_" + currentDesignerFile.name + ".homedesigner", FileMode.Create))) {
            try {
                // Serializing triggers OnSerializing, which fills the per-type lists from the
                // ordered list.
                file.Write(JsonConvert.SerializeObject(currentDesignerFile));
            }catch(JsonException ex) {
                Debug.LogError(ex.Message);
            }finally {
                file.Close();
            }
        }  
    }

    /// <summary>
    /// Names the current design, as a new save does, so save() writes to that design's file.
    /// </summary>
    public void setName(string name) {
        currentDesignerFile.name = name;
    }

    #endregion

    /// <summary>
    /// Responsible for starting the actions in the order retrieved to the deserialized file.
    /// </summary>
    private void applyChangesFromCurrentDesignFile() {
        // Actions run in list order, which after a load is sorted by order number, so later
        // changes override earlier ones.
        currentDesignerFile.getChanges().ForEach((action) => {
            action.apply(); 
        });
    }
}
