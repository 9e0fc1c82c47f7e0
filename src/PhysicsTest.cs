/*
 * Sets gravity to -10 on y, then raises the target's mass by 1 every 0.1 seconds until its
 * FixedJoint is gone, and logs the mass reached.
 */
using UnityEngine;
using System.Collections;

public class PhysicsTest : MonoBehaviour 
{
    public Transform target;
    IEnumerator Start()
    {
        Physics.gravity = new Vector3(0, -10.0f, 0);
        int power = 0;
        while (true)
        {
            // Unity removes a joint when it breaks, so a null lookup ends the loop.
            if (target.GetComponent<FixedJoint>() == null)
            {
                break;
            }
            print(++power);
            target.rigidbody.mass = power;

            yield return new WaitForSeconds(0.1f);
        }
        print("Breaked: " + power);
    }
}
