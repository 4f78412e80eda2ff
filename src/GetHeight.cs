/*
 * Each frame logs the distance from this object's position straight down to the first collider
 * hit, turning the object's own colliders off during the cast so the ray cannot hit them.
 */
using UnityEngine;

public class GetHeight : MonoBehaviour
{
     private Rigidbody pPlayer;

     void Update()
     {
          Collider[] colliders = gameObject.GetComponents<Collider>();
          foreach (Collider c in colliders)
          {
               c.enabled = false;
          }

          Ray findFloorRay = new Ray(transform.position, -Vector3.up);
          RaycastHit hit;
          if (Physics.Raycast(findFloorRay, out hit))
          {
               Debug.Log(hit.distance);
          }

          foreach (Collider c in colliders)
          {
               c.enabled = true;
          }

     }
}
