/*
 * When the player is restored, shifts the player and every GifRotation child with AddX and turns
 * on each child's Enemy. After one second it starts a chain: every interval seconds it places the
 * next child at the local origin and pushes the previous one back with AddX(-50).
 */
using DG.Tweening;
using UnityEngine;

public class GifActivator : MiniBehaviour
{
    [SerializeField] private float interval;
    [SerializeField] private GameObject template;
    private GifRotation[] enemies;
    private int index;
    
    protected override void OnPlayerRestored()
    {
        base.OnPlayerRestored();
        Player.Instance.transform.AddX(50);
        index = 0;
        enemies = GetComponentsInChildren<GifRotation>(true);
        foreach (var egif in enemies)
        {
            egif.GetComponent<Enemy>().SetActive(true);
            egif.transform.AddX(20);
        }

        DOVirtual.DelayedCall(1, Next);
    }

    private void Next()
    {
        if(template)
            template.SetActive(false);
        DOVirtual.DelayedCall(interval, () =>
                                        {
                                            enemies[index].transform.localPosition = Vector3.zero;
                                            if (index > 0)
                                                enemies[index-1].transform.AddX(-50);
                                            // Next only schedules a delayed call, so the index++
                                            // below runs before that call reads index.
                                            if (index < enemies.Length-1)
                                                Next();
                                            index++;
                                        });
    }
}
