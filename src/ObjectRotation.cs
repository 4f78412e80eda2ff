/*
 * Spins the object every frame at X, Y, Z degrees per second.
 */
using UnityEngine;

public class ObjectRotation : MonoBehaviour
{

    public float X, Y, Z;

    void Update()
    {
        transform.Rotate(new Vector3(X, Y, Z) * Time.deltaTime);
    }

}
