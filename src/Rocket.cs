/*
 * Moves a rocket along surfaces whose parent is tagged Track, holding it between 2 and 2.1 units
 * above the hit, and destroys it after timeOut seconds or on impact. A trigger with a Ship-tagged
 * object explodes the rocket; if the ship has no truthy HealthSystem shield, it first quarters
 * vMatrix on the ship's control components, found by name, and passes negative rocketStrength to
 * healPlayer. A trigger with an object whose parent is tagged Wall also detonates it. Kill stops
 * the trail particles, detaches children and destroys the rocket.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(Rigidbody))]
public class Rocket : MonoBehaviour
{
    public GameObject explosion;
    public float timeOut;
    public int rocketStrength;
    /// <summary>
    /// Forward speed in units per second, applied along the rocket's local Z axis in Update.
    /// </summary>
    private int rocketSpeed;

    public Rocket()
    {
        timeOut = 3f;
        rocketStrength = 100;
        rocketSpeed = 250;
    }

    public void Start()
    {
        // Schedules Kill by name once timeOut seconds have passed, 3 by default.
        Invoke("Kill", timeOut);
    }

    public void Update()
    {
        RaycastHit hit = new RaycastHit();
        // Casts 10 units along the rocket's local down axis; only when the hit object's parent is
        // tagged Track does Update move or reorient the rocket.
        if (Physics.Raycast(transform.localPosition, -transform.up, out hit, 10f) && hit.transform.parent != null && hit.transform.parent.transform.tag == "Track")
        {
            // Tilts the rocket so its up axis matches the surface normal while keeping its heading
            // relative to the surface.
            transform.rotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
            transform.position = transform.position + transform.TransformDirection(new Vector3(0f, 0f, rocketSpeed * Time.deltaTime));
            // Keeps the height between 2 and 2.1 units: at hit distance 1.5 it rises 0.5, at 2.5
            // it drops 0.4, and between 2 and 2.1 it stays put.
            if (hit.distance < 2)
            {
                transform.Translate(0f, 2 - hit.distance, 0f);
            }
            else
            {
                if (hit.distance > 2.1f)
                {
                    transform.Translate(0f, 2.1f - hit.distance, 0f);
                }
            }
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        // Uses only the first contact point and turns the explosion's up axis to that surface
        // normal.
        ContactPoint contact = collision.contacts[0];
        Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
        Instantiate(explosion, contact.point, rotation);
        this.Kill();
    }

    /// <summary>
    /// other is untyped, so every member access below is resolved by name at run time. For a
    /// Ship-tagged object, a parent means the parent's components are used; otherwise the object's
    /// own are used.
    /// </summary>
    public void OnTriggerEnter(object other)
    {
        if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "tag"), "Ship"))
        {
            if (!RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), null))
            {
                // A truthy shield skips the slowdown and damage, but the explosion and Kill below
                // still happen.
                if (!RuntimeServices.ToBool(RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), "transform"), "GetComponent", new object[] {"HealthSystem"}), "shield")))
                {
                    // The ShiftShipControl3 slowdown runs only when that component is found;
                    // vMatrix is multiplied by 0.25.
                    if (RuntimeServices.ToBool(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), "transform"), "GetComponent", new object[] {"ShiftShipControl3"})))
                        RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), "transform"), "GetComponent", new object[] {"ShiftShipControl3"}), "vMatrix", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), "transform"), "GetComponent", new object[] {"ShiftShipControl3"}), "vMatrix"), 0.25f));
                    RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), "transform"), "GetComponent", new object[] {"AIControl"}), "vMatrix", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), "transform"), "GetComponent", new object[] {"AIControl"}), "vMatrix"), 0.25f));
                    // Passes rocketStrength negated, so the default 100 reaches healPlayer as -100
                    // and lowers health.
                    UnityRuntimeServices.Invoke(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), "transform"), "GetComponent", new object[] {"HealthSystem"}), "healPlayer", new object[] {rocketStrength * -1}, typeof (MonoBehaviour));
                }

                // The explosion spawns at the struck object's position and rotation, unlike the
                // Wall case, which uses the rocket's own.
                Instantiate(explosion, (Vector3) RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "transform"), "position"), (Quaternion) RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "transform"), "rotation"));
                this.Kill();
            }
            else
            {
                // Unparented ship: the same shield check, slowdown and damage are applied to
                // components on the struck object itself.
                if (!RuntimeServices.ToBool(RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "GetComponent", new object[] {"HealthSystem"}), "shield")))
                {
                    if (RuntimeServices.ToBool(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "GetComponent", new object[] {"ShiftShipControl3"})))
                        RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "GetComponent", new object[] {"ShiftShipControl3"}), "vMatrix", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "GetComponent", new object[] {"ShiftShipControl3"}), "vMatrix"), 0.25f));
                    RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "GetComponent", new object[] {"AIControl"}), "vMatrix", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "GetComponent", new object[] {"AIControl"}), "vMatrix"), 0.25f));
                    UnityRuntimeServices.Invoke(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "GetComponent", new object[] {"HealthSystem"}), "healPlayer", new object[] {rocketStrength * -1}, typeof (MonoBehaviour));
                }

                Instantiate(explosion, (Vector3) RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "transform"), "position"), (Quaternion) RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "transform"), "rotation"));
                this.Kill();
            }
        }
        else
        {
            // Other objects detonate the rocket only when their parent is tagged Wall; anything
            // else passes through the trigger with no effect.
            if (!RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), null))
            {
                if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), "transform"), "tag"), "Wall"))
                {
                    Instantiate(explosion, transform.position, transform.rotation);
                    this.Kill();
                }
            }
        }
    }

    public void Kill()
    {
        // Turns off emission and detaches the children before destruction, so child objects such
        // as the trail outlive the rocket.
        ParticleEmitter trailEmit = (ParticleEmitter) GetComponentInChildren(typeof (ParticleEmitter));
        if (trailEmit)
            trailEmit.emit = false;
        transform.DetachChildren();
        Destroy(gameObject);
    }

    public void Main()
    {
    }
}
