/// <summary>
/// Whether a store product is used up (and bought again) or kept.
/// </summary>
public enum ProductType
{
	Consumable,
	NonConsumable,
}
