/*
 * A pooled explosion stain that hides itself and tells its pool when recycled, and picks sprite 0
 * or 1 at random when reset.
 */
using UnityEngine;

public class ExplosionStain : MonoBehaviour, IPoolable
{
    [SerializeField] SpriteRenderer sprite;

    public event IPoolable.ItemRecycled Recycled;

    public void Recycle()
    {
        gameObject.SetActive(false);
        Recycled?.Invoke(this);
    }

    public IPoolable ResetItem()
    {
        sprite.sprite = SpriteData.ExlposionsStain[Random.Range(0, 2)];
        return this;
    }
}
