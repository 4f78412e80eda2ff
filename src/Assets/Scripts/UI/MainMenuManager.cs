/*
 * Places a settings menu in front of the main camera, switches its named panels and removes it on
 * close. Opening from gameplay stores the player position and camera angles in static fields that
 * other menus read, and sets the openedMenu flag on whichever camera controller is in the scene.
 * hide clears those flags, re-enables the designer button canvas and destroys the menu object.
 */
namespace Assets.Scripts.UI
{
    using UnityEngine;
    using System;


    public class MainMenuManager : MonoBehaviour
    {
        /// <summary>
        /// Panel shown whenever the menu opens; it must match the name of an entry in Panels
        /// exactly.
        /// </summary>
        private static readonly string defaultPanel = "MainMenuPanel";

        [SerializeField]
        private GameObject[] Panels;

        [SerializeField]
        private GameObject MainGameobject;

        /// <summary>
        /// Set by Start; the Instance getter searches the scene only while this is null, which
        /// includes after the menu object is destroyed.
        /// </summary>
        private static MainMenuManager _Instance;

        /// <summary>
        /// Written by showSettings and onResetSpawn, and read by onSetSpawn, which sends it as the
        /// spawn position.
        /// </summary>
        public static Vector3 holdCameraPosition;

        public static Vector3 holdCameraRotation;

        public static bool isMenuShowing;

        private Camera cam;

        private float menuDistance = 10.0f;

        public static MainMenuManager Instance
        {
            get
            {
                if (_Instance == null)
                {
                    // Get reference from scene.
                    _Instance = FindObjectOfType<MainMenuManager>();
                    return _Instance;
                }
                return _Instance;
            }
        }

        void Start()
        {
            // get the camera in front
            cam = Camera.main;
            _Instance = this;
        }

        /// <summary>
        /// Panels are matched by GameObject name, case-sensitively. The match is activated and all
        /// others deactivated, so an unknown name leaves every panel hidden.
        /// </summary>
        public void showPanel(string name)
        {
            hideAll();
            GameObject panelShowing = null;
            foreach(GameObject each in Panels)
            {
                if (!each.name.Equals(name))
                {
                    each.SetActive(false);
                }
                else
                {
                    each.SetActive(true);
                    panelShowing = each;
                }
            }
            if(panelShowing == null)
            {
                return;
            }
        }

        public void showSettings()
        {
            cam = Camera.main;
            isMenuShowing = true;
            GameObject player;
            // The controller found decides which player is read and which openedMenu flag is set,
            // and that controller's pPlayer must not be null here.
            if (FindObjectOfType<CameraMove>())
            {
                player = CameraMove.pPlayer.gameObject;
                CameraMove.openedMenu = true;
            }
            else
            {
                player = DesignerCameraMove.pPlayer.gameObject;
                DesignerCameraMove.openedMenu = true;
            }
            holdCameraPosition = player.transform.position;
            holdCameraRotation = cam.transform.rotation.eulerAngles;

            // Example: a camera at (0, 1, 0) facing +z puts the menu at (0, 1, 10), because the
            // ray through the viewport centre of a perspective camera runs along its forward axis.
            transform.position = cam.transform.position + (cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f)).direction * menuDistance);
            Quaternion quat = cam.transform.rotation;
            transform.rotation = quat;

            // The renderer under the camera is shown only when VR is on.
            cam.GetComponentInChildren<MeshRenderer>().enabled = ActiveScreenManager.enableVR;
            
            showPanel(defaultPanel);
        }

        /// <summary>
        /// Opens from the intro, where there is no player, so no position is stored and no
        /// controller flag is set.
        /// </summary>
        public void showSettingsFromIntro()
        {
            cam = Camera.main;
            isMenuShowing = true;
            transform.position = cam.transform.position + (cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f)).direction * menuDistance);
            Quaternion quat = cam.transform.rotation;
            transform.rotation = quat;
            
            showPanel(defaultPanel);
        }

        public void hide()
        {
            cam = Camera.main;
            isMenuShowing = false;
            GameObject player;
            if (FindObjectOfType<CameraMove>())
            {
                player = CameraMove.pPlayer.gameObject;
                CameraMove.openedMenu = false;
                CameraMove.openedModelSetupMenu = false;
            }
            else
            {
                // Opened from the intro there is no player controller, so no player either.
                player = DesignerCameraMove.pPlayer ? DesignerCameraMove.pPlayer.gameObject : null;
                DesignerCameraMove.openedMenu = false;
                DesignerCameraMove.openedModelSetupMenu = false;
            }
            hideAll();

            // The renderer may be absent, so it is checked before being disabled.
            if (cam.GetComponentInChildren<MeshRenderer>())
            {
                cam.GetComponentInChildren<MeshRenderer>().enabled = false;
            }

            if (FindObjectOfType<DesignerUIButtonScripts>())
            {

                FindObjectOfType<DesignerUIButtonScripts>().gameObject.GetComponent<Canvas>().enabled = true;
            }
            // The menu is destroyed rather than hidden, so the next opening needs a new instance.
            DestroyObject(gameObject);
        }
         
        private void hideAll()
        {
            foreach(GameObject panel in Panels)
            {
                panel.SetActive(false);
            }
        }

        public void showSpectatorSettings()
        {
        }

        public void showTravelerSettings()
        {
        }

    }
}
