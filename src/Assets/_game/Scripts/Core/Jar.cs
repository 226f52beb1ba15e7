/// <summary>
/// A jar: gives back the player's missing hp when broken.
/// </summary>
public class Jar : WorldDestroyable
{
	protected override void OnDestroyed()
	{
		DropManager.MissingHp(transform.position);
	}
}
