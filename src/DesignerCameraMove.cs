/*
 * Moves the designer player body from touch, joystick, held-button input and the static walk
 * flags. It uses box casts to stop at walls and downward rays to follow the floor. Update runs the
 * wall and ground probes, touch look, camera pitch clamping, tap counting and billboard facing,
 * and it stores the wall results in fields. FixedUpdate then reads those fields and the tap count
 * to set the Rigidbody velocity, and it handles pinch and two-finger drags. Static flags shared
 * with DesignerActiveScreenManager, DesignerPivotRotationTracker and the menus decide whether
 * input moves the player. isPlayerMoving is published so the pivot menu can hide itself while the
 * player moves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using VR = UnityEngine.VR;

public class DesignerCameraMove : MonoBehaviour {
    /// <summary>
    /// Eye height above the floor. The probes use it for the floor offset, the waist point and the
    /// wall box size.
    /// </summary>
    float hHeight = 1.5f;
    /// <summary>
    /// Distance for the wall box casts; Update recomputes it from speed every frame.
    /// </summary>
    float frontCollide = .4f;

    Camera cam;
    Transform camTransform;

    /// <summary>
    /// tapTimer counts seconds since tapping began; tapCount counts Fire1 presses, and more than
    /// three of them makes FixedUpdate walk.
    /// </summary>
    float tapTimer = 0f;
    int tapCount = 0;
    /// <summary>
    /// Static and cleared on enable and by sendToNonVRMode. openedMenu stops the sinking and the
    /// tap or held-button walking. openedModelSetupMenu stops touch look and the two-finger
    /// gestures.
    /// </summary>
    public static bool openedMenu = false;
    public static bool openedModelSetupMenu = false;

    Vector3 lastVector;
    /// <summary>
    /// Position change per physics step converted to a per-second speed, sent to the network view.
    /// </summary>
    Vector3 speedVector;
    float playerSpeed;

    string moveMode = "walk"; //walk, ghost, fly

    //for walking mode ONLY
    float defaultHeight = 1.5f;
    /// <summary>
    /// Fraction of hHeight from the eye down to the waist.
    /// </summary>
    float waistRatio = .5f;
    PhotonTransformView view;
    /// <summary>
    /// Static so other code can reach the body; Update and FixedUpdate fetch it again if it is
    /// null.
    /// </summary>
    public static Rigidbody pPlayer;
    /// <summary>
    /// Distance moved since the last floor snap, used as the lerp fraction toward eye height.
    /// </summary>
    float someLength;
    Vector3 tempGrav;
    /// <summary>
    /// While set, the wall probes are skipped until there is clear space with floor below.
    /// </summary>
    bool bGhostModeOn;
    /// <summary>
    /// Results of the four box casts. FixedUpdate reads them, and they drive FrontPanel and
    /// BackPanel.
    /// </summary>
    bool bWalkFoundWallFrontOn;
    bool bWalkFoundWallBackOn;
    bool bWalkFoundWallLeftOn;
    bool bWalkFoundWallRightOn;
    /// <summary>
    /// Children of InterfaceCanvas, turned to the camera's pitch and yaw while taps are counted.
    /// </summary>
    public List<Transform> noteTransforms = new List<Transform>();
    DesignerUIButtonScripts designerButtons;

    [SerializeField]
    Image FrontPanel;
    [SerializeField]
    Image BackPanel;

    private void OnEnable()
    {
        // These flags are static and outlive this component, so enabling it unblocks input.
        openedMenu = false;
        openedModelSetupMenu = false;
    }


    // Use this for initialization
    void Awake ()
    {
        cam = Camera.main;
        camTransform = cam.transform;
        view = GetComponent<PhotonTransformView>();
        pPlayer = GetComponent<Rigidbody>();
        hHeight = 1.5f;
        playerSpeed = 2.0f;
        StartCoroutine(gatherNotes());
        designerButtons = FindObjectOfType<DesignerUIButtonScripts>();
    }

    /// <summary>
    /// Finds the canvas at once but reads its children one frame later; children added after that
    /// frame are not collected.
    /// </summary>
    IEnumerator gatherNotes()
    {
        GameObject noteCanvas = GameObject.Find("InterfaceCanvas");
        yield return null;
        int children = noteCanvas.transform.childCount;
        for (int a = 0; a < children; a++)
        {
            noteTransforms.Add(noteCanvas.transform.GetChild(a));
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (pPlayer == null)
        {
            Debug.Log("RIGIDBODY IS NULL");
            pPlayer = GetComponent<Rigidbody>();
        }
        // The cast distance grows with speed: at 2 m/s and 0.02 s frames it is 1.5 × 2 × 0.02 +
        // 0.2 = 0.26.
        frontCollide = (1.5f * pPlayer.velocity.magnitude * Time.deltaTime)+.2f;
        RaycastHit hit;
        // down starts at the waist, 0.75 below the transform with the defaults; down2 starts at
        // the transform itself.
        Vector3 testHit = new Vector3(transform.position.x, transform.position.y - (hHeight * waistRatio), transform.position.z);
        Ray down = new Ray(testHit, -Vector3.up);
        Ray down2 = new Ray(new Vector3(transform.position.x, transform.position.y, transform.position.z), -Vector3.up);

        // With hHeight 1.5 and waistRatio 0.5, the box has half extents 0.15, 0.375, 0.075 and is
        // centred 0.375 below the transform, covering the body from the waist to the eye.
        Vector3 boxHalfExtents = new Vector3(hHeight / 10, (1 - waistRatio) * hHeight / 2, hHeight / 20);
        Vector3 boxCenter = new Vector3(transform.position.x, transform.position.y - (1 - waistRatio) * hHeight / 2, transform.position.z);
        if (!bGhostModeOn)
        {
            // Front and back follow the body's facing. bWalkFoundWallLeftOn casts along the
            // camera's +right and bWalkFoundWallRightOn along its -right. All four use layer mask
            // 1, so only the Default layer blocks.
            bWalkFoundWallFrontOn = Physics.BoxCast(boxCenter, boxHalfExtents, transform.forward, Quaternion.LookRotation(transform.forward), frontCollide, 1);
            bWalkFoundWallBackOn = Physics.BoxCast(boxCenter, boxHalfExtents, -transform.forward, Quaternion.LookRotation(-transform.forward), frontCollide, 1);
            bWalkFoundWallLeftOn = Physics.BoxCast(boxCenter, boxHalfExtents, cam.transform.right, Quaternion.LookRotation(cam.transform.right), frontCollide, 1);
            bWalkFoundWallRightOn = Physics.BoxCast(boxCenter, boxHalfExtents, -cam.transform.right, Quaternion.LookRotation(-cam.transform.right), frontCollide, 1);

            if (DesignerActiveScreenManager.enableVR)
            {
                // In VR the front probe follows the camera's gaze, pitch included, rather than the
                // body's facing; the box orientation still follows the body.
                bWalkFoundWallFrontOn = Physics.BoxCast(boxCenter, boxHalfExtents, cam.transform.forward, Quaternion.LookRotation(transform.forward), frontCollide, 1);
            }
            // While blocked ahead or behind, neither floor snapping nor sinking runs this frame.
            if (bWalkFoundWallFrontOn || bWalkFoundWallBackOn)
            {
                if (moveMode == "ghost")
                {
                    bGhostModeOn = true; //puts into ghost mode even though it's in walking mode
                }
            }
            else if (Physics.Raycast(down2, out hit, 1.1f * hHeight, 1))
            {
                // Floor within 1.65 below: e.g. after moving 0.4 with the floor hit 1.6 away, the
                // lerp moves a quarter of the way to floor plus 1.5. The counter resets once it
                // reaches the hit distance.
                someLength += Time.deltaTime * pPlayer.velocity.magnitude;
                Vector3 cameraPosition = new Vector3(transform.position.x, hit.point.y + hHeight, transform.position.z);
                transform.position = Vector3.Lerp(transform.position, cameraPosition, (someLength) / hit.distance);
                if (someLength >= hit.distance)
                {
                    someLength = 0;
                }
            }
            else
            {
                if (!openedMenu)
                {
                    // With no floor within 1.65 below, the transform itself sinks 0.01 × 1.5 × 2 =
                    // 0.03 per frame, not through the Rigidbody, unless a menu is open.
                    tempGrav = new Vector3(0f, (-0.01f * hHeight) * playerSpeed, 0f);
                    transform.position += tempGrav;
                }
            }
        }
        else if (bGhostModeOn && !Physics.BoxCast(boxCenter, boxHalfExtents, cam.transform.forward, Quaternion.LookRotation(cam.transform.forward), frontCollide * 2, 1) && !Physics.BoxCast(boxCenter, boxHalfExtents, -cam.transform.forward, Quaternion.LookRotation(-cam.transform.forward), frontCollide * 2, 1))
        {
            // Ghost mode ends only when both gaze directions are clear for twice the cast distance
            // and floor lies within 2.25 below the waist.
            if (Physics.Raycast(down, out hit, hHeight * 1.5f, 1)) //can be any amount above the default height * 2
            {
                bGhostModeOn = false;
            }
        }

        // Touch look and pitch clamping run only outside VR and outside the model setup menu.
        if (!openedModelSetupMenu && !DesignerActiveScreenManager.enableVR)
        {
            const float sensitivity = 0.1f;
            if (Input.touchCount == 1)
            {
                // One moving finger turns the view only while both joystick axes are zero. A
                // vertical drag pitches the camera and a horizontal drag yaws the body, at 0.1
                // degrees per pixel.
                if (Input.GetTouch(0).phase == TouchPhase.Moved && CrossPlatformInputManager.GetAxis("Horizontal") == 0f && CrossPlatformInputManager.GetAxis("Vertical") == 0f)
                {
                    Vector2 delta = Input.GetTouch(0).deltaPosition;
                    cam.transform.Rotate(new Vector3(-delta.y * sensitivity, 0, 0), Space.Self);
                    transform.Rotate(new Vector3(0, delta.x * sensitivity, 0), Space.Self);
                    if (designerButtons.tutorial.Touch)
                    {
                        designerButtons.tutorial.TouchComplete = true;
                    }
                }
            }
            // The axis is rounded to tenths before the test: 0.24 rounds to 0.2 and is ignored,
            // while 0.26 rounds to 0.3 and yaws the body by the unrounded 0.52 degrees this frame.
            if (Mathf.Abs(Mathf.Round(CrossPlatformInputManager.GetAxis("Horizontal")*10)/10) > 0.2) //don't trigger twice if the view has already been moved by the joystick
            {
                transform.Rotate(new Vector3(0, CrossPlatformInputManager.GetAxis("Horizontal")*2, 0), Space.Self);
                if (designerButtons.tutorial.JoystickButton)
                {
                    designerButtons.tutorial.JoystickButtonComplete = true;
                }
                // Turning while a material is being selected returns the UI to view mode.
                if (MaterialController.selecting)
                {
                    designerButtons.enterViewMode();
                }
            }

            // The pitch is clamped in two bands. Between 85 and 150 degrees (too far down) it is
            // set to 84, and between 260 and 285 (too far up) to 286; either way the roll is
            // zeroed.
            if (cam.transform.eulerAngles.x < 150)
            {
                if (cam.transform.eulerAngles.x > 85)
                {
                    Vector3 tempVector3 = cam.transform.eulerAngles;
                    tempVector3.x = 84;
                    tempVector3.z = 0;
                    cam.transform.eulerAngles = tempVector3;
                }
            }
            if (cam.transform.eulerAngles.x < 285)
            {
                if (cam.transform.eulerAngles.x > 260)
                {
                    Vector3 tempVector3 = cam.transform.eulerAngles;
                    tempVector3.x = 286;
                    tempVector3.z = 0;
                    cam.transform.eulerAngles = tempVector3;
                }
            }
        }

        if (Input.GetButtonDown("Fire1"))
        {
            // Example: four taps, each released less than 0.5 s after the timer last restarted,
            // give tapCount 4, which FixedUpdate treats as walking along the gaze.
            tapCount++;
        }
        if(tapCount > 0)
        {
            tapTimer += Time.deltaTime;
            // Billboards turn every frame while taps are counted, not only on the tap itself.
            rotateBillboards();
        }
        if(tapTimer > 0.5f && !Input.GetButton("Fire1"))
        {
            tapTimer = 0.0f;
            tapCount = 0;
        }
        if(Input.GetButtonUp("Fire1")) //for some reason, a tap all the way on the right side counts as a fire1 button tap - that's why it cycles
        {
            // Releasing Fire1 advances the tutorial only past a step whose gesture is already
            // done.
            if (designerButtons.tutorial.JoystickButton && designerButtons.tutorial.JoystickButtonComplete)
            {
                designerButtons.tutorial.next();
            }
            else if (designerButtons.tutorial.Touch && designerButtons.tutorial.TouchComplete)
            {
                designerButtons.tutorial.next();
            }
            else if (designerButtons.tutorial.Pinch && designerButtons.tutorial.PinchComplete)
            {
                designerButtons.tutorial.next();
            }

            // From the second tap on, each release restarts the half-second window, so quick taps
            // keep adding up.
            if (tapCount > 1)
            {
                if (tapTimer > 0.5f)
                {
                    tapCount = 0;
                }
                tapTimer = 0.0f;
            }
        }

        if (Input.touchCount == 0)
        {
            DesignerActiveScreenManager.walkForwardOn = false;
            DesignerActiveScreenManager.walkBackwardsOn = false;
            isPlayerMoving = false;
        }
        // In ghost mode the flags keep their last probed values, so the panels show stale results.
        FrontPanel.enabled = bWalkFoundWallFrontOn;
        BackPanel.enabled = bWalkFoundWallBackOn;
}

    /// <summary>
    /// DesignerPivotRotationTracker reads this to hide its canvas; both Update and FixedUpdate set
    /// and clear it.
    /// </summary>
    public static bool isPlayerMoving = false;

    /// <summary>
    /// Each physics step picks one velocity in order: walking from the button, taps or walk flags;
    /// a small upward push when floor is within 1.5 below; a full stop; otherwise a stop unless two
    /// fingers are down. Outside VR, pinch, two-finger drags and the joystick can then overwrite
    /// it.
    /// </summary>
    private void FixedUpdate()
    {
        if (pPlayer == null)
        {
            Debug.Log("RIGIDBODY IS NULL");
            pPlayer = GetComponent<Rigidbody>();
        }
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so this is the speed in units per
        // second.
        speedVector = (transform.position - lastVector) / Time.deltaTime;
        lastVector = transform.position;
        RaycastHit hit;

        Vector3 testHit = new Vector3(transform.position.x, transform.position.y - (hHeight * waistRatio), transform.position.z);
        Ray down = new Ray(testHit, -Vector3.up);
        Ray down2 = new Ray(new Vector3(transform.position.x, transform.position.y, transform.position.z), -Vector3.up);

        // && binds tighter than ||. The test passes for the held button in VR with no menu, for
        // more than three taps with no menu, or for either walk flag even with a menu open.
        if (!openedMenu && Input.GetButton("Fire1") && DesignerActiveScreenManager.enableVR || (tapCount > 3 && !openedMenu || (DesignerActiveScreenManager.walkBackwardsOn || DesignerActiveScreenManager.walkForwardOn)))//for touch and cardboard
        {
            // The ray through the viewport centre gives the camera's forward direction, pitch
            // included.
            Vector3 cameraForward = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)).direction;
            if (moveMode == "ghost" && !bGhostModeOn)
            {
                cameraForward = new Vector3(cameraForward.x, 0, cameraForward.z);
                isPlayerMoving = true;
            }
            else if (moveMode == "walk" && (DesignerActiveScreenManager.walkBackwardsOn ? bWalkFoundWallBackOn : bWalkFoundWallFrontOn))
            {
                // At a wall in the walking direction (behind when walking backwards) the direction
                // is zeroed and taps reset. isPlayerMoving is still set true a few lines below.
                cameraForward = new Vector3(0, 0, 0);
                isPlayerMoving = false;
                tapCount = 0;
            }

            if (DesignerActiveScreenManager.walkBackwardsOn)
            {
                // Walking backwards reverses the same gaze direction, at 2 units per second.
                pPlayer.velocity = cameraForward * -playerSpeed;
            }
            else
            {
                pPlayer.velocity = cameraForward * playerSpeed;
            }
            isPlayerMoving = true;
            // Without a PhotonTransformView the speed is not sent.
            if (view != null)
            {
                view.SetSynchronizedValues(speedVector, 0f);
            }
        }
        else if (Physics.Raycast(down2, out hit, hHeight, 1) && moveMode != "fly" && !bGhostModeOn) //cast to see if I've hit the ground yet - can only do this when held down is false
        {
            // The ray reaches 1.5 below the transform, so the push applies while the floor is at
            // most eye height below.
            pPlayer.velocity = new Vector3(0, 0.2f, 0); //push up to compensate for gravity so the player can walk over steps
        }
        else if (!openedMenu && !Input.GetButton("Fire1")) //stop entirely
        {
            pPlayer.velocity = new Vector3(0, 0, 0);
            isPlayerMoving = false;
        }
        else if (Input.touchCount != 2)
        {
            // Reached only with Fire1 held or a menu open; with two fingers down the current
            // velocity stays for the pinch code below.
            isPlayerMoving = false;
            pPlayer.velocity = new Vector3(0, 0, 0);
        }

        if (!DesignerActiveScreenManager.enableVR)
        {
            if (Input.touchCount == 2 && !openedMenu && !openedModelSetupMenu)//only for touch
            {
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);
                Vector2 touchZeroLast = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOneLast = touchOne.position - touchOne.deltaPosition;

                // pinchDist is positive when the fingers close. 300 px apart last frame and 280
                // now gives 20, a velocity of 2 backward along the flattened gaze; spreading the
                // fingers moves forward.
                float oldTouchDist = (touchZeroLast - touchOneLast).magnitude;
                float newTouchDist = (touchZero.position - touchOne.position).magnitude;

                float pinchDist = oldTouchDist - newTouchDist;
                Vector3 cameraForward = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)).direction;
                if (moveMode != "fly")
                {
                    cameraForward = new Vector3(cameraForward.x, 0, cameraForward.z);
                    isPlayerMoving = true;
                }

                pPlayer.velocity = cameraForward * -pinchDist*0.1f;

                // Spreading moves forward, so a front wall cancels it; pinching in moves back, so
                // a back wall cancels it.
                if (bWalkFoundWallFrontOn && moveMode == "walk" && pinchDist < 0)
                {
                    pPlayer.velocity = new Vector3(0, 0, 0);
                }
                else if (bWalkFoundWallBackOn && moveMode == "walk" && pinchDist > 0)
                {
                    pPlayer.velocity = new Vector3(0, 0, 0);
                }

                if (!openedModelSetupMenu)
                {
                    // This is a same-sign check of the two fingers' movement, so only a two-finger
                    // drag in the same direction strafes or lifts. A still finger gives a product
                    // of zero, so the check fails.
                    if ((touchZero.deltaPosition.y * touchOne.deltaPosition.y) > 0 && moveMode == "fly")
                    {
                        pPlayer.velocity += cam.transform.up * touchZero.deltaPosition.y * 0.1f;
                    }
                }

                if (!openedModelSetupMenu)
                {
                    // Same-sign horizontal deltas strafe along the camera's right axis, at 0.2 per
                    // pixel of the first finger, added to the pinch velocity.
                    if ((touchZero.deltaPosition.x * touchOne.deltaPosition.x) > 0)
                    {
                        pPlayer.velocity += cam.transform.right * touchZero.deltaPosition.x * 0.2f;
                        if (touchZero.deltaPosition.x < 0) //touch moving right triggers at first none
                        {
                            // A leftward drag checks the wall along -right and a rightward drag
                            // checks the wall along +right. A hit zeroes the whole velocity, pinch
                            // part included.
                            if (bWalkFoundWallRightOn && moveMode == "walk")
                            {
                                pPlayer.velocity = new Vector3(0, 0, 0);
                            }
                        }
                        if (touchZero.deltaPosition.x > 0) //touch moving right triggers at first none
                        {
                            if (bWalkFoundWallLeftOn && moveMode == "walk")
                            {
                                pPlayer.velocity = new Vector3(0, 0, 0);
                            }
                        }
                    }
                }

                // Any nonzero result marks the pinch tutorial step done, even when it came from a
                // drag.
                if(pPlayer.velocity.sqrMagnitude > 0)
                {
                    isPlayerMoving = true;
                    if (designerButtons.tutorial.Pinch)
                    {
                        designerButtons.tutorial.PinchComplete = true;
                    }
                }
            }
            if (CrossPlatformInputManager.GetAxis("Vertical") != 0)
            {
                Vector3 cameraForward = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)).direction;
                if (moveMode != "fly")
                {
                    // An upward component is dropped and a downward one is kept, so looking up
                    // does not lift the player while looking down can lower them.
                    cameraForward = new Vector3(cameraForward.x, cameraForward.y < 0 ? cameraForward.y : 0, cameraForward.z);
                    if (designerButtons.tutorial.JoystickButton)
                    {
                        designerButtons.tutorial.JoystickButtonComplete = true;
                    }
                }
                // Each direction is blocked only by its own wall flag. Full forward gives 2 units
                // per second along the gaze; a blocked push keeps the velocity chosen earlier in
                // this step.
                if ((CrossPlatformInputManager.GetAxis("Vertical") > 0f && !bWalkFoundWallFrontOn) || (CrossPlatformInputManager.GetAxis("Vertical") < 0f && !bWalkFoundWallBackOn))
                {
                    pPlayer.velocity = cameraForward * CrossPlatformInputManager.GetAxis("Vertical") * 2f;
                    isPlayerMoving = true;
                    if (MaterialController.selecting)
                    {
                        designerButtons.enterViewMode();
                    }
                }
            }
        }
        if (pPlayer.transform.position.y < -2)
        {
            // Pins the height at -2 so the body cannot fall further.
            pPlayer.transform.position = new Vector3(transform.position.x, -2, transform.position.z);
        }
    }

    /// <summary>
    /// Gives each note the camera's world pitch and yaw as its local rotation, with zero roll.
    /// </summary>
    void rotateBillboards()
    {
        for (int a = 0; a < noteTransforms.Count; a++)
        {
            Vector3 targetRotation = new Vector3(camTransform.rotation.eulerAngles.x, camTransform.rotation.eulerAngles.y, 0);
            noteTransforms[a].localEulerAngles = targetRotation;
        }
    }
}
