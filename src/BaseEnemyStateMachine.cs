/*
 * Runs one Enemy through Idle, Roam, Follow, Tracking, Attack and Death states, with an entered, a
 * per-frame and an exited handler for most of them. The current state lives on the Enemy, so each
 * exited or transition handler picks the next state simply by assigning it; where several checks
 * pass, the last assignment wins, which is why a dead enemy always ends in Death. One shared
 * _timer is re-armed on each state entry and means something different in each state. The attack
 * cooldown persists across states. Flags on the Enemy such as isRoaming, isFollowing,
 * onAttackRange and onFollowRange carry per-frame decisions into the exit checks.
 */
using System.Linq;
using UnityEngine;

public class BaseEnemyStateMachine : MonoBehaviour
{
    [SerializeField]
    [ReadOnly]
    protected bool _enter = false;

    public bool enter { get => _enter; set => _enter = value; }

    [SerializeField] protected Enemy enemy;

    /// <summary>
    /// Latches true in Follow once the enemy faces the target within _rangeAngle; until then Follow
    /// only rotates. Entering Follow resets it.
    /// </summary>
    protected bool _hasSet = false;
    protected bool _destinationReachable = false;

    /// <summary>
    /// Angle tolerance compared against the value returned by enemy.Rotate or Vector3.Angle before
    /// the enemy moves, chases or attacks.
    /// </summary>
    protected float _rangeAngle = 10.0f;
    protected float _rangeRadius = 5.0f;

    protected float _angle = 0.0f;
    /// <summary>
    /// Holds a squared horizontal distance, so it is compared against the pow2 thresholds without
    /// taking a square root.
    /// </summary>
    protected float _distance = 0.0f;

    protected Vector3 _destination = Vector3.zero;
    protected Vector3 _targetDirection = Vector3.zero;

    public float interestTimer = 10.0f;

    /// <summary>
    /// Re-armed on every state entry: it is the idle wait, the one-second reachability recheck in
    /// Roam, the interest timeout in Follow and the turn delay in Tracking.
    /// </summary>
    protected Timer _timer = new Timer();
    protected Timer _attackTimer = new Timer();
    /// <summary>
    /// Armed for 3 seconds each time the enemy comes within stop distance while tracking; the chase
    /// destination is renewed only after it runs out.
    /// </summary>
    protected Timer _followMaxTimer = new Timer();
    /// <summary>
    /// Kept so the coroutine can be stopped before a new one starts or when Follow is entered.
    /// </summary>
    protected Coroutine _followByDistance;


    /// <summary>
    /// Proxies enemy.state, so assigning here changes the enemy's state directly.
    /// </summary>
    protected Enemy.State state
    {
        get => enemy.state;
        set => enemy.state = value;
    }

    protected Enemy.BehaviourType behaviourType => enemy.behaviour.type;

    /// <summary>
    ///     State:
    ///         Becomes Idle, enter: true
    /// </summary>
    protected void StateBecomeIdleEntered()
    {
        state = Enemy.State.Idle;
    }

    /// <summary>
    ///     State:
    ///         Idle, enter: true
    /// </summary>
    protected void StateIdleEntered()
    {
        // The coroutine is stopped again on entering Follow; one still running from before Roam is
        // replaced.
        if (_followByDistance != null)
        {
            enemy.StopCoroutine(_followByDistance);
        }

        // Started on the enemy component, so the coroutine runs on the enemy's object rather than
        // on this one.
        _followByDistance = enemy.StartCoroutine(enemy.SetFollowByDistance());

        enemy.PlayAnimationByType(Enemy.AnimationName.Idle, 0.2f);

        if (behaviourType != Enemy.BehaviourType.Follow)
        {
            // Enemies with Follow behaviour get no idle wait; all others wait a duration drawn
            // from enemy.moveRange before StateIdleExited may pick a roam point.
            _timer.Set(enemy.moveRange.Get());
        }
    }

    /// <summary>
    ///     State:
    ///         Idle, exit: true
    /// </summary>
    protected void StateIdleExited()
    {
        // Only Patrol enemies roam: RandomPoint's result becomes the initial reachability flag,
        // and isRoaming drives the Roam transition.
        if (_timer.Over)
        {
            switch (behaviourType)
            {
                case Enemy.BehaviourType.Patrol:
                    _destinationReachable = enemy.RandomPoint(out _destination);
                    enemy.isRoaming = true;
                    break;
            }
        }
    }

    /// <summary>
    ///     State:
    ///         Time to roam?
    /// </summary>
    protected void StateIdleTransition()
    {
        // Later checks override earlier ones, so Death beats Follow and Follow beats Roam.
        if (enemy.isRoaming)
        {
            state = Enemy.State.Roam;
        }

        if (enemy.isFollowing)
        {
            state = Enemy.State.Follow;
        }

        if (!enemy.stats.Alive)
        {
            state = Enemy.State.Death;
        }
    }

    protected void GetSetDestinationReachable()
    {
        // Aims the line of sight at a point half the collider height above the destination; for a
        // 2-unit-tall collider, that is 1 unit up. Any collider hit along the line marks the
        // destination unreachable.
        var height = enemy.collider.bounds.size.y / 2;
        var destinationTop = _destination + Vector3.up * height;

        var hit = Physics.Linecast(enemy.eyePointPosition, destinationTop);
        _destinationReachable = !hit;
    }

    /// <summary>
    ///     State:
    ///         Roam, enter: true
    /// </summary>
    protected void StateRoamEntered()
    {
        GetSetDestinationReachable();

        enemy.navigation.speed = enemy.speed.walk;

        // Makes StateRoam recheck reachability once a second while roaming.
        _timer.Set(1.0f);
    }

    /// <summary>
    ///     State:
    ///         Roam
    /// </summary>
    protected void StateRoam()
    {
        if (enemy.navigation.velocity != Vector3.zero)
        {
            enemy.PlayAnimationByType(Enemy.AnimationName.Walk, 0.0f);
        }
        else
        {
            enemy.PlayAnimationByType(Enemy.AnimationName.Idle, 0.2f);
        }

        if (_timer.Over)
        {
            GetSetDestinationReachable();
            _timer.Set(1.0f);
        }

        _targetDirection = _destination - enemy.position;
        _targetDirection.y = 0;

        _angle = enemy.Rotate(_targetDirection);

        // The enemy moves only when it faces the destination within tolerance and the destination
        // is still reachable.
        if (_angle < _rangeAngle && _destinationReachable)
        {
            enemy.navigation.destination = _destination;

            // Roaming stays true while the squared distance exceeds 0.5, that is, while the enemy
            // is more than about 0.71 units away.
            enemy.isRoaming = (0.5f) < Vector3.SqrMagnitude(_destination - enemy.position);
        }
    }

    /// <summary>
    ///     State:
    ///         Roam, exit: true
    /// </summary>
    protected void StateRoamExited()
    {
        // An unreachable destination falls back to Idle; following overrides that, and death
        // overrides both.
        if (!_destinationReachable)
        {
            enemy.isRoaming = false;

            state = Enemy.State.Idle;
        }

        if (enemy.isFollowing)
        {
            enemy.isRoaming = false;

            state = Enemy.State.Follow;
        }

        if (!enemy.stats.Alive)
        {
            state = Enemy.State.Death;
        }
    }

    /// <summary>
    ///     State:
    ///         Idle, enter: true
    /// </summary>
    protected void StateRoamIdleEntered()
    {
        enemy.navigation.Warp(enemy.position);
    }

    /// <summary>
    ///     State:
    ///         Follow, enter: true
    /// </summary>
    protected void StateFollowEntered()
    {
        enemy.StopCoroutine(_followByDistance);

        _hasSet = false;

        // Follow runs at run speed, while Roam uses walk speed.
        enemy.navigation.speed = enemy.speed.run;

        // StateFollowExited gives up the chase when this interest timer runs out.
        _timer.Set(interestTimer);

        // Re-armed only when the timer's set flag is false, so a cooldown already running from an
        // earlier state carries over.
        if (!_attackTimer.set)
        {
            _attackTimer.Set(enemy.attackRange.Get());
        }
    }

    protected void StateFollow()
    {
        if (!enemy.target)
        {
            return;
        }

        enemy.targetPosition = enemy.target.position;

        if (enemy.navigation.velocity != Vector3.zero)
        {
            enemy.PlayAnimationByType(Enemy.AnimationName.Run, 0.2f);
        }
        else
        {
            enemy.PlayAnimationByType(Enemy.AnimationName.Idle, 0.2f);
        }

        _targetDirection = enemy.targetPosition - enemy.position;
        _targetDirection.y = 0;

        // After facing the target, the enemy chases its position every frame and recomputes
        // onAttackRange, which sends it to Attack on exit.
        if (_hasSet)
        {
            enemy.navigation.destination = enemy.targetPosition;
            _distance = _targetDirection.sqrMagnitude;

            enemy.onAttackRange = _distance < enemy.distance.pow2Attack;
        }
        else
        {
            _angle = enemy.Rotate(_targetDirection);

            if (_angle < _rangeAngle)
            {
                _hasSet = true;
            }
        }

        // Recomputed here so the attack check below also works while the enemy is still turning.
        _distance = _targetDirection.sqrMagnitude;

        if (_attackTimer.Over && _distance < enemy.distance.pow2Attack)
        {
            switch (enemy.type)
            {
                case Enemy.Type.Humanoid:
                    // The callback passed to Attack re-arms the cooldown. A Spider instead
                    // explodes, and its cooldown is not re-armed here.
                    enemy.Attack(() => { _attackTimer.Set(enemy.attackRange.Get()); });

                    break;
                case Enemy.Type.Spider:
                    enemy.explosion.Explode();
                    break;
            }
        }
    }

    /// <summary>
    ///     State:
    ///         Follow, exit: true
    /// </summary>
    protected void StateFollowExited()
    {
        // Losing the target or running out of interest returns to Idle. Being in attack range
        // overrides that with Attack, and death overrides both.
        if (!enemy.target || _timer.Over)
        {
            enemy.isFollowing = false;

            state = Enemy.State.Idle;
        }

        if (enemy.onAttackRange)
        {
            enemy.isFollowing = false;

            enemy.state = Enemy.State.Attack;
        }

        if (!enemy.stats.Alive)
        {
            state = Enemy.State.Death;
        }
    }

    /// <summary>
    ///     State:
    ///         Tracking enter: true
    /// </summary>
    protected void StateTrackingEntered()
    {
        enemy.navigation.Warp(enemy.position);
    }

    /// <summary>
    ///     State:
    ///         Tracking
    /// </summary>
    protected void StateTrackingEnter()
    {
        // Sets the first delay before CounterStrafePlayer turns the enemy, and a 0.25-second first
        // attack unless a cooldown is already running.
        _timer.Set(enemy.lookRange.Get());

        if (!_attackTimer.set)
        {
            _attackTimer.Set(0.25f);
        }
    }

    protected void StateTracking()
    {
        if (!enemy.target)
        {
            return;
        }

        enemy.targetPosition = enemy.target.position;

        if (enemy.navigation.velocity != Vector3.zero)
        {
            enemy.PlayAnimationByType(Enemy.AnimationName.Run, 0.2f);
        }
        else
        {
            enemy.PlayAnimationByType(Enemy.AnimationName.Idle, 0.2f);
        }

        _targetDirection = enemy.targetPosition - enemy.position;
        _targetDirection.y = 0;

        // Unsigned angle in degrees between the flattened direction and the enemy's forward
        // vector. Both helpers below read it, along with _targetDirection, so these must be
        // computed first.
        _angle = Vector3.Angle(_targetDirection, enemy.transform.forward);

        StopFollowWhenClose();
        CounterStrafePlayer();

        if (!enemy.isAttacking)
        {
            _distance = _targetDirection.sqrMagnitude;
            // Set when the squared distance exceeds twice the squared attack distance. With an
            // attack distance of 2, that is 8 against 4, or about 2.83 units. It is not updated
            // while attacking.
            enemy.onFollowRange = _distance > enemy.distance.pow2Attack + enemy.distance.pow2Attack;
        }

        if (_attackTimer.Over)
        {
            // If the target is outside the facing tolerance, the attack is postponed by a full
            // cooldown instead of being attempted.
            if (_angle > _rangeAngle)
            {
                _attackTimer.Set(enemy.attackRange.Get());

                return;
            }

            switch (enemy.type)
            {
                case Enemy.Type.Humanoid:
                    enemy.Attack(() => { _attackTimer.Set(enemy.attackRange.Get()); });
                    break;
                case Enemy.Type.Spider:
                    enemy.explosion.Explode();
                    break;
            }
        }
    }

    /// <summary>
    ///     State:
    ///         Tracking, exit: true
    /// </summary>
    protected void StateTrackingExited()
    {
        // Losing the target returns to Idle, a target too far away returns to Follow, and death
        // overrides both.
        if (!enemy.target)
        {
            state = Enemy.State.Idle;

            enemy.onAttackRange = false;
        }

        if (enemy.onFollowRange)
        {
            state = Enemy.State.Follow;

            enemy.onAttackRange = false;
        }

        if (!enemy.stats.Alive)
        {
            state = Enemy.State.Death;
        }
    }

    /// <summary>
    ///     State:
    ///         Attack, enter: true
    /// </summary>
    protected void StateAttackEntered()
    {
        enemy.isAttacking = false;
    }

    private void StopFollowWhenClose()
    {
        // Acts only while the enemy faces the target.
        if (_angle > _rangeAngle)
        {
            return;
        }

        if (enemy.target)
        {
            _distance = Vector3.SqrMagnitude(_targetDirection);

            var close = _distance <= enemy.distance.pow2Stop;

            // Inside stop distance the agent is warped in place and a 3-second hold starts.
            // Outside it, the chase resumes only once that hold has run out.
            if (close)
            {
                enemy.navigation.Warp(enemy.position);
                _followMaxTimer.Set(3.0f);
            }
            else if (!close && _followMaxTimer.Over)
            {
                enemy.navigation.destination = enemy.targetPosition;
            }
        }
    }

    private void CounterStrafePlayer()
    {
        // Once _timer expires, the enemy turns toward the target each frame. When this frame's
        // angle is under 0.5 degrees, turning pauses for 1.5 seconds.
        if (_timer.Over)
        {
            enemy.Rotate(_targetDirection);

            if (_angle < 0.5f)
            {
                _timer.Set(1.5f);
            }
        }
    }


    protected void DeathEntered()
    {
        if (enemy && enemy.gameObject)
        {
            // Outside scenes named with "Sniper", and in scenes named with "Vehicle", the enemy is
            // destroyed at once. In other Sniper scenes its off-screen indicator is removed first,
            // and the enemy is destroyed only if an indicator component is found.
            if (!SceneManagement.Name.Contains("Sniper"))
            {
                Destroy(enemy.gameObject);
            }

            else if (SceneManagement.Name.Contains("Vehicle"))
            {
                Destroy(enemy.gameObject);
            }
            else if (SceneManagement.Name.Contains("Sniper") && !SceneManagement.Name.Contains("Vehicle"))
            {
                Debug.LogFormat("Remove Arrow offscreen indicator for: {0}", enemy.gameObject.name);

                if (enemy.OffScreenScript == null)
                {
                    // Falls back to the first indicator component found in the scene when the
                    // enemy holds no reference.
                    enemy.OffScreenScript = FindObjectOfType<OffScreenStuff.OffScreenIndicator>();
                }

                Debug.LogFormat("OffScreenScript check: {0}", enemy.OffScreenScript);

                if (enemy.OffScreenScript)
                {
                    enemy.OffScreenScript.RemoveIndicator(enemy.gameObject.transform);
                    Destroy(enemy.gameObject);
                }
                else
                {
                    Debug.LogFormat("OffScreenScript NotFound or null");
                }
            }
        }
    }

    protected void DeathExited()
    {
    }

    protected void DeathRagdollEntered()
    {
    }
}
