/*
 * Slides a door along its local x axis between a closed position and an open position, using a
 * trigger collider on this object. Start reads the door collider's width to place the open end.
 * The trigger callbacks set the direction, the sign of speed, the start point and the clock. They
 * launch moveDoor only when no move is running. A running moveDoor reads playerLeft every frame,
 * so it reverses partway instead of a second coroutine being started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlideDoor : MonoBehaviour {
    private bool doorMoving;

    public Transform door;
    public float speed = 0.5f; // 0.5m/sec 
	public bool positiveXDirection = true;
	private float endPosition;
	private float beginPosition;
    public float LeaveOpen = 0.05f;
    bool playerLeft = true;
    /// <summary>
    /// Door x at the latest trigger event; the position is measured from here as startPosition +
    /// time * speed.
    /// </summary>
    private float startPosition;
    float dest;
    float time;
    Vector3 extents;

    void Start()
    {
        if (door.gameObject.GetComponent<Collider>() != null)
        {
            extents = door.gameObject.GetComponent<Collider>().bounds.extents;
        }
        else
        {
            Debug.LogError(door.gameObject.name + " doesn't have a collider");
        }
        beginPosition = door.localPosition.x;
        if (positiveXDirection)
        {
            // The open end is one full collider width away, less LeaveOpen; with x 0, extents.x
            // 0.5 and LeaveOpen 0.05 it is 0.95.
            endPosition = door.localPosition.x + 2 * extents.x - LeaveOpen;
        }
        else
        {
            endPosition = door.localPosition.x - 2 * extents.x + LeaveOpen;
        }
        dest = endPosition;
    }
    /// <summary>
    /// Any collider entering opens the door, and the speed sign is set to point toward endPosition.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        playerLeft = false;
        startPosition = door.localPosition.x;
        time = 0;
        if (positiveXDirection)
        {
            if (speed < 0) speed = -speed;
        }
        else
        {
            if (speed > 0) speed = -speed;
        }
        // If a move is already running, the reset fields above redirect it.
        if (!doorMoving)
        {
            StartCoroutine(moveDoor(endPosition));
        }
    }
    void OnTriggerExit(Collider other)
    {
        playerLeft = true;
        startPosition = door.localPosition.x;
        time = 0;
        if (positiveXDirection)
        {
            if (speed > 0) speed = -speed;
        }
        else
        {
            if (speed < 0) speed = -speed;
        }
        if (!doorMoving)
        {
            StartCoroutine(moveDoor(beginPosition));
        }
    }
    public IEnumerator moveDoor(float dest) {
		doorMoving = true;
		while (door.localPosition.x != dest) {
            float fracJourney = 0;
            time += Time.deltaTime;
            if (playerLeft)
            {
                dest = beginPosition;
                // Example opening from 0.3 toward 0.95 from 0, speed 0.5, after 1s:
                // (0.3+0.5-0)/0.95 ≈ 0.84, which lerps to x 0.8.
                fracJourney = ((startPosition + time * speed) - endPosition)/(beginPosition - endPosition);
            }
            else
            {
                dest = endPosition;
                fracJourney = ((startPosition + time * speed) - beginPosition)/(endPosition - beginPosition);
            }
			door.localPosition = Vector3.Lerp(new Vector3(playerLeft ? endPosition : beginPosition, door.localPosition.y, door.localPosition.z), new Vector3(dest, door.localPosition.y, door.localPosition.z), fracJourney);

			// Snaps to dest and ends the move when the position two frames ahead would pass it.
			if ((door.localPosition.x < dest) && (startPosition + time * speed + (Time.deltaTime*2 * speed) > dest)) //overshoot check
             {
				door.localPosition = new Vector3 (dest, door.localPosition.y, door.localPosition.z);
				doorMoving = false;
				break;
			}
            if ((door.localPosition.x > dest) && (startPosition + time * speed + (Time.deltaTime*2 * speed) < dest)) //overshoot check
            {
                door.localPosition = new Vector3(dest, door.localPosition.y, door.localPosition.z);
                doorMoving = false;
                break;
            }

            yield return null;
		}
        doorMoving = false;
    }
}
