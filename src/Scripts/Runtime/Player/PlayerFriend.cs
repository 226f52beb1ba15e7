/*
 * Drives a companion ship from a second gamepad, choosing it from the connected pads on each tick.
 * Each tick pulls the ship back beside the player if it has strayed too far, moves it with the
 * left stick, and aims and fires with the right stick. Fire throttles shots with a time counter
 * and passes one reused BulletData to every emitter of the main gun.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerFriend : ShipBehaviour
{
    [SerializeField]
    private int gamepadNum = 1;

    [SerializeField]
    private EmitterGroup mainGun;

    [SerializeField]
    private Bullet bulletPrefab;

    private BulletData bulletData = new BulletData();
    private Gamepad currentGamepad;

    private const float MoveTreshold = 0.1f;

    private float firerateDelay;
    private float firerateCnt;

    private bool IsShooting
    {
        get
        {
            if (currentGamepad is null)
                return false;

            // A light tilt of the right stick does nothing; only deflection above 0.65 aims and
            // fires.
            return currentGamepad.rightStick.ReadValue().magnitude > 0.65f;
        }
    }

    private void Start()
    {
        IsPlayer = true;
        SetActive(true);
    }

    private void CheckGamePad()
    {
        var pads = Gamepad.all;
        if (pads.Count > gamepadNum)
        {
            currentGamepad = pads[gamepadNum];
        }
        else
        {
            currentGamepad = null;
        }
    }

    public void SetActive(bool active, bool setFreezeUnfreezeGame = false)
    {
        Debug.Log($"Player SetActive = {active}, freezeGame = {setFreezeUnfreezeGame}");

        Active = active;

        Rigid.velocity = Vector2.zero;
        Movable.Activated = true;
    }

    protected override void MiniUpdate()
    {
        base.MiniUpdate();

        var dist = Vector3.Distance(transform.position, Player.Position);
        // More than 20 units from the player, the ship snaps to one unit to the player's right.
        if (dist > 20f)
        {
            transform.position = Player.Position + Vector3.right * 1f;
        }

        CheckGamePad();
        if (currentGamepad is null)
            return;

        var moveInput = currentGamepad.leftStick.ReadValue();
        var aimInput = currentGamepad.rightStick.ReadValue();

        if (IsShooting)
        {
            Rotable.Direction = aimInput;
            Fire(Maths.VectorToAngle(aimInput));
        }
        else if(moveInput.magnitude > MoveTreshold)
            Rotable.RotateTowards(Movable.Direction, 0);

        if(moveInput.magnitude > MoveTreshold)
            Movable.Direction = moveInput;
        else
            Movable.Direction = Vector2.zero;
    }

    private void Fire(float fireAngle)
    {
        // Firerate
        firerateDelay = 1f / PlayerStatsDerived.AllyFirerate;
        // The counter advances only while Fire is called, that is, while shooting. For example,
        // AllyFirerate 4 gives a 0.25 s delay, and resetting to zero on each shot drops any
        // overshoot.
        firerateCnt += SGTime.DeltaTime;
        if (firerateCnt < firerateDelay)
            return;
        firerateCnt = 0f;

        bulletData.Speed = PlayerStats.BulletSpeed;
        bulletData.Range = PlayerStatsDerived.AllyFireRange;
        bulletData.Spread = 0f;


        foreach (var e in mainGun.Emitters)
        {
            e.Fire(bulletPrefab, bulletData, false, 0, 1f, fireAngle, PlayerStats.BulletDamage, 1f);
        }
    }
}
