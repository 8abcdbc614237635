/// <summary>
/// What one scene hands on to the next.
/// </summary>
public static class SceneParams {
	public static NewMapData currentMap;
	public static int playMapId;
	public static int allCollectedCoins;
}
