/*
 * Writes smoked and smokedBeginTime onto the control component of unshielded Ship objects that
 * enter its trigger. The player or AI component is chosen by the parent's tag and state. Once 15
 * seconds of level time have passed since Start, Update hides the SmokeBomb child mesh and stops
 * emitting. It destroys the object after the last particle is gone.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class smokeBomb : MonoBehaviour
{
    private float elapsedTime;
    private float emitTime;

    public smokeBomb()
    {
        elapsedTime = 0f;
        emitTime = 15f;
    }

    public void Start()
    {
        // Records the start in level time, so Update compares timeSinceLevelLoad against emitTime
        // on the same clock.
        elapsedTime = Time.timeSinceLevelLoad;
    }

    public void OnTriggerEnter(Collider collide)
    {
        // For Ship-tagged colliders, a parent not tagged AI whose ShiftShipControl3 is enabled
        // gets the write on that component. Any other Ship goes to the else branch and AIControl.
        if ((collide.transform.tag == "Ship"))
            if (collide.transform.parent.transform.tag != "AI" && RuntimeServices.ToBool(RuntimeServices.GetProperty(collide.transform.parent.transform.GetComponent("ShiftShipControl3"), "enabled")))
            {
                if (!RuntimeServices.ToBool(RuntimeServices.GetProperty(collide.transform.parent.transform.GetComponent("HealthSystem"), "shield")))
                {
                    RuntimeServices.SetProperty(collide.transform.parent.transform.GetComponent("ShiftShipControl3"), "smoked", 0);
                    RuntimeServices.SetProperty(collide.transform.parent.transform.GetComponent("ShiftShipControl3"), "smokedBeginTime", Time.timeSinceLevelLoad);
                }
            }
            else
            {
                if (!RuntimeServices.ToBool(RuntimeServices.GetProperty(collide.transform.parent.transform.GetComponent("HealthSystem"), "shield")))
                {
                    RuntimeServices.SetProperty(collide.transform.parent.transform.GetComponent("AIControl"), "smoked", 0);
                    RuntimeServices.SetProperty(collide.transform.parent.transform.GetComponent("AIControl"), "smokedBeginTime", Time.timeSinceLevelLoad);
                }
            }
    }

    public void Update()
    {
        if (Time.timeSinceLevelLoad - elapsedTime > emitTime)
        {
            transform.Find("SmokeBomb").renderer.enabled = false;
            particleEmitter.emit = false;
            // Destroys only once no particles remain, so existing smoke dies out on its own; until
            // then these steps repeat every frame.
            if (Extensions.get_length(particleEmitter.particles) == 0)
                Destroy(gameObject);
        }
    }

    public void Main()
    {
    }
}
