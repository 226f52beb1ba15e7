/// <summary>
/// Declares no members of its own beyond those MiniBehaviour provides.
/// </summary>
public class RaceStart : MiniBehaviour
{
}
