/*
 * Detonates a mine when an object tagged Ship enters its trigger. Unless the ship's HealthSystem
 * shield is truthy, it quarters vMatrix on ShiftShipControl3 and AIControl and passes negative
 * mineStrength to healPlayer; the explosion and self-destruction follow either way. Components are
 * found by name through late-bound lookups, on the ship's parent when it has one and otherwise on
 * the ship itself. Objects not tagged Ship leave the mine untouched.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(Rigidbody))]
public class mine : MonoBehaviour
{
    public GameObject explosion;
    /// <summary>
    /// Damage amount, passed negated, so the default 100 reaches healPlayer as -100.
    /// </summary>
    public int mineStrength;

    public mine()
    {
        mineStrength = 100;
    }

    /// <summary>
    /// Empty: the mine does nothing until a trigger contact.
    /// </summary>
    public void Start()
    {
    }

    /// <summary>
    /// other is untyped, so every property read and GetComponent call below is resolved by name at
    /// run time.
    /// </summary>
    public void OnTriggerEnter(object other)
    {
        if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "tag"), "Ship"))
        {
            if (!RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), null))
            {
                // A truthy shield skips the slowdown and damage, but the mine still explodes
                // through Kill below.
                if (!RuntimeServices.ToBool(RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "transform"), "parent"), "transform"), "GetComponent", new object[] {"HealthSystem"}), "shield")))
                {
                    // The ShiftShipControl3 slowdown runs only when that component is found;
                    // vMatrix is multiplied by 0.25, cutting it to a quarter.
                    if (RuntimeServices.ToBool(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), "transform"), "GetComponent", new object[] {"ShiftShipControl3"})))
                        RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), "transform"), "GetComponent", new object[] {"ShiftShipControl3"}), "vMatrix", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), "transform"), "GetComponent", new object[] {"ShiftShipControl3"}), "vMatrix"), 0.25f));
                    RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), "transform"), "GetComponent", new object[] {"AIControl"}), "vMatrix", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), "transform"), "GetComponent", new object[] {"AIControl"}), "vMatrix"), 0.25f));
                    // A negative argument makes healPlayer lower health, -100 with the default
                    // mineStrength.
                    UnityRuntimeServices.Invoke(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "parent"), "transform"), "GetComponent", new object[] {"HealthSystem"}), "healPlayer", new object[] {mineStrength * -1}, typeof (MonoBehaviour));
                }

                this.Kill();
            }
            else
            {
                // Unparented ship: the shield is read from the HealthSystem on the struck object's
                // own transform.
                if (!RuntimeServices.ToBool(RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(other, "transform"), "GetComponent", new object[] {"HealthSystem"}), "shield")))
                {
                    if (RuntimeServices.ToBool(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "GetComponent", new object[] {"ShiftShipControl3"})))
                        RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "GetComponent", new object[] {"ShiftShipControl3"}), "vMatrix", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "GetComponent", new object[] {"ShiftShipControl3"}), "vMatrix"), 0.25f));
                    RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "GetComponent", new object[] {"AIControl"}), "vMatrix", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "GetComponent", new object[] {"AIControl"}), "vMatrix"), 0.25f));
                    UnityRuntimeServices.Invoke(RuntimeServices.Invoke(RuntimeServices.GetProperty(RuntimeServices.GetProperty(other, "gameObject"), "transform"), "GetComponent", new object[] {"HealthSystem"}), "healPlayer", new object[] {mineStrength * -1}, typeof (MonoBehaviour));
                }

                this.Kill();
            }
        }
    }

    /// <summary>
    /// Spawns the explosion at the mine's own position and rotation, then destroys the mine; both
    /// Ship paths end here whatever the shield state.
    /// </summary>
    public void Kill()
    {
        Instantiate(explosion, transform.position, transform.rotation);
        Destroy(gameObject);
    }

    public void Main()
    {
    }
}
