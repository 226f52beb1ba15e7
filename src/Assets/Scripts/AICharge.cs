/*
 * Makes a ship alternate between a pause and a straight dash at the player. StartAction calls
 * LoadDash with the initial offset, which stops the weapons, zeroes velocity, shakes the sprite
 * and disables movement. MiniUpdate keeps aiming while paused and calls Dash once PauseDuration
 * has passed since pauseTime; Dash starts the weapons and fixes the direction. A dash ends on
 * hitting a Block-tagged collider. With HandleOutOfSight it also ends when the ship is off camera
 * and more than 50 degrees from facing the player.
 */
using UnityEngine;

public class AICharge : MiniBehaviour, IPatternable
{
    private bool dashing;
    private float pauseTime;
    private Movable movable;
    private Rotable rotable;
    private ShipBehaviour ship;
    private AIWeapon[] weapons;

    public AIChargeData Data { get; set; }
    public bool Activated { get; set; }

    protected override void Awake()
    {
        base.Awake();
        movable = GetComponent<Movable>();
        rotable = GetComponent<Rotable>();
        ship = GetComponent<ShipBehaviour>();
        weapons = GetComponentsInChildren<AIWeapon>();
    }

    public void Initialize()
    {
        dashing = false;
    }

    public void StartAction(float properStartTime)
    {
        Activated = true;
        LoadDash(Data.OffsetInit);
    }


    public void StopAction()
    {
        Activated = false;
    }

    private void LoadDash(float offset = 0)
    {
        foreach (var w in weapons)
            w.StopAction();

        dashing = false;
        movable.Rigid.velocity = Vector2.zero;
        // The offset pushes the pause start later: offset 1 with PauseDuration 2 dashes 3 seconds
        // after this call.
        pauseTime = Time.time + offset;
        ship.Sprite.transform.DOShakePositionIn(Data.PauseDuration, .08f, 100);
        movable.Activated = false;
    }

    void Dash()
    {
        foreach (var w in weapons)
        {
            // Weapons with no Data assigned are left stopped.
            if (!w.Activated && w.Data != null) w.StartAction(Time.time);
        }

        dashing = true;
        movable.Direction = AIHelper.AimPlayer(transform, Data.Anticipation);
        movable.Activated = true;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!Activated) return;

        if (dashing)
        {
            if (collision.gameObject.CompareTag("Block"))
            {
                LoadDash(0);
            }
        }
    }

    protected override void MiniUpdate()
    {
        if (!Activated || ship.Status.Stunned) return;

        // Direction is only refreshed while paused, so a dash keeps the aim taken at the moment
        // Dash ran.
        if (!dashing)
            movable.Direction = AIHelper.AimPlayer(transform, Data.Anticipation);

        var angle = Vector3.Angle(rotable.Direction, Player.Position - transform.position);

        if (dashing && Data.HandleOutOfSight && !CameraManager.Camera.Include(transform, 0))
        {
            if (Mathf.Abs(angle) > 50f)
            {
                LoadDash(0);
            }
        }

        if (!dashing && Time.time - pauseTime >= Data.PauseDuration)
        {
            Dash();
        }
    }
}
