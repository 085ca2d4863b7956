/// <summary>
/// The two screen sides; each player panel and character carries one.
/// </summary>
public enum PlayerSide {
	TOP,
	BOTTOM
}
