/// <summary>
/// Holds the current screen or phase of the game as one static value that any code can read or set.
/// </summary>
public class GameStateManager
{
    public enum GameState
    {
        GAME_OPENED,
        SHOP,
        SETTINGS,
        GARAGE,
        LEVELS,
        PLAY,
        PLAY_COUNT_DOWN,
        PAUSE,
        GAME_OVER,
        GAME_WON
    }

    public static GameState gameState;

}
