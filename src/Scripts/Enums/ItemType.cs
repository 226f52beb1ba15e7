/// <summary>
/// Item kinds with implicit values; None comes first, so it is the default.
/// </summary>
public enum ItemType
{
    None,
    SelectedPickup,
    NextPickup,
    LoreTablet,
    MapFragment,
    HelpUs,
}
