/*
 * Swings a hinge between two angles about Y when any collider enters or leaves this trigger. Only
 * one coroutine runs at a time. It reads playerLeft each frame, so a swing that is still moving
 * turns back if the trigger state changes. Each frame's Slerp by deltaTime times speed eases the
 * hinge toward its target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpenDoor : MonoBehaviour
{

    public float doorOpenAngle = 90f;
    public float doorCloseAngle;
    public float doorAnimSpeed = 2.0f;

    public Transform hinge;

    private bool doorMoving = false;

    Quaternion doorOpen = Quaternion.identity;
    Quaternion doorClose = Quaternion.identity;

    /// <summary>
    /// Read by moveDoor every frame; this, not the dest argument, decides where the running swing
    /// heads.
    /// </summary>
    bool playerLeft = true;
    // Use this for initialization
    void Start()
    {
        doorOpen = Quaternion.Euler(0, doorOpenAngle, 0);
        doorClose = Quaternion.Euler(0, doorCloseAngle, 0);
    }

    void OnTriggerEnter(Collider other)
    {
        playerLeft = false;

        if (!doorMoving)
            StartCoroutine(moveDoor(doorOpen));
    }
    private void OnTriggerExit(Collider other)
    {
        playerLeft = true;
        if (!doorMoving)
            StartCoroutine(moveDoor(doorClose));
    }
    public IEnumerator moveDoor(Quaternion dest)
    {
        doorMoving = true;
        // Runs until Quaternion.Angle reports the hinge exactly on the current target; doorMoving
        // stays true until then, so new enter and exit events start no second coroutine.
        while (Quaternion.Angle(hinge.localRotation, dest) > 0)
        {
            if (playerLeft)
            {
                dest = doorClose;
            }
            else
            {
                dest = doorOpen;
            }
            hinge.localRotation = Quaternion.Slerp(hinge.localRotation, dest, Time.deltaTime * doorAnimSpeed);

            yield return null;
        }
        doorMoving = false;
        yield return null;
    }
}
