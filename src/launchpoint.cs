/*
 * fire spawns five projectiles at this transform in a fan, each turned by a yaw from -4 to 4
 * degrees in 2-degree steps. Each projectile ignores collisions with the root object's collider
 * and with its child named Orient.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class launchpoint : MonoBehaviour
{
    public Rigidbody projectile;
    public Rigidbody mine;
    public GameObject smokeBomb;
    private float initialSpeed;
    private float lastShot;

    public launchpoint()
    {
        initialSpeed = 220f;
        lastShot = -10f;
    }

    public void fire()
    {
        Rigidbody instantiatedProjectile = null;
        int angle = -4;
        int angleStep = 2;
        // Per-shot angles are -4, -2, 0, 2 and 4, because angle grows by 2 after each spawn.
        for (int shot = 0; shot < 5; shot++)
        {
            instantiatedProjectile = (Rigidbody) Instantiate(projectile, transform.position, transform.rotation);
            instantiatedProjectile.transform.Rotate(Vector3.up * angle);
            // Keeps each new projectile from colliding with the firing object, which it spawns
            // inside.
            Physics.IgnoreCollision((Collider) RuntimeServices.Coerce(instantiatedProjectile.collider, typeof (Collider)), (Collider) RuntimeServices.Coerce(transform.root.collider, typeof (Collider)));
            Physics.IgnoreCollision((Collider) RuntimeServices.Coerce(instantiatedProjectile.collider, typeof (Collider)), (Collider) RuntimeServices.Coerce(transform.root.transform.Find("Orient").collider, typeof (Collider)));
            angle = angle + angleStep;
        }
    }

    public void Main()
    {
    }
}
