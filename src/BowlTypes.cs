/// <summary>
/// Six bowl variants; Bowl1 has value 0 and Bowl6 has value 5.
/// </summary>
public enum BowlTypes
{
	Bowl1,
	Bowl2,
	Bowl3,
	Bowl4,
	Bowl5,
	Bowl6,
}
