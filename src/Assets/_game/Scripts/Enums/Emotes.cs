/// <summary>
/// Emote names; None, Random and Powerup come after the twelve expressions.
/// </summary>
public enum Emotes
{
    Angry,
    Excited,
    Greet,
    Happy,
    HappyPlus,
    Hurt,
    Ok,
    Question,
    Shameful,
    Surprised,
    Tired,
    Levelup,

    None,
    Random,
    Powerup,
}
