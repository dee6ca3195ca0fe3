/// <summary>
/// Phases of a play session, from start through pause to two endings.
/// </summary>
public enum GameplayState {
    START,
    GAMEPLAY,
    PAUSE,
    END,
    WIN
}
