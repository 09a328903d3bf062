namespace HalliGalli.CoreScript {
    /// <summary>
    /// How well a computer player plays. None (0) is the value of a seat without a computer player.
    /// </summary>
    public enum AIDifficulty {
        None = 0,
        Easy,
        Normal,
        Hard
    }
}
