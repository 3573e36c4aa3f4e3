/// <summary>
/// How an atlas source is padded.
/// </summary>
public enum SpPadStyle {
}
