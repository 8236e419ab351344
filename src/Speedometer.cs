/*
 * Reports how fast the GameObject's rigidbody moves, ignoring direction.
 */
using System;
using UnityEngine;

[Serializable]
public class Speedometer : MonoBehaviour
{
    public float getSpeed()
    {
        // Velocity (3, 4, 0) yields speed 5.
        return transform.rigidbody.velocity.magnitude;
    }

    public void Main()
    {
    }
}
