/*
 * Tracks a thrown food piece from flight to landing and scoring. On first contact with another
 * food it marks itself stacked and reports calorie and recovery to the shared game core. It can
 * also weld itself to that food with a fixed joint. Each frame it raises the core's running
 * maximum stack height, and it removes itself once it drops below a floor or falls far below its
 * start outside a radius. MergeWithAround folds nearby stacked pieces into this one under a single
 * box collider. main must be assigned before Start runs, since Start adds the piece to main's
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneralFood : MonoBehaviour
{
    [SerializeField]
    protected Transform[] heightCheckPoints;
    [SerializeField]
    protected AudioClip se_throwing;
    [SerializeField]
    protected AudioClip se_landing;
    [HideInInspector]
    public GameCore main;
    protected float baseMass;
    /// <summary>
    /// Set by SetParameters; Update purges the piece once its tracked height drops too far below
    /// this value.
    /// </summary>
    protected float initHeight;
    protected bool FallCutInPlayed;
    /// <summary>
    /// Last recorded y, or a higher check-point y while stacked; once the piece is fixed it stops
    /// changing and Update pushes it back into the core.
    /// </summary>
    protected float lastHeight;
    [SerializeField]
    private float size = 1f;
    public List<Collider> attachedColliders = new List<Collider>();

    public int Calorie { get; set; }
    public int AppearRate { get; set; }
    public float GuiltyPoint { get; set; }
    public float RecoverPoint { get; set; }
    public float Mass { get; set; }
    public float JointBreakForce { get; set; }
    public float JointBreakTorque { get; set; }
    public float AngularDrag { get; set; }
    public bool IsStacked { get; set; }
    public bool AlreadyConnected { get; set; }
    public bool IsFixed { get; set; }
    public bool IsMerged { get; set; }

    public float Size
    {
        get { return size; }
        private set { size = value; }
    }

    /// <summary>
    /// Stores the values; angular drag reaches the rigidbody at once, while Mass is applied only
    /// when the piece stacks.
    /// </summary>
    public void SetParameters(float initHeight, int calorie, float guiltyPoint, float recoverPoint, int appearRate, float mass, float jointBreakForce, float jointBreakTorque, float angularDrag)
    {
        this.initHeight = initHeight;
        Calorie = calorie;
        GuiltyPoint = guiltyPoint;
        RecoverPoint = recoverPoint;
        AppearRate = appearRate;
        Mass = mass;
        JointBreakForce = jointBreakForce;
        JointBreakTorque = jointBreakTorque;
        AngularDrag = angularDrag;
        rigidbody.angularDrag = angularDrag;
    }

    protected void Awake()
    {
        IsStacked = false;
        AlreadyConnected = false;
        IsFixed = false;
        IsMerged = false;
        // Near-zero mass while airborne; OnFoodStacked swaps in the real Mass, so a flying piece
        // barely pushes the stack.
        rigidbody.mass = 0.00001f;
    }

    protected void Start()
    {
        main.ThrowedFoodReferences.Add(this);
        attachedColliders.AddRange(transform.GetComponents<Collider>());
        attachedColliders.AddRange(transform.GetComponentsInChildren<Collider>());
        NGUITools.PlaySound(se_throwing);
    }

    protected void Update()
    {
        // Below the purge floor the piece is removed whether stacked or not.
        if (transform.position.y < Const.THROWED_OBJECT_PURGE_BOTTOM)
        {
            Falled();
            return;
        }

        // A fixed piece no longer reads its position and returns early, so it skips the purge
        // check; it only restores its height if the core's maximum is below it.
        if (IsFixed && lastHeight > main.TemporaryMaxHeight)
        {
            main.TemporaryMaxHeight = lastHeight;
            return;
        }

        lastHeight = transform.position.y;
        // Only stacked pieces count. The loop compares against the running maximum, so the highest
        // check point wins: pivot at 2.0 and a check point at 2.6 give 2.6.
        if (IsStacked && lastHeight > main.TemporaryMaxHeight)
        {
            main.TemporaryMaxHeight = lastHeight;
            foreach (var checkPoint in heightCheckPoints)
            {
                if (checkPoint.position.y > main.TemporaryMaxHeight)
                {
                    lastHeight = checkPoint.position.y;
                    main.TemporaryMaxHeight = lastHeight;
                }
            }
        }

        // Squared horizontal distance from the world origin, compared with the squared radius to
        // avoid a square root: x=3, z=4 gives 25.
        float sqrDistance = transform.position.x * transform.position.x + transform.position.z * transform.position.z;
        // Both conditions are needed: the piece has dropped more than the allowed amount below its
        // start and lies outside the radius.
        if (initHeight - lastHeight > Const.THROWED_OBJECT_PURGE_HEIGHT_DIFF && sqrDistance > Const.THROWED_OBJECT_PURGE_RADIUS * Const.THROWED_OBJECT_PURGE_RADIUS)
        {
            Falled();
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        // Merged pieces ignore collisions, and contact with anything that is not food is ignored
        // too.
        if (IsMerged)
        {
            return;
        }

        var other = collision.gameObject.GetComponent<GeneralFood>();
        if (other == null)
        {
            return;
        }

        // Both bodies are stopped so the piece settles where it touched; kinematic bodies are left
        // as they are.
        if (!rigidbody.isKinematic)
        {
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
        }
        if (!collision.rigidbody.isKinematic)
        {
            collision.rigidbody.velocity = Vector3.zero;
            collision.rigidbody.angularVelocity = Vector3.zero;
        }

        // This piece holds at most one joint it created; OnJointBreak clears the flag. The break
        // limits come from the other food, and a limit of zero or less means no joint.
        if (!AlreadyConnected && other.JointBreakForce > 0f)
        {
            var joint = gameObject.AddComponent<FixedJoint>();
            joint.breakForce = other.JointBreakForce;
            joint.breakTorque = other.JointBreakTorque;
            // The anchor is the point on the other collider's bounds nearest this piece's centre.
            Vector3 contactPoint = collision.collider.ClosestPointOnBounds(transform.position);
            joint.connectedBody = collision.rigidbody;
            joint.connectedAnchor = contactPoint;
            joint.anchor = contactPoint;
            AlreadyConnected = true;
        }

        // The first food contact counts as landing, and the smoke spawns at the first contact
        // point.
        if (!IsStacked)
        {
            OnFoodStacked();
            string smokePath = "Prefabs/Particles/PuffSmoke";
            var smoke = Instantiate(Resources.Load(smokePath, typeof(Transform))) as Transform;
            smoke.position = collision.contacts[0].point;
            smoke.rotation = Quaternion.Euler(-90f, 0f, 0f);
        }
    }

    public void OnFoodStacked()
    {
        IsStacked = true;
        NGUITools.PlaySound(se_landing);
        // The stacked layer is what MergeWithAround's overlap mask finds; only direct children are
        // moved to it.
        gameObject.layer = Const.STACKED_FOOD_LAYER_ID;
        foreach (Transform child in transform)
        {
            child.gameObject.layer = Const.STACKED_FOOD_LAYER_ID;
        }
        // A Mass of zero or less keeps the near-zero airborne mass.
        if (Mass > 0f)
        {
            rigidbody.mass = Mass;
        }
        main.FoodStacked(Calorie);
        if (RecoverPoint > 0f)
        {
            main.RecoverGuiltyPoint(RecoverPoint);
        }
    }

    public void OnCollisionExit(Collision collision)
    {
        if (IsMerged)
        {
            return;
        }
    }

    public void OnJointBreak(float breakForce)
    {
        // Clearing the flag lets the next food collision weld a new joint.
        AlreadyConnected = false;
    }

    public bool SetIsKinematicForPerformance(bool isOn)
    {
        // Fixed pieces stay kinematic; false tells the caller the toggle was refused.
        if (IsFixed)
        {
            return false;
        }
        if (isOn)
        {
            rigidbody.isKinematic = true;
        }
        else
        {
            rigidbody.isKinematic = false;
        }
        return true;
    }

    public bool MergeWithAround()
    {
        // Only a stacked piece that is neither fixed nor already merged can absorb others.
        if (IsMerged || !IsStacked || IsFixed)
        {
            return false;
        }

        int layerMask = 1 << Const.STACKED_FOOD_LAYER_ID;
        Collider[] nearColliders = Physics.OverlapSphere(transform.position, Const.MERGE_CHECK_RADIUS, layerMask);
        var bodies = new List<Rigidbody>();
        foreach (var nearCollider in nearColliders)
        {
            // Several colliders can share one rigidbody, so bodies are deduplicated.
            Rigidbody body = nearCollider.attachedRigidbody;
            if (!bodies.Contains(body))
            {
                bodies.Add(body);
            }
        }
        // Leaves only other pieces that are stacked food.
        bodies.Remove(rigidbody);
        bodies.RemoveAll(body =>
        {
            var food = body.GetComponent<GeneralFood>();
            return food == null ? true : !food.IsStacked;
        });
        // Fewer neighbours than the constant means nothing changes.
        if (bodies.Count < Const.MERGE_CHECK_FOOD_NUM)
        {
            return false;
        }

        // The bounds hold offsets from this piece's position; they start as a zero box at the
        // origin, so the piece's own position is always inside.
        var mergedBounds = new Bounds(Vector3.zero, Vector3.zero);
        foreach (var ownCollider in attachedColliders)
        {
            mergedBounds.Encapsulate(ownCollider.bounds.max - transform.position);
            mergedBounds.Encapsulate(ownCollider.bounds.min - transform.position);
            print(ownCollider.bounds.center);
            print(ownCollider.bounds.size);
            ownCollider.enabled = false;
        }
        IsMerged = true;

        // Each neighbour loses its colliders, joints and rigidbody and is reparented here, so it
        // moves with this piece; Destroy takes effect at the end of the frame.
        foreach (var body in bodies)
        {
            var food = body.GetComponent<GeneralFood>();
            foreach (var foodCollider in food.attachedColliders)
            {
                mergedBounds.Encapsulate(foodCollider.bounds.max - transform.position);
                mergedBounds.Encapsulate(foodCollider.bounds.min - transform.position);
                foodCollider.enabled = false;
            }
            Joint[] joints = body.GetComponents<Joint>();
            foreach (var joint in joints)
            {
                Destroy(joint);
            }
            Destroy(body);
            food.IsMerged = true;
            body.transform.parent = transform;
        }

        // A child object at local zero carries one box that spans all the gathered offsets.
        var mergedObject = new GameObject();
        var boxCollider = mergedObject.AddComponent<BoxCollider>();
        mergedObject.transform.parent = transform;
        mergedObject.transform.localPosition = Vector3.zero;
        boxCollider.size = mergedBounds.size;
        boxCollider.center = mergedBounds.center;
        return true;
    }

    public void Falled()
    {
        Instantiate(Resources.Load("Prefabs/Particles/FoodSparkle"), transform.position, transform.rotation);
        // Calorie counts only for a landed piece; the guilt point is reported either way.
        main.FoodDropped(IsStacked ? Calorie : 0, GuiltyPoint);
        Dispose();
    }

    public void Freeze()
    {
        // Once fixed, Update stops reading the piece's position and SetIsKinematicForPerformance
        // refuses to change it.
        if (IsStacked)
        {
            IsFixed = true;
            if (rigidbody != null)
            {
                rigidbody.isKinematic = true;
            }
        }
    }

    public void FreezeForFinish()
    {
        // At the finish, pieces still in the air are removed and landed ones are frozen.
        if (!IsStacked)
        {
            Dispose();
        }
        else
        {
            Freeze();
        }
    }

    public void Dispose()
    {
        // Removed from the shared list before it is destroyed, with the pieces it absorbed, so
        // loops over that list never reach a destroyed piece.
        foreach (GeneralFood food in GetComponentsInChildren<GeneralFood>())
        {
            main.ThrowedFoodReferences.Remove(food);
        }
        Destroy(gameObject);
    }
}
