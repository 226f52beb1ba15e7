/// <summary>
/// Enemies in the open: they wake up when the player comes in their zone.
/// </summary>
public class EncounterOpen : Encounter
{
    protected override void Begin()
    {
        base.Begin();
        ActivateEnemies(false);
    }

    public override void End()
    {
        base.End();
        foreach (Enemy enemy in enemies)
        {
            if (enemy.gameObject.activeInHierarchy && enemy.Active)
                enemy.SetActive(false);
        }
    }
}
