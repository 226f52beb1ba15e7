/*
 * Checks, from lore flags in the world state, which found tablet is given next and how many were
 * given.
 */
using Xunit;

public class WorldStateTests : GameTest
{
	[Fact]
	public void NextTabletToGiveIsTheFirstFoundAndNotGiven()
	{
		WorldState.State[WorldState.LorePickup + 1] = true;
		WorldState.State[WorldState.LorePickupGiven + 1] = true;
		WorldState.State[WorldState.LorePickup + 3] = true;

		// Tablet 1 was found and already given, so tablet 3 comes next.
		Assert.Equal(3, WorldState.NextTabletIndexToGive);
		Assert.Equal(1, WorldState.TotalTabletGiven);
	}
}
