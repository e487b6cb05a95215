/// <summary>
/// Banner sizes a caller can ask for; the tests show that asking for Empty logs nothing.
/// </summary>
public enum MyBannerSizeEnum {
	Empty,
	Banner_320x50
}
