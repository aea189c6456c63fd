/// <summary>
/// Lists the game modes; career is the only one.
/// </summary>
public enum GameMode {
    CareerMode
}
