/// <summary>
/// The two currencies of the wallet: gold (hard) and cash (soft).
/// </summary>
public enum CurrencyType
{
	HardCurrency,
	SoftCurrency
}
