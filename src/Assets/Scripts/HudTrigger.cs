/*
 * Fades the HUD out or in, as chosen by the serialized action, whenever any 2D collider enters
 * this trigger.
 */
using UnityEngine;

public class HudTrigger : MonoBehaviour
{
    [SerializeField]
    HudFade action;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (action == HudFade.Hide)
            UIManager.HUD.FadeOut();
        else
            UIManager.HUD.FadeIn();
    }
    public enum HudFade
    {
        Show,
        Hide
    }
}
