/// <summary>
/// Side an enemy fights for when its TeamSettings are on; enemies of different teams fight each other.
/// </summary>
public enum Team
{
	Team1,
	Team2
}
