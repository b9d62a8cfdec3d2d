namespace Welravia
{
    /// <summary>
    /// What the loading scene shows while the next scene loads.
    /// </summary>
    public enum LoadingType
    {
        Hint,
        BlackScreen,
    }
}
