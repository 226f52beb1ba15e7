/// <summary>
/// Game states with explicit values from Loading (0) through Title and Intro to Game (3).
/// </summary>
public enum GameState
{
    Loading = 0,
    Title = 1,
    Intro = 2,
    Game = 3,
}
