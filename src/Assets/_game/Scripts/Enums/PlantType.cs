/// <summary>
/// Plant kinds, from small and big bushes to several flowers.
/// </summary>
public enum PlantType
{
    BushBlueSmall,
    BushGreenSmall,
    FlowerBlue,
    FlowerGreen,
    FlowerLilly,
    Reed,
    Thistle,
    ThistleBig,
    BushBlueBig,
    BushGreenBig,
    FlowerOrange,
    FlowerDungeon,
}
