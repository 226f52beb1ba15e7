/*
 * Floor button whose static IsTouching flag is set when any collider enters and cleared when any
 * collider leaves, with press effects on its top sprite.
 */
using UnityEngine;


public class ViewPoint : MiniBehaviour
{
    private SpriteRenderer spriteTop;
    public static bool IsTouching{ get; private set; }

    protected override void Awake()
    {
        base.Awake();
        spriteTop = gameObject.GetComponentNamed<SpriteRenderer>("Top");
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        IsTouching = true;
        Fx.ButtonStepOn(spriteTop);
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        IsTouching = false;
        Fx.ButtonStepOff(spriteTop); 
    }
}
