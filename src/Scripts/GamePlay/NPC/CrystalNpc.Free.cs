using DG.Tweening;

public partial class CrystalNpc
{
    /// <summary>
    /// The NPC, out of its crystal, goes away along its path.
    /// </summary>
    void GetFree()
    {
        Sounds.Play(Sfx.NpcFreeJingle);

        if (npcPath == null)
        {
            OnDoPathComplete();
            return;
        }

        npcPath.gameObject.SetActive(true);
        npcPath.DORestart();

        if (npcPath.tween != null)
            npcPath.tween.OnComplete(OnDoPathComplete);
        else
            OnDoPathComplete();
    }
}
