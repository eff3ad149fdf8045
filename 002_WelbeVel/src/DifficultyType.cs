/// <summary>
/// Mission difficulty; LevelManager saves the unlocked one as this value plus one.
/// </summary>
public enum DifficultyType
{
	Easy,
	Medium,
	Hard,
	Veteran
}
