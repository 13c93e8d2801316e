// Ids of the game's tweened actions that only one object plays at a time (GameUtils kills the running one before starting anew).
public enum eZQActionTag { eActionTagThrow }
