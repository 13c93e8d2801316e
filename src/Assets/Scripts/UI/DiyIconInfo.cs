// A player-made icon waiting to join a scroll menu's category: its category and image file.
public class DiyIconInfo {
	public string cate;
	public string spritepath;
}
