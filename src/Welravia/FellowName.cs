namespace Welravia
{
    /// <summary>
    /// The characters the player can play.
    /// </summary>
    public enum FellowName
    {
        Utterson,
        Lanyon,
    }
}
