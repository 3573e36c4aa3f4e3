/// <summary>
/// State of an atlas source.
/// </summary>
public enum SpFlag {
	JustCreated
}
