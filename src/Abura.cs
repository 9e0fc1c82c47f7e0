/*
 * On any collision, spawns its particle under main's throw-object parent, freezes all foods if the
 * hit object is a food, then plays the landing sound and disposes itself.
 */
using UnityEngine;

public class Abura : GeneralFood
{
	public Transform AburaParticlePrefab;

    void OnCollisionEnter(Collision collision)
    {
        var p = Instantiate(AburaParticlePrefab, transform.position, Quaternion.identity) as Transform;
		p.parent = main.ThrowObjectParent;

		GeneralFood food = collision.gameObject.GetComponent<GeneralFood>();
		if (food != null)
		{
			main.FreezeAllFoods();
		}

		NGUITools.PlaySound(se_landing);
        Dispose();
    }
}
