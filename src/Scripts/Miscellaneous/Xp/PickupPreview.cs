/*
 * Shows a preview object only while the WorldState flag named by idLinked is false, checking both
 * on state load and whenever it is enabled.
 */
using UnityEngine;

public class PickupPreview : MiniBehaviour
{
    [SerializeField] private string idLinked;

    protected override void OnGameStateLoaded()
    {
        base.OnGameStateLoaded();
        gameObject.SetActive(WorldState.Get(idLinked) == false);
    }

    private void OnEnable()
    {
        gameObject.SetActive(WorldState.Get(idLinked) == false);
    }
}
