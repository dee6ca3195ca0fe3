/// <summary>
/// The menu's two screens: the main page and level selection.
/// </summary>
public enum MenuState {
    MAIN,
    SELECT
}
