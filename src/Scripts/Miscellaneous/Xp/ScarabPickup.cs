/*
 * A scarab that hides in a destroyable object. It moves through Hidden, Flying and Caught, and
 * Update acts on Hidden and Flying. While hidden, it waits for the destroyable to break; then it
 * reveals itself, a camera travel plays, and StartChase enables movement and collection. While
 * flying, it flees but is pulled back once it is more than 8 units from its origin. Player contact
 * collects it. Restore, used on load and when the player is restored, puts it back hidden, or
 * caught if already owned.
 */
using System;
using UnityEngine;

public class ScarabPickup : Pickup
{
    public static event Action Collected;

    private enum State { Hidden, Flying, Caught }

    [SerializeField] private BaseDestroyable destroyable = null;

    private ScarabPickupFx fx;
    private ScarabPickupMove move;
    private const float MaxDistanceFromOrigin = 8f;
    /// <summary>
    /// Squared form of the 8 unit limit (64), so Flee can compare against sqrMagnitude without a
    /// square root.
    /// </summary>
    private float maxDistanceFromOriginSqr;
    private ScarabPickup.State state;
    private Destroyable destroyableCasted;

    protected override void Awake()
    {
        base.Awake();
        maxDistanceFromOriginSqr = MaxDistanceFromOrigin * MaxDistanceFromOrigin;
        CollectCollider.enabled = false;
        move = GetComponent<ScarabPickupMove>();
        fx = GetComponent<ScarabPickupFx>();

        SpriteRenderer fullImage = gameObject.GetComponentNamed<SpriteRenderer>("FullImage");
        Fx.AddShadow(fullImage, FxData.ShadowShip);
        Fx.AddShadow(fullImage, FxData.OutlineShip);
        Fx.AddShadow(fullImage, FxData.OutlineShip2);

        if (destroyable is Destroyable)
        {
            destroyableCasted = (Destroyable)destroyable;
            // Only a Destroyable has StateLoaded; other BaseDestroyable types skip this hook.
            destroyableCasted.StateLoaded += OnDestroyableStateLoaded;
        }
    }

    private void OnDestroyableStateLoaded()
    {
        if(Owned == false && destroyableCasted.IsDestroyed)
        {
            // While the scarab is uncaught, a destroyed hiding object is rebuilt on load so the
            // scarab can be found again.
            destroyableCasted.Restore(true, false);
        }
    }

    protected override void OnGameStateLoaded()
    {
        gameObject.SetActive(Owned == false);
        Restore();
    }

    protected override void OnPlayerRestored()
    {
        Restore();
    }

    protected override void Restore()
    {
        base.Restore();
        // The collider stays off in every restored state; only StartChase turns it on.
        CollectCollider.enabled = false;
        state = Owned ? State.Caught : State.Hidden;
        transform.position = Origin;
        move.SetMoving(false);
        fx.Hide(Owned);
    }

    protected override void EndCollect()
    {
        base.EndCollect();
        EmissionPools.ExploseAIBullet();
        PlayerState.SetGameStats(GameStatsId.ScarabCaught, 1f);
        PlayerState.SetCurrency(Currency.Scarab, 1);
        WorldState.Set(name, true);
        SteamIntegration.CheckTrackedAchievements();
        Collected?.Invoke();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            Collect();
            // Setting Caught stops Update from driving flee movement after the collect begins.
            state = State.Caught;
            fx.GetCaught();
            move.SetMoving(false);
        }
    }

    private void CheckDestroyableBound()
    {
        // Runs every frame while hidden, keeping collection off until the chase starts.
        CollectCollider.enabled = false;

        if (destroyable.IsDestroyed)
        {
            // Switching to Flying right away makes this branch run only once per reveal.
            state = State.Flying;
            fx.Reveal();
            EmissionPools.ExploseAIBullet();
            
            // After the camera travel, fx.Alert and then StartChase run, the latter as the
            // destination callback.
            CameraManager.Instance.Traveling(transform.position, new TravelingDataStru(0f, 2.5f, 0.65f, 6f), fx.Alert,
                destinationDone: StartChase);
        }
    }

    private void Flee()
    {
        Vector2 moveToOrigin = Origin - (Vector2)transform.position;

        // Beyond 64 squared units from the origin, FlyAway gets the vector back to the origin;
        // inside that range it gets zero.
        bool moveToPlayer = moveToOrigin.sqrMagnitude > maxDistanceFromOriginSqr;

        if(moveToPlayer)
        {
            Debug.DrawLine(transform.position, Origin, Color.red);
        }

        move.FlyAway(moveToPlayer ? moveToOrigin : Vector2.zero);
    }

    public void StartChase()
    {
        EmissionPools.ExploseAIBullet();
        CollectCollider.enabled = true;
        move.SetMoving(true);
        Player.Instance.SetActive(true, true);
    }

    public void Update()
    {
        // Without a linked destroyable, the component disables itself, so Update stops running.
        if (destroyable == null)
        {
            enabled = false;
            Debug.Log(name + " => scarab isn't link to a BaseDestroyable");
            return;
        }

        switch (state)
        {
            case State.Hidden:
                CheckDestroyableBound();
                break;

            case State.Flying:
                Flee();
                break;
        }
    }
}
