/*
 * Moves the player body from touch, tap, on-screen button and VR input, and keeps it on the floor.
 * In any mode but "fly", Update box-casts in four camera-relative directions to set wall flags,
 * then eases the body to floor height plus the player height, or lowers it slowly when no floor is
 * below; it also turns the view with one finger and counts taps. FixedUpdate reads those flags and
 * the tap count to set the rigidbody velocity for taps, held buttons, walk buttons and two-finger
 * pinch and pan. The static openedMenu and openedModelSetupMenu flags block parts of this input.
 * After notes are downloaded, a coroutine collects the note canvas children, which are turned to
 * face the camera while a tap sequence is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraMove : MonoBehaviour
{
     /// <summary>
     /// Set true while FixedUpdate applies movement; cleared when input stops or when Update sees
     /// no fingers down.
     /// </summary>
     public static bool isPlayerMoving = false;

     /// <summary>
     /// Player eye height in world units; Awake loads it from the "height" pref, then Update and
     /// FixedUpdate overwrite it from HeightMenu.height on every call.
     /// </summary>
     private float hHeight = 1.5f;
     /// <summary>
     /// Box-cast distance for the wall tests, recomputed each Update as one frame's travel plus
     /// 0.3.
     /// </summary>
     private float frontCollide = 0.4f;
     private float defaultHeight = 1.5f;
     /// <summary>
     /// Fraction of hHeight below the body origin where the floor ray for ending ghost state
     /// starts; with 0.5 the wall box reaches down to half height.
     /// </summary>
     private float waistRatio = 0.5f;

     /// <summary>
     /// Results of the last wall casts; Left is cast along the camera's right axis and Right along
     /// its negative, matching the pan direction that checks each. They start true and keep their
     /// last values while ghost state skips the casts.
     /// </summary>
     private bool bWalkFoundWallFrontOn = true;
     private bool bWalkFoundWallBackOn = true;
     private bool bWalkFoundWallLeftOn = true;
     private bool bWalkFoundWallRightOn = true;


     private Camera cam;

     // User Inputs
     private Transform camTransform;
     /// <summary>
     /// Seconds since the tap sequence started and the number of presses in it; a count above 1
     /// drives forward movement in FixedUpdate.
     /// </summary>
     private float tapTimer = 0;
     private int tapCount = 0;

     /// <summary>
     /// OnEnable clears openedMenu; while it is set, tap and pinch movement and falling are held
     /// off here.
     /// </summary>
     public static bool openedMenu = false;
     public static bool openedModelSetupMenu = false;
     /// <summary>
     /// Last physics step's raw pinch change, averaged with the current one to smooth speed; zeroed
     /// whenever the pinch branch does not run.
     /// </summary>
     private float previousPinchDelta;

     /// <summary>
     /// Body position at the previous physics step and the velocity derived from it, which is sent
     /// to the transform view while moving.
     /// </summary>
     private Vector3 lastVector;
     private Vector3 speedVector;
     private PhotonTransformView view;

     /// <summary>
     /// Children of NoteCanvas, filled once the notes are downloaded and turned toward the camera
     /// by rotateBillboards.
     /// </summary>
     public List<Transform> noteTransforms = new List<Transform>();

     public static Rigidbody pPlayer;

     void OnEnable()
     {
          openedMenu = false;
     }

     /// <summary>
     /// Camera.main must exist at wake, since its transform is read straight away; the saved height
     /// falls back to 1.5 when no pref is stored.
     /// </summary>
     void Awake()
     {
          cam = Camera.main;
          camTransform = cam.transform;
          view = GetComponent<PhotonTransformView>();
          pPlayer = GetComponent<Rigidbody>();

          hHeight = PlayerPrefs.HasKey("height") ? PlayerPrefs.GetFloat("height") : defaultHeight;

          StartCoroutine(gatherNotes());
     }

     /// <summary>
     /// Polls once per frame until the notes controller raises its downloaded flag, then adds every
     /// child of NoteCanvas and clears the flag, so each signal is consumed by one collection. If
     /// no object named NoteCanvas exists, Find returns null and the childCount access throws.
     /// </summary>
     IEnumerator gatherNotes()
     {
          while (!NotesController.areNotesDownloaded)
          {
               yield return null;
          }

          GameObject noteCanvas = GameObject.Find("NoteCanvas");
          int children = noteCanvas.transform.childCount;

          for (int i = 0; i < children; ++i)
               noteTransforms.Add(noteCanvas.transform.GetChild(i));

          NotesController.areNotesDownloaded = false;
     }

     /// <summary>
     /// Distance travelled since the last floor snap, used as the progress of the height easing.
     /// </summary>
     private float someLength;
     private Vector3 tempGrav;
     /// <summary>
     /// True after a wall ahead or behind was met in ghost mode; wall casts and floor following
     /// pause until the way is clear.
     /// </summary>
     private bool bGhostModeOn = false;
     void Update()
     {

          // Reacquires the rigidbody from this object when the static reference is null.
          if (pPlayer == null)
          {
               Debug.Log("RIGIDBODY IS NULL");
               pPlayer = GetComponent<Rigidbody>();
          }

          // Cast distance grows with speed: at 3 units/s and 0.02 s per frame it is 3 × 0.02 + 0.3
          // = 0.36.
          frontCollide = pPlayer.velocity.magnitude * Time.deltaTime + 0.3f;

          hHeight = HeightMenu.height;

          if (MoveMenu.getPlayerPrefMoveMode() != "fly")
          {
               //WALK MODE - FIND FLOOR ~ HAVE FFL
               Vector3 platformHit = new Vector3(transform.position.x, transform.position.y - hHeight * waistRatio, transform.position.z);
               Ray floorRay = new Ray(platformHit, -Vector3.up);

               // Floor ray from the body origin, used for floor following; floorRay starts at
               // waist height and is used only to end ghost state.
               Ray findFloorRay = new Ray(new Vector3(transform.position.x, transform.position.y, transform.position.z), -Vector3.up);
               RaycastHit hit;

               //WALK MODE - FIND WALL IN FRONT ~ GHOST MODE
               Vector3 boxSize = new Vector3(hHeight / 10.0f, (1.0f - waistRatio) * hHeight / 2.0f, hHeight / 20.0f);
               Vector3 boxCenter = new Vector3(transform.position.x, transform.position.y - (1.0f - waistRatio) * hHeight / 2.0f, transform.position.z);

               if (!bGhostModeOn)
               {
                    // Each box is rotated to face its cast direction, so its thin depth axis
                    // leads.
                    bWalkFoundWallFrontOn = Physics.BoxCast(boxCenter, boxSize, cam.transform.forward, Quaternion.LookRotation(cam.transform.forward), frontCollide);
                    bWalkFoundWallBackOn = Physics.BoxCast(boxCenter, boxSize, -cam.transform.forward, Quaternion.LookRotation(-cam.transform.forward), frontCollide);

                    bWalkFoundWallLeftOn = Physics.BoxCast(boxCenter, boxSize, cam.transform.right, Quaternion.LookRotation(cam.transform.right), frontCollide);
                    bWalkFoundWallRightOn = Physics.BoxCast(boxCenter, boxSize, -cam.transform.right, Quaternion.LookRotation(-cam.transform.right), frontCollide);

                    // A wall ahead or behind skips floor following this frame; in ghost mode it
                    // also enters the ghost state, which pauses these casts.
                    if (bWalkFoundWallFrontOn || bWalkFoundWallBackOn)
                    {
                         if (MoveMenu.getPlayerPrefMoveMode() == "ghost")
                         {
                              bGhostModeOn = true;
                         }
                    }
                    else if (Physics.Raycast(findFloorRay, out hit, 1.1f * hHeight))
                    {
                         someLength += Time.deltaTime * pPlayer.velocity.magnitude;

                         Vector3 desPos = new Vector3(transform.position.x, hit.point.y + hHeight, transform.position.z);
                         transform.position = Vector3.Lerp(transform.position, desPos, someLength / hit.distance);
                         if (someLength >= hit.distance)
                         {
                              someLength = 0.0f;
                         }
                    }
                    else if (!openedMenu)
                    {
                         tempGrav = new Vector3(0, -0.01f * hHeight * SpeedMenu.navigationSpeed, 0);
                         transform.position = transform.position + tempGrav;
                    }
               }
               else
               {
                    //Ghost mode is on bGhostModeOn = true
                    if (bGhostModeOn && !Physics.BoxCast(boxCenter, boxSize, cam.transform.forward, Quaternion.LookRotation(cam.transform.forward), frontCollide * 2.0f)
                         && !Physics.BoxCast(boxCenter, boxSize, -cam.transform.forward, Quaternion.LookRotation(-cam.transform.forward), frontCollide * 2.0f)
                         && Physics.Raycast(floorRay, out hit, hHeight * 1.5f))
                    {
                         bGhostModeOn = false;
                    }
               }
          }

          // One-finger drag turns the view by 0.1 degree per pixel: vertical drag pitches the
          // camera, horizontal drag yaws the body.
          if (!openedModelSetupMenu && !ActiveScreenManager.enableVR)
          {
               float sensitivity = 0.1f;
               if (Input.touchCount == 1)
               {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                         Vector2 delta = Input.GetTouch(0).deltaPosition;

                         cam.transform.Rotate(new Vector3(-delta.y * sensitivity, 0, 0), Space.Self);
                         transform.Rotate(new Vector3(0, delta.x * sensitivity, 0), Space.Self);
                    }
               }

               // Euler x wraps into 0 to 360, so 85 to 150 means pitched too far down and is set
               // to 84, and 260 to 285 too far up and is set to 286; roll is zeroed as well.
               if (cam.transform.eulerAngles.x < 150 && cam.transform.eulerAngles.x > 85)
               {
                    Vector3 camRot = cam.transform.eulerAngles;
                    camRot.x = 84;
                    camRot.z = 0;
                    cam.transform.eulerAngles = camRot;
               }
               if (cam.transform.eulerAngles.x < 285 && cam.transform.eulerAngles.x > 260)
               {
                    Vector3 camRot = cam.transform.eulerAngles;
                    camRot.x = 286;
                    camRot.z = 0;
                    cam.transform.eulerAngles = camRot;
               }
          }

          // Each press adds to the count, and the timer runs from the first; two presses inside
          // 0.5 s make the count 2 and start movement.
          if (Input.GetButtonDown("Fire1"))
               tapCount++;

          if (tapCount > 0)
          {
               tapTimer += Time.deltaTime;
               rotateBillboards();
          }

          // After 0.5 s with the button up, the sequence ends.
          if (tapTimer > 0.5f && Input.GetButton("Fire1") == false)
          {
               tapTimer = 0.0f;
               tapCount = 0;
          }

          // Releasing after a double tap restarts the 0.5 s window, or ends the sequence if the
          // hold lasted longer, so a double tap moves for about half a second or for as long as
          // the second press is held.
          if (tapCount > 1 && Input.GetButtonUp("Fire1"))
          {
               if (tapTimer > 0.5f)
               {
                    tapCount = 0;
               }
               tapTimer = 0.0f;
          }

          // With no fingers down, both walk buttons and the moving flag are cleared.
          if (Input.touchCount == 0)
          {
               ActiveScreenManager.walkForwardOn = false;
               ActiveScreenManager.walkBackwardsOn = false;
               isPlayerMoving = false;
          }

     }


     /// <summary>
     /// Sets the rigidbody velocity each physics step. The first matching branch wins: movement
     /// input, idle input, a floor below, then a fallback stop. Two-finger gestures outside VR may
     /// then replace the result.
     /// </summary>
     void FixedUpdate()
     {
          if (pPlayer == null)
          {
               Debug.Log("RIGIDBODY IS NULL");
               pPlayer = GetComponent<Rigidbody>();
          }

          hHeight = HeightMenu.height;

          // Inside FixedUpdate Time.deltaTime returns the fixed step, so 0.04 units over 0.02 s
          // gives 2 units/s.
          speedVector = (transform.position - lastVector) / Time.deltaTime;
          lastVector = transform.position;

          Vector3 platformHit = new Vector3(transform.position.x, transform.position.y - hHeight * waistRatio, transform.position.z);

          RaycastHit hit;
          Ray floorRay = new Ray(platformHit, -Vector3.up);
          Ray findFloorRay = new Ray(new Vector3(transform.position.x, transform.position.y, transform.position.z), -Vector3.up);


          // Forward movement starts on a held button in VR, a double tap, or either walk button.
          if ((!openedMenu && Input.GetButton("Fire1") && ActiveScreenManager.enableVR) || (tapCount > 1 && !openedMenu) || ActiveScreenManager.walkBackwardsOn || ActiveScreenManager.walkForwardOn)
          {
               // The ray through the screen centre gives a unit vector along the view.
               Vector3 dirForward = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)).direction;

               // Ghost mode outside ghost state flattens the direction without renormalising, so
               // at 30 degrees pitch the speed drops to cos 30, about 0.87 of the setting.
               if (MoveMenu.getPlayerPrefMoveMode() == "ghost" && !bGhostModeOn)
               {
                    Vector3 forwardVec;
                    forwardVec.x = dirForward.x;
                    forwardVec.y = 0;
                    forwardVec.z = dirForward.z;

                    dirForward = forwardVec * 1.0f;
                    isPlayerMoving = true;
               }
               else if (MoveMenu.getPlayerPrefMoveMode() == "walk")
               {
                    if (bWalkFoundWallFrontOn)
                    {
                         dirForward = new Vector3(0, 0, 0);
                         isPlayerMoving = false;
                         tapCount = 0;
                    }
               }

               // Backward walking negates the same direction; the speed comes from the speed menu.
               if (ActiveScreenManager.walkBackwardsOn)
                    pPlayer.velocity = dirForward * -SpeedMenu.navigationSpeed;
               else
                    pPlayer.velocity = dirForward * SpeedMenu.navigationSpeed;

               isPlayerMoving = true;

               // Sends the measured velocity to the transform view when one is attached.
               if (view != null)
               {
                    view.SetSynchronizedValues(speedVector, 0);
               }
          }
          else if (!openedMenu && !Input.GetButton("Fire1"))
          {
               pPlayer.velocity = new Vector3(0, 0, 0);
               isPlayerMoving = false;
          }
          else if (Physics.Raycast(findFloorRay, out hit, hHeight) && MoveMenu.getPlayerPrefMoveMode() != "fly" && !bGhostModeOn)
          {
               pPlayer.velocity = new Vector3(0, 0.2f, 0);
          }
          else if (Input.touchCount != 2)
          {
               isPlayerMoving = false;
               pPlayer.velocity = new Vector3(0, 0, 0);
          }


          if (!ActiveScreenManager.enableVR)
          {
               if (Input.touchCount == 2 && !openedMenu && !openedModelSetupMenu)
               {
                    Touch touchZero = Input.GetTouch(0);
                    Touch touchOne = Input.GetTouch(1);

                    // Previous finger positions are rebuilt from this step's deltas, so the spread
                    // change is positive for pinching in and negative for spreading.
                    Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                    Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                    float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                    float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                    float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

                    Vector3 dirForward;

                    dirForward = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)).direction;

                    // Outside fly mode the pinch direction is flattened to the horizontal plane.
                    if (MoveMenu.getPlayerPrefMoveMode() != "fly")
                    {
                         Vector3 forwardVec;
                         forwardVec.x = dirForward.x;
                         forwardVec.y = 0;
                         forwardVec.z = dirForward.z;

                         dirForward = forwardVec;
                         isPlayerMoving = true;
                    }

                    float pinchDelta = deltaMagnitudeDiff;
                    // Averaged with the last step's raw value: raw 10 then 20 pixels give 15, so
                    // the velocity is the direction times -3, moving backward.
                    deltaMagnitudeDiff = ((pinchDelta + previousPinchDelta) / 2);
                    previousPinchDelta = pinchDelta;

                    pPlayer.velocity = dirForward * (-deltaMagnitudeDiff) * 0.2f;

                    // Walk mode blocks spreading toward a front wall and pinching toward a back
                    // wall.
                    if (bWalkFoundWallFrontOn && MoveMenu.getPlayerPrefMoveMode() == "walk" && deltaMagnitudeDiff < 0)
                    {
                         pPlayer.velocity = new Vector3(0, 0, 0);
                    }
                    else if (bWalkFoundWallBackOn && MoveMenu.getPlayerPrefMoveMode() == "walk" && deltaMagnitudeDiff > 0)
                    {
                         pPlayer.velocity = new Vector3(0, 0, 0);
                    }

                    if (!openedModelSetupMenu)
                    {
                         // Both fingers moving vertically the same way lift or lower the body in
                         // fly mode, by 0.2 per pixel of the first finger.
                         if (touchZero.deltaPosition.y / touchOne.deltaPosition.y > 0 && MoveMenu.getPlayerPrefMoveMode() == "fly")
                         {
                              pPlayer.velocity += (cam.transform.up * touchZero.deltaPosition.y) * 0.2f;
                         }
                    }

                    if (!openedModelSetupMenu)
                    {
                         // Same-way horizontal drag strafes along the camera's right axis; in walk
                         // mode a wall on that side cancels all velocity, the pinch part included.
                         if (touchZero.deltaPosition.x / touchOne.deltaPosition.x > 0)
                         {
                              pPlayer.velocity += (cam.transform.right * touchZero.deltaPosition.x) * 0.2f;

                              if (touchZero.deltaPosition.x < 0 && bWalkFoundWallRightOn && MoveMenu.getPlayerPrefMoveMode() == "walk")
                              {
                                   pPlayer.velocity = new Vector3(0, 0, 0);
                              }
                              if (touchZero.deltaPosition.x > 0 && bWalkFoundWallLeftOn && MoveMenu.getPlayerPrefMoveMode() == "walk")
                              {
                                   pPlayer.velocity = new Vector3(0, 0, 0);
                              }
                         }
                    }

                    // Any remaining velocity marks the player as moving.
                    if (pPlayer.velocity.sqrMagnitude > 0)
                    {
                         isPlayerMoving = true;
                    }
               }
               else
               {
                    previousPinchDelta = 0;
               }
          }

          // The body never stays below y = -2; x and z are kept.
          if (pPlayer.transform.position.y < -2.0f)
          {
               pPlayer.transform.position = new Vector3(transform.position.x, -2, transform.position.z);
          }
     }

     /// <summary>
     /// Gives each note the camera's pitch and yaw with no roll, as local angles.
     /// </summary>
     void rotateBillboards()
     {
          for (int i = 0; i < noteTransforms.Count; ++i)
          {
               Vector3 rot = new Vector3(camTransform.rotation.eulerAngles.x, camTransform.rotation.eulerAngles.y, 0);
               noteTransforms[i].localEulerAngles = rot;
          }
     }
}
