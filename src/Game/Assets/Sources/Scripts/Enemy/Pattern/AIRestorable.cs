/*
 * Puts an enemy back into the pose and state it had when its scene object woke. Awake records the
 * start position and Z angle. RestoreTransform stops the enemy's tweened movement, resets grid
 * direction, then snaps position, rotation and scale back. Restore builds on it to reset status,
 * rotation speed, surfaces, collider, destroyable state and sprite tint, and then deactivates the
 * enemy. It runs after a game-state load and after a player restore.
 */
using DG.Tweening;
using UnityEngine;

public class AIRestorable : MiniBehaviour
{
    private float angleOrigin;

    private Enemy enemy;

    public Vector2 PositionOrigin { get; private set; }

    /// <summary>
    /// Distance is measured in the XY plane only, because both points are cast to Vector2 and Z is
    /// dropped.
    /// </summary>
    public float DistanceFromOrigin => (PositionOrigin - (Vector2)transform.position).magnitude;

    protected override void Awake()
    {
        base.Awake();

        // Captured once, so later restores always return to this scene-placed spot rather than
        // wherever the enemy last was.
        PositionOrigin = transform.position;
        angleOrigin = transform.rotation.eulerAngles.z;
        enemy = GetComponent<Enemy>();
    }

    public void RestoreTransform()
    {
        if (enemy.AIScriptable != null)
        {
            DOTween.Kill(enemy.AIScriptable.LocalMoveTweenId); // prevent restoring position while AI is moving afterward (lasts for a few frame when destroyed)
        }

        if (enemy.AIGrid != null)
        {
            // Resetting the index and copying the direction from Data makes a grid walker restart
            // its pattern from the first step.
            enemy.AIGrid.IndieDirectionIndex = 0;

            if (enemy.AIGrid.Data != null)
                enemy.AIGrid.Direction = enemy.AIGrid.Data.Direction;
        }

        transform.position = PositionOrigin;
        transform.SetEulerZ(angleOrigin);
        // Scale is forced to 1, not to a recorded value, so any authored scale other than 1 is
        // lost on restore.
        transform.SetScale(1);
    }

    protected override void OnGameStateLoaded()
    {
        Restore(false);
    }

    protected override void OnPlayerRestored()
    {
        Restore(false);
    }

    public void Restore(bool preventReactivation = false)
    {
        RestoreTransform();
        enemy.Status.Restore();

        if (enemy.Rotable != null) enemy.Rotable.ResetSpeed();

        if (enemy.SurfaceHandler != null) enemy.SurfaceHandler.Restore();
        enemy.ColliderHit.enabled = true;
        // preventReactivation is passed straight through, and both event handlers pass false.
        enemy.Destroyable.Restore(false, preventReactivation);
        foreach (var spriteRenderer in enemy.Destroyable.SpritesToColor)
            spriteRenderer.color = FxData.HealthColor(1f);

        // Restored enemies end up inactive, so something else has to activate them again.
        enemy.SetActive(false);
    }
}
