[System.Serializable]
public class NewMapData {
	public string mapID;
	// How many coins the map holds, 0 to 3.
	public int coins;
}

[System.Serializable]
public class LevelBlockData {
}
