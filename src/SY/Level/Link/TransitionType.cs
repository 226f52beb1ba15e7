/*
 * Declares two transition kinds and a three-way sub-transition choice, None first.
 */
namespace SY
{
    public enum TransitionType
    {
        Doorway,
        Hole,
    }

    public enum SubTransition
    {
        None,
        A,
        B
    }   

}
