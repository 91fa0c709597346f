/// <summary>
/// Ten bird kinds in declaration order; chick is 0 and lovebird is 9.
/// </summary>
public enum ChickTypes
{
	chick,
	woodpecker,
	owl,
	penguin,
	raven,
	pelican,
	flamingo,
	cockatoo,
	eagle,
	lovebird,
}
