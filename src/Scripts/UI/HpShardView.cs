/*
 * Picks one of the shard sprites from the player's HP modulo 4 (10 HP selects index 2), so
 * shardSprites needs at least four entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpShardView : MonoBehaviour
{
    [SerializeField]
    private Sprite[] shardSprites;
    private Image state;

    private void Awake()
    {
        state = gameObject.GetComponentNamed<Image>("State", true);
    }

    public void UpdateView()
    {
        int shardNumber = PlayerStats.Hp % 4;

        state.sprite = shardSprites[shardNumber];
    }
}
