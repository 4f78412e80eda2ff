/*
 * Places one large sphere in front of the player once an object named "Placeholder" appears, then
 * turns the two eye cameras back on and removes this component. Update finds both cameras once and
 * keeps them off while the placeholder exists. It then sphere-casts along this object's forward
 * axis: a hit puts the sphere at the hit point, while each miss turns Player a step, until 25
 * misses put the sphere at the player instead. Both paths clear cameraon, which LateUpdate reads
 * in the same frame.
 */
using UnityEngine;

public class CloudModelTrack : MonoBehaviour
{
    private GameObject PlaceHolderCI;
    public GameObject Player;
    private GameObject CloudImport;
    GameObject CameraL;
    GameObject CameraR;
    public string Skyspherechange;
    private bool LookedAt;
    private bool foundCamera;
    /// <summary>
    /// Degrees for this frame's turn, raised by 15 after each miss, so the turns run 0, 15, 30, ...
    /// and the total heading change speeds up each frame.
    /// </summary>
    int angle;
    RaycastHit CIhit;
    int CIRotateCount;
    bool rotate = true;
    bool stopped = true;
    bool cameraon = true;

    void Start()
    {
        LookedAt = false;
    }

    void Update()
    {
        // Looked up only on the first frame; later frames reuse these references.
        if (!foundCamera)
        {
            CameraL = GameObject.Find("Main Camera Left");
            CameraR = GameObject.Find("Main Camera Right");
            foundCamera = true;
        }

        if (PlaceHolderCI != null || GameObject.Find("Placeholder") != null)
        {
            CameraL.SetActive(false);
            CameraR.SetActive(false);
            PlaceHolderCI = GameObject.Find("Placeholder");
            if (!LookedAt)
            {
                Ray ray = new Ray(this.transform.position, this.transform.forward);
                // Tries radii 100, 10, 50 and then 250, each out to 10000 units; || stops at the
                // first hit, so CIhit holds that cast's result.
                if (Physics.SphereCast(ray, 100f, out CIhit, 10000f) || Physics.SphereCast(ray, 10f, out CIhit, 10000f) || Physics.SphereCast(ray, 50f, out CIhit, 10000f) || Physics.SphereCast(ray, 250f, out CIhit, 10000f))
                {
                    Debug.Log(angle);
                    rotate = false;
                    stopped = true;
                    if (stopped)
                    {
                        cameraon = false;
                        LookedAt = true;
                        Debug.Log(CIhit.point);
                        GameObject sSphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                        sSphere.transform.position = CIhit.point;
                        sSphere.transform.localScale = new Vector3(1000, 1000, 1000);
                        // With an empty name the sphere is hidden and the scene skybox becomes the
                        // GenSky material from Resources; otherwise the named Resources material
                        // is drawn on the sphere.
                        if (Skyspherechange == string.Empty)
                        {
                            sSphere.GetComponent<Renderer>().enabled = false;
                            Material mat = (Material)Resources.Load("GenSky", typeof(Material));
                            RenderSettings.skybox = mat;
                        }
                        else
                        {
                            Material mat = (Material)Resources.Load(Skyspherechange, typeof(Material));
                            sSphere.GetComponent<Renderer>().material = mat;
                        }
                    }
                }
                else
                {
                    if (rotate)
                    {

                        Player.transform.Rotate(0, angle, 0, Space.World);
                        angle = angle + 15;
                        CIRotateCount = CIRotateCount + 1;
                        // The 25th miss makes the count 25 and ends the search: Player goes back
                        // to identity rotation and the sphere is centred on the player.
                        if (CIRotateCount > 24)
                        {
                            cameraon = false;
                            Player.transform.rotation = Quaternion.identity;
                            Debug.Log(CIRotateCount);
                            rotate = false;
                            GameObject sSphere1 = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                            sSphere1.transform.position = Player.transform.position;
                            sSphere1.transform.localScale = new Vector3(1000, 1000, 1000);
                            if (Skyspherechange == string.Empty)
                            {
                                sSphere1.GetComponent<Renderer>().enabled = false;
                                Material mat = (Material)Resources.Load("GenSky", typeof(Material));
                                RenderSettings.skybox = mat;
                            }
                            else
                            {
                                Material mat = (Material)Resources.Load(Skyspherechange, typeof(Material));
                                sSphere1.GetComponent<Renderer>().material = mat;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Allows one more placement by clearing LookedAt; the rotate and count state is left as it is.
    /// </summary>
    public void CloudModelClickingReset()
    {
        LookedAt = false;
    }

    void LateUpdate()
    {
        if (cameraon == false)
        {
            CameraL.SetActive(true);
            CameraR.SetActive(true);
            Destroy(this.GetComponent<CloudModelTrack>());
        }
    }
}
