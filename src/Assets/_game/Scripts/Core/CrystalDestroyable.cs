using UnityEngine;

/// <summary>
/// An energy crystal of the world: gives energy drops when destroyed.
/// </summary>
public class CrystalDestroyable : WorldDestroyable, ISizable
{
	[SerializeField] private int size = 1;
	[SerializeField] private int energyDrops = 3;

	public int Size => size;

	protected override void OnDestroyed()
	{
		DropManager.Pop(Drop.Type.CrystalEnergy, transform.position, energyDrops * size);
	}
}
