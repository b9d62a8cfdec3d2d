namespace Welravia
{
    /// <summary>
    /// Where a paid episode stands; sent as its number.
    /// </summary>
    public enum IAPQuestEventState
    {
        Start,
        End,
        Cancel,
    }
}
