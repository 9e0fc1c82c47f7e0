/*
 * On Start a pepper spawns its particle at the ramen height and adds a truncated tenth to the
 * total calorie (1234 gives 1357). It then plays the landing sound and disposes itself.
 */
using UnityEngine;

public class Pepper : GeneralFood
{
    public Transform PepperParticlePrefab;

    private void Start()
    {
        var particle = Instantiate(PepperParticlePrefab, new Vector3(0, main.GameData.RamenHeight, 0), Quaternion.identity) as Transform;
        particle.parent = main.ThrowObjectParent;
        main.GameData.TotalCalorie += (int)(main.GameData.TotalCalorie * 0.10f);
        NGUITools.PlaySound(se_landing);
        Dispose();
    }
}
