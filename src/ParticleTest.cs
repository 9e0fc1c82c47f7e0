/*
 * Every 3 seconds spawns the particle prefab here and gives its rigidbody an instant velocity
 * change of 10 up and 10 along z.
 */
using UnityEngine;
using System.Collections;

public class ParticleTest : MonoBehaviour 
{
    public Transform particlePrefab;
    IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForSeconds(3);
            var p = Instantiate(particlePrefab, transform.position, Quaternion.identity) as Transform;
            // The prefab needs a Rigidbody for this call.
            p.rigidbody.AddForce(new Vector3(0, 10, 10), ForceMode.VelocityChange);
        }
    }
    void LateUpdate()
    {
    }
}
