using System.Collections;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// What an enemy is and knows: its state, kind, target, speeds, distances and timer ranges, and the
/// body actions (turning, animating, picking a roam point, watching for the target, attacking) that
/// the per-state handlers of BaseEnemyStateMachine call.
/// </summary>
public class BaseEnemy : BaseEnemyStateMachine
{
    /// <summary>
    /// Wander, Look, Watch and Chase are the names older scripts (assignEnemy) use for the same
    /// states.
    /// </summary>
    public enum State { Idle, Roam, Follow, Attack, Death, Wander = Roam, Look = Idle, Watch = Idle, Chase = Follow }

    public enum BehaviourType { Follow, Patrol }

    public enum Type { Humanoid, Spider }

    /// <summary>
    /// Each name is also the name of the Animator state it plays.
    /// </summary>
    public enum AnimationName { Idle, Walk, Run }

    [System.Serializable]
    public class BehaviourSettings
    {
        public BehaviourType type = BehaviourType.Follow;
    }

    /// <summary>
    /// Agent speeds in units per second; turn is in radians per second.
    /// </summary>
    [System.Serializable]
    public class Speed
    {
        public float walk = 1.5f;
        public float run = 4.0f;
        public float turn = 5.0f;
    }

    /// <summary>
    /// follow: the target is followed when seen this close; listen: it is followed this close even
    /// unseen. The state handlers compare squared distances, hence the pow2 values.
    /// </summary>
    [System.Serializable]
    public class Distance
    {
        public float follow = 15.0f;
        public float listen = 5.0f;
        public float attack = 2.0f;
        public float stop = 1.5f;

        public float pow2Attack { get { return attack * attack; } }
        public float pow2Stop { get { return stop * stop; } }
    }

    public State state;
    public BehaviourSettings behaviour = new BehaviourSettings();
    public Type type;

    public Transform target;
    [HideInInspector] public Vector3 targetPosition;
    public Transform eyePoint;

    public Speed speed = new Speed();
    public Distance distance = new Distance();

    /// <summary>
    /// Seconds idle before a patrol roam, between attacks, and before turning to a strafing target.
    /// </summary>
    public FloatRange moveRange = new FloatRange(2.0f, 5.0f);
    public FloatRange attackRange = new FloatRange(1.0f, 2.0f);
    public FloatRange lookRange = new FloatRange(0.5f, 1.0f);

    [HideInInspector] public bool isRoaming;
    [HideInInspector] public bool isFollowing;
    [HideInInspector] public bool onAttackRange;
    [HideInInspector] public bool onFollowRange;
    [HideInInspector] public bool isAttacking;

    /// <summary>
    /// Given by EnemyManager; cubes in the enemy's colour are dropped there when it dies.
    /// </summary>
    [HideInInspector] public CubePickupManager cubeManager;

    protected Animator animator;
    protected EnemyWeapon weapon;

    public NavMeshAgent navigation { get; private set; }
    public Stats stats { get; private set; }
    public ExplosiveObject explosion { get; private set; }
    public new Collider collider { get; private set; }
    public OffScreenStuff.OffScreenIndicator OffScreenScript { get; set; }

    public Vector3 position { get { return transform.position; } }

    public Vector3 eyePointPosition { get { return eyePoint ? eyePoint.position : transform.position; } }

    protected virtual void Awake()
    {
        navigation = GetComponent<NavMeshAgent>();
        stats = GetComponent<Stats>();
        explosion = GetComponent<ExplosiveObject>();
        collider = GetComponent<Collider>();
        animator = GetComponentInChildren<Animator>();
        weapon = GetComponentInChildren<EnemyWeapon>();
    }

    /// <summary>
    /// Runs from the latest Idle entry until the next Follow entry stops it: sets isFollowing when
    /// the target is within listen distance, or within follow distance with nothing in between.
    /// </summary>
    public IEnumerator SetFollowByDistance()
    {
        while (true)
        {
            if (target)
            {
                float sqrDistance = (target.position - position).sqrMagnitude;

                if (sqrDistance <= distance.listen * distance.listen ||
                    (sqrDistance <= distance.follow * distance.follow && Sees(target)))
                {
                    isFollowing = true;
                }
            }

            yield return null;
        }
    }

    bool Sees(Transform other)
    {
        RaycastHit hit;

        if (Physics.Linecast(eyePointPosition, other.position, out hit, -1))
        {
            return hit.transform == other;
        }

        return true;
    }

    public void PlayAnimationByType(AnimationName animationName, float fadeLength)
    {
        if (!animator)
        {
            return;
        }

        string stateName = animationName.ToString();

        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(stateName))
        {
            animator.CrossFade(stateName, fadeLength);
        }
    }

    /// <summary>
    /// A random point on the enemy's level within the roam radius; true when a complete path leads
    /// there.
    /// </summary>
    public bool RandomPoint(out Vector3 result)
    {
        result = position + new Vector3(Random.Range(-_rangeRadius, _rangeRadius), 0, Random.Range(-_rangeRadius, _rangeRadius));

        NavMeshPath path = new NavMeshPath();

        return NavMesh.CalculatePath(position, result, -1, path) && path.status == NavMeshPathStatus.PathComplete;
    }

    /// <summary>
    /// Turns toward the direction by at most speed.turn this frame and returns the degrees left.
    /// </summary>
    public float Rotate(Vector3 direction)
    {
        if (direction == Vector3.zero)
        {
            return 0.0f;
        }

        Vector3 heading = Vector3.RotateTowards(transform.forward, direction, speed.turn * Time.deltaTime, 0.0f);
        transform.rotation = Quaternion.LookRotation(heading);

        return Vector3.Angle(transform.forward, direction);
    }

    /// <summary>
    /// Fires one burst of the enemy's weapon at the target, then calls back. Calls made while a
    /// burst is under way are ignored.
    /// </summary>
    public void Attack(System.Action onAttacked)
    {
        if (isAttacking)
        {
            return;
        }

        StartCoroutine(Attacking(onAttacked));
    }

    IEnumerator Attacking(System.Action onAttacked)
    {
        isAttacking = true;

        if (weapon && target)
        {
            yield return StartCoroutine(weapon.Fire(target));
        }

        isAttacking = false;
        onAttacked();
    }
}
