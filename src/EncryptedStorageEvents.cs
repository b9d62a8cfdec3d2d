/// <summary>
/// The events the store of crowns and purchases publishes.
/// </summary>
public static partial class EncryptedStorage
{
    /// <summary>
    /// Published after the crown balance changed.
    /// </summary>
    public class CurrencyChangedEvent
    {
    }

    /// <summary>
    /// Published after the purchased and rewarded product lists were reset.
    /// </summary>
    public class EncryptedStorageResetedEvent
    {
    }
}
