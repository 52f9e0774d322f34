/// <summary>
/// Color indices: six named colors at 0–5, then consecutive line colors at 10–15.
/// </summary>
public enum ColorId
{
	Lime = 0,
	Yellow = 1,
	Green = 2,
	Red = 3,
	Purple = 4,
	Orange = 5,
	Line1 = 10,
	Line2 = 11,
	Line3 = 12,
	Line4 = 13,
	Line5 = 14,
	Line6 = 15
}
