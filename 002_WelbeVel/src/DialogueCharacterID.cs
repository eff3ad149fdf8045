/// <summary>
/// The characters that speak in dialogues; Database holds each one's name and portrait.
/// </summary>
public enum DialogueCharacterID
{
	Commander,
	Admiral,
	Enemy
}
