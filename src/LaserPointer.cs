using UnityEngine;
using System.Collections;

using Photon;
using UnityEngine.Networking;
using Newtonsoft.Json;

/// <summary>
/// Draws a laser and a box around the hit object while the mouse is held, sends the hit point to
/// others, then shrinks the line on release.
/// </summary>
public class LaserPointer : MonoBehaviour {

    LineRenderer line;

    [SerializeField]
    public GameObject highlightBox;

    /// <summary>
    /// Holds the last highlighted object; the box is rebuilt only when the object changes.
    /// </summary>
    GameObject highlightedObject;

    // Use this for intangible gameobject initialization
    void Start()
    {
        line = GetComponent<LineRenderer>();
        line.SetPosition(0, Vector3.zero);
        line.SetPosition(1, Vector3.zero);
    }

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update(){

        if (Input.GetMouseButton(0) && ActiveScreenManager.showLaser) // If mouse pressed, start drawing, also checks to see if button is on.
        {

            //get 3D position of raycast
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Ray length is capped at 100 units.
            if (Physics.Raycast(ray, out hit, 100))
            {

                //master client - RED
                if (PhotonNetwork.player.IsMasterClient)
                {
                    line.startColor = Color.red;
                    line.endColor = Color.red;


                }
                else
                {
                    //default color would be - BLUE
                    line.startColor = Color.blue;
                    line.endColor = Color.blue;
                }

                //set laser positions and show it
                line.SetPosition(0, Camera.main.ViewportPointToRay(new Vector3(1, 0, 0)).origin);
                line.SetPosition(1, hit.point);
                line.enabled = true;

                //position the tool highlight around the gameobject
                float newHighLight = 0.99f;
                float newHighLight2 = 1.01f;

                // An object with a collider but no renderer gets no highlight box; the laser still shows.
                Renderer hitRenderer = hit.transform.GetComponent<Renderer>();
                Bounds b = hitRenderer ? hitRenderer.bounds : new Bounds();
                LineRenderer lrend = highlightBox.GetComponent<LineRenderer>();

               if (highlightedObject != hit.transform.gameObject && hitRenderer) { //set position for highlight box

                    highlightedObject = hit.transform.gameObject;
                    
                    // Sixteen points walk the box edges as one strip; the highlight box's
                    // LineRenderer must allow at least 16 positions.
                    lrend.SetPosition(0, new Vector3(newHighLight * b.min.x, newHighLight * b.min.y, newHighLight * b.min.z));
                    lrend.SetPosition(1, new Vector3(newHighLight2 * b.max.x, newHighLight * b.min.y, newHighLight * b.min.z));
                    lrend.SetPosition(2, new Vector3(newHighLight2 * b.max.x, newHighLight * b.min.y, newHighLight2 * b.max.z));
                    lrend.SetPosition(3, new Vector3(newHighLight * b.min.x, newHighLight * b.min.y, newHighLight2 * b.max.z));
                    lrend.SetPosition(4, new Vector3(newHighLight * b.min.x, newHighLight2 * b.max.y, newHighLight2 * b.max.z));
                    lrend.SetPosition(5, new Vector3(newHighLight * b.min.x, newHighLight2 * b.max.y, newHighLight * b.min.z));
                    lrend.SetPosition(6, new Vector3(newHighLight2 * b.max.x, newHighLight2 * b.max.y, newHighLight * b.min.z));
                    lrend.SetPosition(7, new Vector3(newHighLight2 * b.max.x, newHighLight2 * b.max.y, newHighLight2 * b.max.z));
                    lrend.SetPosition(8, new Vector3(newHighLight * b.min.x, newHighLight2 * b.max.y, newHighLight2 * b.max.z));
                    lrend.SetPosition(9, new Vector3(newHighLight * b.min.x, newHighLight2 * b.max.y, newHighLight * b.min.z));
                   
                    lrend.SetPosition(10, new Vector3(newHighLight * b.min.x, newHighLight * b.min.y, newHighLight * b.min.z));
                    lrend.SetPosition(11, new Vector3(newHighLight * b.min.x, newHighLight * b.min.y, newHighLight2 * b.max.z));
                    lrend.SetPosition(12, new Vector3(newHighLight2 * b.max.x, newHighLight * b.min.y, newHighLight2 * b.max.z));
                    lrend.SetPosition(13, new Vector3(newHighLight2 * b.max.x, newHighLight2 * b.max.y, newHighLight2 * b.max.z));
                    lrend.SetPosition(14, new Vector3(newHighLight2 * b.max.x, newHighLight2 * b.max.y, newHighLight * b.min.z));
                    lrend.SetPosition(15, new Vector3(newHighLight2 * b.max.x, newHighLight * b.min.y, newHighLight * b.min.z));
                   
                }

                lrend.enabled = hitRenderer != null;

                //used to transfer position values so remote clients can replicate the bounding boxes and lines
                PhotonNetwork.RaiseEvent(4, JsonConvert.SerializeObject(hit.point), false, null);
            }


        } else if (Input.GetMouseButtonUp(0) && ActiveScreenManager.showLaser) // When mouse is released, clear the lines.
        {

            highlightBox.GetComponent<LineRenderer>().enabled = false;
            StartCoroutine(drawLine());

        }
    }

    IEnumerator drawLine(){

        Vector3 from = line.GetPosition(0);
        Vector3 to = line.GetPosition(1);
        float time = 0;

        while(true){

            // A new press stops the shrink and leaves the line as it is.
            if (Input.GetMouseButtonDown(0)) { break; }//new ray is being drawn

            time += Time.deltaTime;
            // Time goes straight into Lerp, so the start moves to the hit point in about one
            // second whatever the length.
            Vector3 newLine = Vector3.Lerp(from, to, time);

            line.SetPosition(0, newLine);

            if ((newLine - from).magnitude >= (to-from).magnitude){
               
                highlightBox.GetComponent<LineRenderer>().enabled = false;
                line.enabled = false;

                //Remove laser line and bounding box for all screensharing participants
                PhotonNetwork.RaiseEvent(6, JsonConvert.SerializeObject(0), false, null);

                break;
            }
            yield return null;
        }

        yield return new WaitForEndOfFrame();
    }

}
