namespace Assets.Scenes.Game.Script
{
    /// <summary>
    /// Tells AIView.SetPosition where to put an AI's hand relative to the given point, depending on
    /// what the hand is doing.
    /// </summary>
    public enum PositionCorrection
    {
        None,
        StartPosition,
        DiscardACard,
        HittingTheBell,
        ClaimingTheBell
    }
}
