/*
 * Measures between two world points picked with the mouse. A point button arms picking after a
 * short delay. While the left button is held, Update raycasts from the main camera, stores the hit
 * in a static point, refreshes the labels and guide lines, and raises a Photon event carrying the
 * point as JSON. Releasing the button disarms picking. Vector3.zero marks a point as unset, so
 * distances and lines appear only once both points are set. A scale toggle multiplies every
 * displayed value.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class MeasureTool : MonoBehaviour
{
    /// <summary>
    /// These are static, so they are shared by every instance. A hit exactly at the world origin
    /// reads as unset.
    /// </summary>
    public static Vector3 point0;
    public static Vector3 point1;

    public bool measuringPT0;
    public bool measuringPT1;
    [SerializeField] Button PT0Button;
    [SerializeField] Button PT1Button;
    [SerializeField] Text pt0X;
    [SerializeField] Text pt0Y;
    [SerializeField] Text pt0Z;
    [SerializeField] Text pt1X;
    [SerializeField] Text pt1Y;
    [SerializeField] Text pt1Z;
    [SerializeField] Text dR;
    [SerializeField] Text dX;
    [SerializeField] Text dY;
    [SerializeField] Text dZ;
    [SerializeField] ToggleGroup scaleToggle;

    int nextPoint;
    public Text measurement;
    float buttonWidth;
    /// <summary>
    /// Indexed by the active scale toggle's name parsed as an integer, so toggle names must be "0"
    /// to "3".
    /// </summary>
    float[] scaleCoef;
    float scale;

    [SerializeField] GameObject pt0Sphere;
    [SerializeField] GameObject pt1Sphere;
    [SerializeField] LineRenderer[] lines;
    [SerializeField] Text helpText;
    // Use this for initialization
    void Start()
    {
        scaleCoef = new float[4];
        scaleCoef[0] = 1f;
        scaleCoef[1] = 100;
        scaleCoef[2] = 3.280840f;
        scaleCoef[3] = 39.37008f;
        scale = scaleCoef[0];
        measuringPT0 = false;
        measuringPT1 = false;
        point0 = Vector3.zero;
        point1 = Vector3.zero;
        pt0Sphere.GetComponent<MeshRenderer>().material.color = Color.yellow;
        pt0Sphere.GetComponent<SphereCollider>().enabled = false;
        pt0Sphere.transform.localScale = new Vector3(.1f, .1f, .1f);
        pt1Sphere.GetComponent<MeshRenderer>().material.color = Color.cyan;
        pt1Sphere.GetComponent<SphereCollider>().enabled = false;
        pt1Sphere.transform.localScale = new Vector3(.1f, .1f, .1f);
    }

    // Update is called once per frame
    void Update()
    {
        // The raycast repeats on each held frame, so the point follows the cursor. If both flags
        // are set, point 0 wins.
        if ((measuringPT0 || measuringPT1) && Input.GetMouseButton(0))
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (measuringPT0)
            {
                if (Physics.Raycast(ray, out hit, 100f))
                {
                    point0 = hit.point;
                    updatePT0Text(hit.point);
                    DrawLine(); 
                    // Point 0 goes out as event 7 and point 1 as event 8, sent unreliably.
                    PhotonNetwork.RaiseEvent(7, JsonConvert.SerializeObject(hit.point), false, null);
                }
            }
            else if(measuringPT1)
            {
                if (Physics.Raycast(ray, out hit, 100f))
                {
                    point1 = hit.point;
                    updatePT1Text(hit.point);
                    DrawLine();
                    PhotonNetwork.RaiseEvent(8, JsonConvert.SerializeObject(hit.point), false, null);
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            measuringPT0 = false;
            measuringPT1 = false;
            CameraMove.openedModelSetupMenu = false;
            CameraMove.openedMenu = false;
        }
        if (point0 != Vector3.zero && point1 != Vector3.zero)
        {
            updateDistance();
        }
        pt0Sphere.transform.position = point0;
        pt1Sphere.transform.position = point1;

        PT0Button.interactable = !measuringPT0;
        PT1Button.interactable = !measuringPT1;
        if (measuringPT0 || measuringPT1)
        {
            helpText.enabled = true;
        }
        else
        {
            helpText.enabled = false;
        }
    }

    public void PT0ToggleButton()
    {
        // The 0.2 s delay keeps the click that pressed this button from reaching Update. That
        // click still reports GetMouseButtonUp on its frame, which would reset the flag at once.
        StartCoroutine(wait((bool obj1) => { measuringPT0 = true; CameraMove.openedModelSetupMenu = true; CameraMove.openedMenu = true; }));
    }

    /// <summary>
    /// Calls done after 0.2 seconds. Callers ignore the bool.
    /// </summary>
    IEnumerator wait(System.Action<bool> done)
    {
        yield return new WaitForSeconds(.2f);

        done(true);
    }

    public void PT1ToggleButton()
    {
        StartCoroutine(wait((bool obj1) => { measuringPT1 = true; CameraMove.openedModelSetupMenu = true; CameraMove.openedMenu = true; }));
    }

    /// <summary>
    /// Passing false resets only locally and raises no events.
    /// </summary>
    public void clearMeasurementTool(bool clearPhotonEvents = true)
    {
        measuringPT0 = false;
        measuringPT1 = false;
        point0 = Vector3.zero;
        point1 = Vector3.zero;
        if (clearPhotonEvents)
        {
            raiseClearPhotonEvents();
        }
        DrawLine();
        clearText();
    }

    void raiseClearPhotonEvents()
    {    
        // Sends the zeroed points as events 7 and 8, then event 9 with 0.
        PhotonNetwork.RaiseEvent(7, JsonConvert.SerializeObject(point0), false, null);
        PhotonNetwork.RaiseEvent(8, JsonConvert.SerializeObject(point1), false, null);
        PhotonNetwork.RaiseEvent(9, JsonConvert.SerializeObject(0), false, null);
    }

    void clearText()
    {
        pt0X.text = "--";
        pt0Y.text = "--";
        pt0Z.text = "--";
        pt1X.text = "--";
        pt1Y.text = "--";
        pt1Z.text = "--";
        dR.text = "--";
        dX.text = "--";
        dY.text = "--";
        dZ.text = "--";
    }

    public void updateDistance()
    {
        // Rounds to two decimals. For example, a distance of 1.23456 at scale 1 becomes 123.456,
        // rounds to 123, and shows 1.23.
        dR.text = (Mathf.Round(Mathf.Abs(Vector3.Distance(point0, point1) * scale) * 100) / 100).ToString();
        dX.text = (Mathf.Round(Mathf.Abs((point0.x - point1.x) * scale) * 100) / 100).ToString();
        dY.text = (Mathf.Round(Mathf.Abs((point0.y - point1.y) * scale) * 100) / 100).ToString();
        dZ.text = (Mathf.Round(Mathf.Abs((point0.z - point1.z) * scale) * 100) / 100).ToString();
    }

    public void updatePT0Text(Vector3 hit)
    {
        // No Abs is applied here, so negative coordinates keep their sign.
        pt0X.text = (Mathf.Round(hit.x * scale * 100) / 100).ToString();
        pt0Y.text = (Mathf.Round(hit.y * scale * 100) / 100).ToString();
        pt0Z.text = (Mathf.Round(hit.z * scale * 100) / 100).ToString();
    }
    public void updatePT1Text(Vector3 hit)
    {
        pt1X.text = (Mathf.Round(hit.x * scale * 100) / 100).ToString();
        pt1Y.text = (Mathf.Round(hit.y * scale * 100) / 100).ToString();
        pt1Z.text = (Mathf.Round(hit.z * scale * 100) / 100).ToString();
    }

    public void DrawLine()
    {
        // If either point is unset, all seven lines collapse to the origin. The array must hold at
        // least seven renderers.
        if (point0 == Vector3.zero || point1 == Vector3.zero)
        {
            for (int i = 0; i < 7; i++)
            {
                lines[i].SetPosition(0, new Vector3(0, 0, 0));
                lines[i].SetPosition(1, new Vector3(0, 0, 0));
            }
            return;
        }
        lines[0].startColor = Color.magenta;
        lines[0].endColor = Color.magenta;
        lines[0].SetPosition(0, point0);
        lines[0].SetPosition(1, point1);

        lines[1].startColor = Color.red;
        lines[1].endColor = Color.red;
        lines[1].SetPosition(0, point0);
        lines[1].SetPosition(1, new Vector3(point1.x, point0.y, point0.z));
        lines[2].startColor = Color.red;
        lines[2].endColor = Color.red;
        lines[2].SetPosition(0, point1);
        lines[2].SetPosition(1, new Vector3(point0.x, point1.y, point1.z));

        lines[3].startColor = Color.green;
        lines[3].endColor = Color.green;
        lines[3].SetPosition(0, point0);
        lines[3].SetPosition(1, new Vector3(point0.x, point1.y, point0.z));
        lines[4].startColor = Color.green;
        lines[4].endColor = Color.green;
        lines[4].SetPosition(0, point1);
        lines[4].SetPosition(1, new Vector3(point1.x, point0.y, point1.z));

        lines[5].startColor = Color.blue;
        lines[5].endColor = Color.blue;
        lines[5].SetPosition(0, point0);
        lines[5].SetPosition(1, new Vector3(point0.x, point0.y, point1.z));
        lines[6].startColor = Color.blue;
        lines[6].endColor = Color.blue;
        lines[6].SetPosition(0, point1);
        lines[6].SetPosition(1, new Vector3(point1.x, point1.y, point0.z));
    }

    public void onChangeScale()
    {
        // Requires an active toggle in the group whose name parses to an index 0–3.
        scale = scaleCoef[int.Parse(scaleToggle.ActiveToggles().FirstOrDefault().name)];
        // Labels are refreshed here even when points are unset, unlike Update, which only updates
        // the distance once both points are set.
        updatePT0Text(point0);
        updatePT1Text(point1);
        updateDistance();
    }

}
