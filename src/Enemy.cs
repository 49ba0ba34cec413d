using UnityEngine;

/// <summary>
/// The enemy brain. Each frame it runs the BaseEnemyStateMachine handlers of the current state: the
/// entry handlers once when the state changes, then the state's update and its exit checks, which
/// pick the next state. Attack is the tracking state: the enemy stays facing and shooting at its
/// target until the target leaves attack range.
/// </summary>
public class Enemy : BaseEnemy
{
    State current;
    State previous;

    protected override void Awake()
    {
        enemy = this;
        base.Awake();
    }

    void Start()
    {
        if (!target)
        {
            FPSPlayer player = Locator.Get<FPSPlayer>();
            if (player)
            {
                target = player.transform;
            }
        }

        StateBecomeIdleEntered();
        current = state;
        enter = true;
    }

    void Update()
    {
        if (state != current)
        {
            previous = current;
            current = state;
            enter = true;
        }

        if (enter)
        {
            enter = false;
            Enter();
        }

        Run();
    }

    void Enter()
    {
        switch (current)
        {
            case State.Idle:
                if (previous == State.Roam)
                {
                    StateRoamIdleEntered();
                }
                StateIdleEntered();
                break;
            case State.Roam:
                StateRoamEntered();
                break;
            case State.Follow:
                StateFollowEntered();
                break;
            case State.Attack:
                StateAttackEntered();
                StateTrackingEntered();
                StateTrackingEnter();
                break;
            case State.Death:
                DeathEntered();
                DeathRagdollEntered();
                DropCubes();
                break;
        }
    }

    void Run()
    {
        switch (current)
        {
            case State.Idle:
                StateIdleExited();
                StateIdleTransition();
                break;
            case State.Roam:
                StateRoam();
                StateRoamExited();
                // The roam is over once the destination is reached.
                if (state == State.Roam && !isRoaming)
                {
                    state = State.Idle;
                }
                break;
            case State.Follow:
                StateFollow();
                StateFollowExited();
                break;
            case State.Attack:
                StateTracking();
                StateTrackingExited();
                break;
        }
    }

    void DropCubes()
    {
        Renderer body = GetComponentInChildren<Renderer>();

        if (cubeManager && body)
        {
            cubeManager.SpawnBlocks(position + Vector3.up * 1, body.material);
        }
    }
}
