/// <summary>
/// The behaviour an enemy runs; SetAI picks its tree from its AI list by this index.
/// </summary>
public enum AIType
{
	Invader,
	Patrol,
	Convoy,
	ConvoyDefence,
	Boss
}
