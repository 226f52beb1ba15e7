/*
 * Pings the HUD and plays map-signal sounds near this source while its region is unmapped, the
 * objective is done and the player has a map. The pitch rises as the player gets closer, and the
 * delay between pings is read from signalDelay according to closeness.
 */
using UnityEngine;

public class MapSignalSource : MiniBehaviour
{
    [SerializeField]
    private MapRegion mapRegion;
    [SerializeField]
    private MapObjective objectiveCleared;
    [SerializeField]
    private float distanceMax;
    [SerializeField]
    private Couple signalDelay;
    private float signalDelayCnt;

    private float distanceMaxSqr;

    protected override void Awake()
    {
        base.Awake();

        // Squared once so that MiniUpdate can compare against sqrMagnitude without a square root.
        distanceMaxSqr = distanceMax * distanceMax;
    }

    protected override void MiniUpdate()
    {
        if (PlayerState.Map[mapRegion] != 0)
            return;

        if (!ProgressTracker.IsObjectiveDone(objectiveCleared))
            return;

        if (!PlayerHelper.HasAMap)
            return;

        var distanceSqr = (Player.Position - transform.position).sqrMagnitude;
        if (distanceSqr < distanceMaxSqr)
        {
            signalDelayCnt += SGTime.DeltaTime;
            // This uses squared distance: with distanceMax 10 and the player 5 away, ratio is 1 -
            // 25/100 = 0.75 and the pitch is 0.875.
            var ratio = 1f - Mathf.Clamp01(distanceSqr / distanceMaxSqr);
            var delay = signalDelay.GetValueByRatio(ratio);

            if (signalDelayCnt >= delay)
            {
                signalDelayCnt = 0;

                var pitch = 0.5f + (ratio * 0.5f);

                UIManager.HUD.ItemViewHud.PingMapSignal();
                Sounds.Play3D(Sfx.MapMarkerScanned.Str(), transform, pitch: pitch);
                Sounds.Play3D(Sfx.MapSignal.Str(), transform, pitch: pitch);
            }
        }
    }
}
