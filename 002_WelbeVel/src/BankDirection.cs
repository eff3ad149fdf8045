/// <summary>
/// The way an aircraft turns.
/// </summary>
public enum BankDirection
{
	None,
	Left,
	Right
}
