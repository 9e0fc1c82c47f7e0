/*
 * A singleton camera that survives scene loads and spawns a touch particle at each touch start,
 * ignoring the touch guard. The first instance becomes the singleton, and later copies destroy
 * themselves.
 */
using UnityEngine;

public class ParticleCamera : DnCameraController
{
    [SerializeField]
    private Transform touchParticlePrefab = null;
    public static ParticleCamera instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            ignoreTouchGuard = true;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Later copies, such as one in a reloaded scene, remove themselves.
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        StartObserveTouch();
    }

    void OnDestroy()
    {
        StopObserveTouch();
    }

    public override void OnTouchBegan(Vector3 vec)
    {
        Transform touchParticle = Instantiate(touchParticlePrefab) as Transform;
        touchParticle.parent = camera.transform;
        touchParticle.localScale = Vector3.one;
        touchParticle.position = camera.ScreenToWorldPoint(vec);
    }
}
