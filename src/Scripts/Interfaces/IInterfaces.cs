/*
 * Contracts that game components share: pooling, screens, timed patterns, movement, resources,
 * sizes, transitions and unlocking. Several declare lowercase transform, gameObject or enabled
 * members, which Unity components already expose, so a MonoBehaviour implementer meets those
 * members without extra code.
 */
using UnityEngine;

/// <summary>
/// ResetItem returns an IPoolable, so a reset can be chained into further calls; Recycled hands its
/// handlers the recycled item.
/// </summary>
public interface IPoolable
{
    delegate void ItemRecycled(IPoolable item);
    event ItemRecycled Recycled;

    IPoolable ResetItem();
    void Recycle();

    Transform transform { get; }
    GameObject gameObject { get; }
}

// A screen is a view in the UI
public interface IScreen
{
    void Open();
    void Close();
    GameObject gameObject { get; }
    bool IsOpen { get; }
}

public interface IInfinite
{
    float StepDuration { get; }
    bool Infinite { get; }
}

public interface IPatternable
{
    bool Activated { get; set; }
    bool enabled { get; set; }
    void Initialize();
    void StopAction();
    void StartAction(float properStartTime);
}

public interface IMovable
{
    bool Activated { get; set; }
    Vector2 Velocity { get; }
    Vector2 Direction { get; set; }
}

public interface IResource
{
    void Decrease(float value);
    void Increase(float value);
    /// <summary>
    /// TryUse returns a bool, unlike Decrease, so a caller can branch on the result of a use.
    /// </summary>
    bool TryUse(float value);
    float Value { get; }
}

public interface ISizable
{
    int Size { get; }
}

public interface ITransition
{
    Vector2 Direction { get; }
    Transform EntryPoint { get; }
    string DestinationLocation { get; }
    Transform transform { get; }
}

public interface IUnlocker
{
    /// <summary>
    /// Target and TargetBis let one unlocker refer to two locks.
    /// </summary>
    Lock Target { get; }
    Lock TargetBis { get; }
    Transform transform { get; }
}
