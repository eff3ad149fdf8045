/// <summary>
/// The gun slots of a ship.
/// </summary>
public enum SlotType
{
	MainGunsA1,
	SideGunsD,
	JPSideGunsD
}
