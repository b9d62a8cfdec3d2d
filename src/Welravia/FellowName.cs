namespace Welravia
{
    /// <summary>
    /// The characters the player can play; None names no character.
    /// </summary>
    public enum FellowName
    {
        None,
        Utterson,
        Lanyon,
    }
}
