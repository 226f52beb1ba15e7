using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary> A pool of instances of a prefab, kept under a holder object: drawn items are reused once recycled (inactive). </summary>
public class Pool<T> where T : Component, IPoolable
{
    private const int PreWarmPerFrame = 50;

    private readonly T prefab;
    private readonly Transform holder;

    /// <summary> Every instance of the pool. </summary>
    public List<T> Items { get; } = new List<T>();

    /// <summary> The instances in use (active). </summary>
    public List<T> Active => Items.FindAll(item => item != null && item.gameObject.activeSelf);

    /// <summary> Creates the pool and its holder (a child of the parent, shared by the pools of the same name). </summary>
    ///
    /// <param name="prefab">	The prefab to instantiate. </param>
    /// <param name="name">  	Name of the holder object. </param>
    /// <param name="parent">	The parent of the holder. </param>
    public Pool(T prefab, string name, Transform parent)
    {
        this.prefab = prefab;
        holder = parent != null ? parent.Find(name) : null;
        if (holder == null)
        {
            holder = new GameObject(name).transform;
            holder.SetParent(parent, false);
        }
    }

    #region Public methods

    /// <summary> An item ready to use: a recycled one, or a new one if all are in use. </summary>
    public T Draw()
    {
        T item = Items.Find(i => i != null && !i.gameObject.activeSelf) ?? Create();
        item.gameObject.SetActive(true);
        item.ResetItem();
        return item;
    }

    /// <summary> Instantiates items ahead (inactive), a few per frame. </summary>
    public IEnumerator PreWarmPool(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Create();
            if ((i + 1) % PreWarmPerFrame == 0) yield return null;
        }
    }

    /// <summary> Recycles every item in use. </summary>
    public void RecycleAll()
    {
        foreach (T item in Active) item.Recycle();
    }

    #endregion
    #region Private methods

    private T Create()
    {
        T item = Object.Instantiate(prefab, holder);
        item.name = prefab.name;
        item.gameObject.SetActive(false);
        Items.Add(item);
        return item;
    }

    #endregion
}
