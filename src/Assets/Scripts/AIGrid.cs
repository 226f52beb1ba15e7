/*
 * Moves an enemy across a grid of one-unit cells at a speed that covers Data.Distance in
 * StepDuration. Each MiniUpdate moves the transform and accumulates progress, raising
 * GridStepCompleted every unit and GridStep2Completed every two. At each unit boundary it calls
 * CheckDirection to choose the next direction. When not Infinite it stops after Distance and snaps
 * to whole coordinates. CheckDirection picks a direction by move mode and, on a change, snaps the
 * rigidbody and reapplies the partial progress. IndieDirectionIndex survives between actions,
 * stepping through SuccessiveDirections.
 */
using UnityEngine;


public class AIGrid : MiniBehaviour, IPatternable, IMovable
{
    private const int GridSize = 1;
    [SerializeField] private int overrideRaycastDistance = -1;

    public int IndieDirectionIndex;

    private float speed;
    private float distanceCnt;
    private Vector2 move;
    private Vector2 chosenRandomDirection;
    private Vector2 nextDirection;
    private bool isBoss;

    public AIGridData Data { get; set; }
    public bool Activated { get; set; }
    public bool Paused { get; set; }
    public Vector2 Velocity => Direction.normalized * speed;
    public float GridProgress { get; private set; }
    public float GridProgress2 { get; private set; }

    public Vector2 Direction { get; set; }

    public Enemy Enemy { get; private set; }

    public event System.Action GridStepCompleted, GridStep2Completed;
    public event System.Action ActionStarted, ActionStopped;

    protected override void Awake()
    {
        base.Awake();
        isBoss = GetComponent<Boss>() != null;

        Enemy = GetComponent<Enemy>();
    }


    public void Initialize()
    {
        IndieDirectionIndex = 0;
        Direction = default;
    }


    public void StartAction(float properStartTime)
    {
        ActionStarted?.Invoke();

        if (Data.MoveMode == GridMoveMode.Independant)
        {
            nextDirection = Data.SuccessiveDirections[IndieDirectionIndex];
            IndieDirectionIndex++;

            // Wraps the index: with three directions it goes 0, 1, 2, then back to 0.
            if (IndieDirectionIndex < 0 || IndieDirectionIndex > Data.SuccessiveDirections.Length - 1)
                IndieDirectionIndex = 0;
        }
        else if (Data.MoveMode == GridMoveMode.Random)
        {
            chosenRandomDirection = Maths.RandDirection;
        }

        GridProgress2 = distanceCnt = GridProgress = 0;
        // Distance 4 over StepDuration 2 moves at 2 units per second.
        speed = Data.Distance / Data.StepDuration;
        // Runs before Activated is set, so the first movement already uses the chosen direction.
        CheckDirection();
        Activated = true;
    }


    public void StopAction()
    {
        ActionStopped?.Invoke();
        SnapHelper.SnapTransformToGrid(Enemy.transform);
        GridProgress = GridProgress2 = 0;
        Activated = false;
    }

    protected override void MiniUpdate()
    {
        if (!Activated || Enemy.Status.Stunned) return;

        move = Velocity * SGTime.DeltaTime;
        Enemy.transform.position = (Vector2)Enemy.transform.position + move;
        GridProgress += move.magnitude;
        GridProgress2 += move.magnitude;

        // Subtracting rather than resetting keeps any overshoot: 1.1 leaves 0.1 toward the next
        // cell.
        if (GridProgress >= GridSize)
        {
            GridStepCompleted?.Invoke();
            GridProgress -= GridSize;
            CheckDirection();
        }

        if (GridProgress2 >= GridSize * 2)
        {
            GridStep2Completed?.Invoke();
            GridProgress2 -= GridSize * 2;
        }

        if (!Data.Infinite)
        {
            distanceCnt += move.magnitude;

            if (distanceCnt >= Data.Distance)
            {
                StopAction();
            }
        }
    }


    void CheckDirection()
    {
        // Bosses probe 4 units ahead, other enemies 1; any overrideRaycastDistance other than -1
        // replaces both.
        var dist = isBoss ? 4 : 1;
        var raycastDistance = overrideRaycastDistance != -1 ? overrideRaycastDistance : dist;


        // A default Direction, as after Initialize, makes Bounce start from Data.Direction. Random
        // stores its result so the next bounce starts from it.
        Vector2 dir = Data.MoveMode switch
        {
            GridMoveMode.Bounce => Enemy.AINavigation.BounceGrid(Direction == default ? Data.Direction : Direction, Data.BounceAngle, raycastDistance),
            GridMoveMode.Independant => nextDirection,
            GridMoveMode.Follow => Enemy.AINavigation.FollowByGrid(),
            GridMoveMode.FollowRandom => Maths.FlipCoin ? Enemy.AINavigation.RandomGrid(Direction.normalized) : Enemy.AINavigation.FollowByGrid(),
            GridMoveMode.Random => chosenRandomDirection = Enemy.AINavigation.BounceGrid(chosenRandomDirection, 180, raycastDistance),
            _ => Direction
        };

        if (dir != Direction)
        {
            Direction = dir;
            SnapHelper.MoveRigidToGrid(Enemy.Rigid);
            // The snap drops the progress made in the current cell, so it is added back along the
            // new direction.
            Enemy.Rigid.MovePosition(Enemy.Rigid.position + Direction.normalized * GridProgress); //Si changement de direction au milieu de la progression d'une step
        }
    }
}
