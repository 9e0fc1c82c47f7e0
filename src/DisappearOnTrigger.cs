/*
 * Hides the object and turns off its collider when any collider enters its trigger.
 */
using UnityEngine;

public class DisappearOnTrigger : MonoBehaviour 
{
    void OnTriggerEnter(Collider other)
    {
        renderer.enabled = false;
        collider.enabled = false;
    }
}
