/*
 * Sets up the scene's environment from a static model record. Start creates a large floor plane,
 * applies the saved player position, view yaw, move mode, speed, light, height and settings flags
 * to shared menu state, picks a floor texture and placement per sky name, and sets the directional
 * light's sun and house angles. A coroutine started in Start picks the backdrop from the static
 * SkySphere string: an existing or new sky sphere, a loaded skybox material, or a solid camera
 * colour. A new sphere gets its image downloaded and cached on disk when online, or read from that
 * cache when offline. Update keeps the sphere centred above this object and mirrors showFloor onto
 * the plane.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;

public class CloudTrackandMove : MonoBehaviour
{

     /// <summary>
     /// Backdrop selector read by SkysphereLoad: "None" and "FloorOnly" use a sphere or the default
     /// skybox, "Black", "Blue" and "White" give a plain colour, and anything else, null included,
     /// the default skybox. The download coroutine sets it to "None" when no image is available.
     /// </summary>
     public static string SkySphere = null;
     public GameObject Player;
     private float smallz;
     private float bound;
     private GameObject PlaceHolderCI;

     private GameObject SphereSkyObject;

     /// <summary>
     /// Saved model settings; when null, Start applies none of them and leaves the light's rotation
     /// unchanged.
     /// </summary>
     public static ProModelData modelData;
     /// <summary>
     /// Vertical offset of the sky sphere above this object.
     /// </summary>
     public static float skyHeight;
     /// <summary>
     /// Floor plane visibility, applied every Update; Start overwrites it from the model data when
     /// present.
     /// </summary>
     public static bool showFloor;

     private GameObject my_plane;
     private Camera cam;

     private GameObject lt;

     void Start()
     {
          // cam is set before the coroutine starts, because the coroutine runs to its first yield
          // at once and may use the camera.
          cam = Camera.main;
          StartCoroutine(SkysphereLoad());

          my_plane = GameObject.CreatePrimitive(PrimitiveType.Plane);
          // A plane primitive is 10 units across, so a scale of 800 makes an 8000-unit floor,
          // placed 0.1 below the origin.
          my_plane.transform.localScale = new Vector3(800, 800, 800);
          my_plane.transform.localPosition = new Vector3(0, -0.100f, 0);
          my_plane.name = "modelFloor";
          my_plane.GetComponent<MeshRenderer>().enabled = showFloor;

          // Read again only when model data is present, where the sun angle code needs an object
          // with this exact name.
          lt = GameObject.Find("Directional light");

          if (modelData != null)
          {
               // Saved positions and rotation are strings written with a dot, so they are read in the
               // invariant culture whatever the device locale; float.Parse throws on a malformed
               // value.
               Player.gameObject.transform.position = new Vector3(float.Parse(modelData.position.x, CultureInfo.InvariantCulture), float.Parse(modelData.position.y, CultureInfo.InvariantCulture), float.Parse(modelData.position.z, CultureInfo.InvariantCulture));

               cam.transform.localEulerAngles = new Vector3(0, float.Parse(modelData.position.ry, CultureInfo.InvariantCulture), 0);
               Debug.Log("local RY :  " + float.Parse(modelData.position.ry, CultureInfo.InvariantCulture));

               // Pushes the saved navigation settings into the static menu state that the movement
               // code reads.
               MoveMenu.updatePlayerPrefMoveMode(modelData.moveMode);
               SpeedMenu.navigationSpeed = modelData.speed;
               LightMenu.lightSetting = modelData.lighting;

               HeightMenu.updatePlayerPrefHeight(modelData.height);

               showSettings.showSettingsOn = modelData.showSettings;
               HasGalleryCheck.showModelSetupOn = modelData.has_gallery;

               Debug.Log("settings from Cloud   " + showSettings.showSettingsOn);

               showFloor = modelData.floor;
               // Any sky other than "None" loads a floor texture from Resources named after it
               // with "DiskImage" appended; Valley, Road and Dock then tile it, and Road and Dock
               // also shift the plane.
               if (modelData.sky_sphere != "None")
               {
                    Texture td = (Texture)Resources.Load(modelData.sky_sphere + "DiskImage");
                    my_plane.GetComponent<MeshRenderer>().material.mainTexture = td;

                    if (modelData.sky_sphere == "Valley")
                    {
                         my_plane.GetComponent<Renderer>().material.mainTextureScale = new Vector2(100, 100);
                    }
                    else if (modelData.sky_sphere == "Road")
                    {
                         my_plane.GetComponent<Renderer>().material.mainTextureScale = new Vector2(50, 50);
                         my_plane.transform.localPosition = new Vector3(-100, -0.100f, -100);
                    }

                    else if (modelData.sky_sphere == "Dock")
                    {
                         my_plane.GetComponent<Renderer>().material.mainTextureScale = new Vector2(10, 10);
                         my_plane.transform.localPosition = new Vector3(-300, -0.100f, 100);
                    }
                    else if (modelData.sky_sphere == "FloorOnly")
                    {
                         cam.clearFlags = CameraClearFlags.Skybox;
                    }

               }
               else
               {
                    // Without a named sky the camera clears to the skybox, as it also does for
                    // FloorOnly.
                    cam.clearFlags = CameraClearFlags.Skybox;
               }
          }

          // With more than two lights in the scene the camera's own light is turned off, otherwise
          // on; the main camera must carry a Light component.
          Light[] allLights = FindObjectsOfType<Light>();
          if (allLights.Length > 2)
          {
               Camera.main.GetComponent<Light>().enabled = false;
          }
          else
          {
               Camera.main.GetComponent<Light>().enabled = true;
          }

          // The sun angles below come from the model data; without it the light keeps its rotation.
          if (modelData == null)
          {
               return;
          }
          Vector3 ltRot = lt.transform.eulerAngles;

          Vector3 newRot;
          // The branch depends on the light's current roll: above 170 the pitch is the sun angle,
          // otherwise 180 minus it, so a sun angle of 30 gives 150.
          if(ltRot.z > 170)
          {
               newRot = new Vector3(modelData.sun_angle, ltRot.y, ltRot.z);
          }
          else
          {
               newRot = new Vector3(180 - modelData.sun_angle, ltRot.y, ltRot.z);
          }
          lt.transform.eulerAngles = newRot;

          // Re-reading picks up the Euler triple Unity derives from the stored rotation, which can
          // differ from the one written, before the yaw becomes the house angle.
          ltRot = lt.transform.eulerAngles;
          newRot = new Vector3(ltRot.x, modelData.house_angle, ltRot.z);
          lt.transform.eulerAngles = newRot;

     }

     void Update()
     {

          if (SphereSkyObject != null)
          {
               // Keeps the sphere centred on this object and raised by skyHeight, so the backdrop
               // follows it.
               SphereSkyObject.transform.position = new Vector3(transform.position.x, transform.position.y + skyHeight, transform.position.z);
               // The model's sky rotation is applied only while no menu is open and the model has
               // a sky record.
               if (!CameraMove.openedMenu && modelData.sky_spheres != null)
               {
                    SphereSkyObject.transform.localEulerAngles = new Vector3(0.0f, modelData.sky_spheres.rotation, 0.0f);
               }

          }

          my_plane.GetComponent<MeshRenderer>().enabled = showFloor;

     }


     /// <summary>
     /// When online, downloads the sphere image for the model's sky id, shows it with the
     /// street-view shader and writes it as a JPEG under persistentDataPath/vCAD/Sky/&lt;id&gt;;
     /// when offline, loads that cached file instead. With no sky record, or offline with no cached
     /// file, SkySphere becomes "None" and the sphere stays untextured; a response other than 200
     /// changes nothing.
     /// </summary>
     IEnumerator skysphereImageDownload()
     {
          if (UserSettingsManager.InternetOn)
          {
               if (modelData.sky_spheres != null)
               {
                    UnityWebRequest req = UnityWebRequest.GetTexture("https://storage.example/skyspheres/" + modelData.sky_spheres.skysphere_id + "/master.jpg");
                    // The coroutine resumes once the request finishes.
                    yield return req.Send();
                    string dir = Application.persistentDataPath + "/vCAD/Sky/" + modelData.sky_spheres.skysphere_id;

                    if (req.responseCode == 200)
                    {

                         Texture2D logo = DownloadHandlerTexture.GetContent(req);
                         SphereSkyObject.GetComponent<Renderer>().material.mainTexture = logo;
                         SphereSkyObject.GetComponent<Renderer>().material.shader = Shader.Find("StreetViewConverter/StreetPreView");

                         // Caching to disk happens only when the decoded texture is not null.
                         if (logo != null)
                         {
                              Texture2D logoData = DownloadHandlerTexture.GetContent(req);

                              // The cache folder is created on first use for each sky id.
                              if (!System.IO.Directory.Exists(dir))
                              {
                                   System.IO.Directory.CreateDirectory(dir);
                                   Debug.Log("write folder");
                              }
                              else
                              {
                                   Debug.Log(dir);
                              }

                              // The texture is re-encoded as JPEG, so the cached file is a new
                              // encoding rather than the downloaded bytes.
                              System.IO.File.WriteAllBytes(dir + "/master.jpg", logoData.EncodeToJPG());
                              Debug.Log("Logo Cached");
                         }
                    }
               }
               else
               {
                    SkySphere = "None";
               }
          }
          else
          {
               if (modelData.sky_spheres != null)
               {
                    string dir = Application.persistentDataPath + "/vCAD/Sky/" + modelData.sky_spheres.skysphere_id.ToString();

                    if (System.IO.File.Exists(dir + "/master.jpg"))
                    {
                         Debug.Log("loading sky from storage");
                         byte[] bytes;
                         Texture2D logo = null;
                         bytes = System.IO.File.ReadAllBytes(dir + "/master.jpg");
                         // LoadImage resizes the 2x2 texture to the image's own size.
                         logo = new Texture2D(2, 2);
                         logo.LoadImage(bytes);

                         SphereSkyObject.GetComponent<Renderer>().material.mainTexture = logo;
                         SphereSkyObject.GetComponent<Renderer>().material.shader = Shader.Find("StreetViewConverter/StreetPreView");
                    }
                    else
                    {
                         SkySphere = "None";
                    }
               }
               else
               {
                    SkySphere = "None";
               }
          }
     }

     /// <summary>
     /// Picks the backdrop once, from the SkySphere value in effect when Start runs.
     /// </summary>
     IEnumerator SkysphereLoad()
     {
          if (SkySphere == "None" || SkySphere == "FloorOnly")
          {
               // An existing object named SkySphere__ is reused: it gets a rigidbody without
               // gravity, its collider turned off and a scale of 1000 at the origin, so it must
               // have a collider.
               if (SkySphere == "None" && ((GameObject.Find("SkySphere__")) == true))
               {

                    SphereSkyObject = GameObject.Find("SkySphere__");
                    SphereSkyObject.AddComponent<Rigidbody>();

                    SphereSkyObject.GetComponent<Rigidbody>().useGravity = false;
                    SphereSkyObject.GetComponent<Collider>().enabled = false;
                    SphereSkyObject.transform.localScale = new Vector3(1000, 1000, 1000);
                    SphereSkyObject.transform.localPosition = new Vector3(0, 0, 0);
               }
               else if (SkySphere == "None" && (modelData.sky_spheres != null) && ((GameObject.Find("modelSphere") != true)))
               {
                    SphereSkyObject = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                    SphereSkyObject.name = "modelSphere";
                    SphereSkyObject.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

                    SphereSkyObject.GetComponent<Collider>().enabled = false;
                    SphereSkyObject.transform.localScale = new Vector3(1000, 1000, 1000);

                    StartCoroutine(skysphereImageDownload());
                    SphereSkyObject.transform.localPosition = new Vector3(0, 0, 0);
               }
               else
               {
                    // Any other case here, FloorOnly included, loads the GenSky material from
                    // Resources without blocking and sets it as the skybox.
                    ResourceRequest Skymat = Resources.LoadAsync("GenSky");
                    yield return Skymat;
                    RenderSettings.skybox = Skymat.asset as Material;
               }
          }
          else if (SkySphere == "Black" || SkySphere == "Blue" || SkySphere == "White")
          {

               // Plain-colour backdrops clear the camera to a solid colour instead of a skybox.
               cam.clearFlags = CameraClearFlags.SolidColor;

               if (SkySphere == "Black")
               {
                    cam.backgroundColor = Color.black;
               }
               else if (SkySphere == "Blue")
               {
                    cam.backgroundColor = Color.blue;
               }
               else
               {
                    cam.backgroundColor = Color.white;
               }
          }
          else
          {
               // Unrecognised or null values fall back to the GenSky skybox.
               ResourceRequest Skymat = Resources.LoadAsync("GenSky");
               yield return Skymat;
               RenderSettings.skybox = Skymat.asset as Material;
          }
     }
}
