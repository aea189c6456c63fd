public enum GameMode {
    CareerMode
}
