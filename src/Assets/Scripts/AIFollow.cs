/*
 * Steers an enemy toward the player or a random position, optionally holding a distance and
 * circling around the target. StartAction draws per-run random extras for range and rotate speed
 * and picks the target point. It may also swap the movable's base move values, then activates
 * movement. Each MiniUpdate builds a direction, adds Perlin noise and passes it through
 * AINavigation.Follow, stopping after StepDuration unless Infinite. The base move values copied in
 * Awake let ResetSpeedToOrigin restore the component's starting speed.
 */
using UnityEngine;

public class AIFollow : MiniBehaviour, IPatternable
{
    [SerializeField] private float noiseAmount;
    [SerializeField] private float noiseFreq;

    private float rotateSpeedCoefRandom;
    private float rangeRandom;

    private float startTime;
    private MoveDataStru baseMoveOrigin;
    private PerlinNoise noise;
    private Movable movable;
    private Enemy enemy;

    private Vector2 targetPos;
    private Vector2 toTarget;

    public AIFollowData Data { get; set; }
    public bool Activated { get; set; }

    protected override void Awake()
    {
        base.Awake();
        enemy = GetComponent<Enemy>();
        movable = GetComponent<Movable>();
        baseMoveOrigin = new MoveDataStru();
        // Copied before any StartAction can overwrite BaseMove, so it keeps the starting values.
        baseMoveOrigin.CopyValuesOf(movable.BaseMove);
        noise = new PerlinNoise(noiseAmount, noiseFreq);
    }

    public void Initialize()
    {
    }


    public void StartAction(float properStartTime)
    {
        enemy.Rigid.freezeRotation = false;
        startTime = Time.time;
        rotateSpeedCoefRandom = Random.Range(0, Data.RotateSpeedCoefRandom);
        rangeRandom = Random.Range(0, Data.RangeRand);

        if (Data.TargetType == FollowTargetType.Position)
        {
            targetPos = Data.TargetPositionRange.Randomize();
        }

        if (Data.ChangeSpeed)
            movable.BaseMove.CopyValuesOf(Data.ResetSpeedToOrigin ? baseMoveOrigin : Data.BaseMove);

        Activated = enemy.Movable.Activated = true;
    }


    public void StopAction()
    {
        // The null check lets StopAction run before Data has been assigned.
        if (Data != null && !Data.KeepMomentum)
        {
            enemy.Rigid.velocity = Vector2.zero;
        }

        Activated = enemy.Movable.Activated = false;
    }

    protected override void MiniUpdate()
    {
        if (!Activated || enemy.Status.Stunned) return;

        var direction = Vector2.zero;
        // The player target uses world positions while the Position target uses localPosition, so
        // TargetPositionRange is in parent space.
        toTarget = Data.TargetType != FollowTargetType.Position ? (Vector2)(Player.Position - transform.position) : targetPos - (Vector2)transform.localPosition;

        switch (Data.FollowMode)
        {
            case ToTargetMode.Follow:
                if (Data.RangeMin == 0)
                    direction = toTarget.normalized;
                else
                {
                    // Pulls the target back by the hold distance: length 8 with RangeMin 3 and
                    // rangeRandom 1 leaves a 4-unit vector toward the target, while inside that
                    // range it points away.
                    var toTargetFixedDistance = toTarget - toTarget.normalized * (Data.RangeMin + rangeRandom);

                    // The remaining distance over 10 feeds both speed curves; 4 units gives 0.4.
                    var dividor = toTargetFixedDistance.magnitude / 10f;
                    direction = toTargetFixedDistance.normalized * EnemyData.FollowSpeedByDistance.Evaluate(dividor);

                    if (Data.RotateAround)
                        direction += toTarget.Perpendicular(Data.RotateClockwise).normalized * EnemyData.RotateAroundSpeedByDistance.Evaluate(dividor) *
                                     (Data.RotateSpeedCoef + rotateSpeedCoefRandom);
                }

                break;
            case ToTargetMode.Forward:
                direction = enemy.Rotable.Direction;
                break;
        }

        // Sampling noise at offsets 0 and 1000 gives the x and y axes different values.
        enemy.Movable.Direction = enemy.AINavigation.Follow(direction + new Vector2(noise.Get(0), noise.Get(1000)));

        if (!Data.Infinite && Time.time - startTime >= Data.StepDuration)
        {
            StopAction();
        }
    }
}
