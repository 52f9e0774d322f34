/// <summary>
/// Enumerates seven attribute kinds, with default values zero through six.
/// </summary>
public enum AttributeType
{
	AKI,
	RVPkpa,
	Oxygen,
	Sulfur,
	Aromatics,
	Olefins,
	Benzene
}
