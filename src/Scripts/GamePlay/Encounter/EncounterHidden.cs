/// <summary>
/// An ambush: the enemies are hidden and appear when the player comes in the zone.
/// </summary>
public class EncounterHidden : Encounter
{
    protected override bool EnemiesVisibleAtRest => false;

    protected override void Begin()
    {
        base.Begin();
        ActivateEnemies(true);
    }

    public override void End()
    {
        base.End();
        if (!Done)
            Restore();
    }

    // Hidden until the fight begins, whatever the enemies' own restores (load, respawn) did after Restore
    private void LateUpdate()
    {
        if (!Begun)
            foreach (Enemy enemy in enemies)
                enemy.gameObject.SetActive(false);
    }
}
