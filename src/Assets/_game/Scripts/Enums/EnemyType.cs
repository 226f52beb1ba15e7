/// <summary>
/// Enemy kinds with implicit values; None sits at 15, between Sniper (14) and Busher (16).
/// </summary>
public enum EnemyType
{
    Bouncer,
    Creeper,
    Crosser,
    Dodger,
    Doubler,
    Fighter,
    Fisher,
    Piercer,
    Shielder,
    Shooter,
    Sneaker,
    Spitter,
    Squider,
    Stroller,
    Sniper,

    None,
    Busher,
    Frogger
}
