namespace Welravia
{
    /// <summary>
    /// What the game is doing now; the game manager keeps it and announces each change.
    /// </summary>
    public enum GameStatus
    {
        Normal,
        Event,
        Popup,
        Minigame,
        Ads,
        MainMenu,
        GameToMainMenu,
    }

    /// <summary>
    /// How a popup shows: over the screen or as a screen of its own.
    /// </summary>
    public enum PopupType
    {
        OnScreen,
        NewScreen,
    }

    /// <summary>
    /// The kinds of action queued to run when the status next becomes Normal.
    /// </summary>
    public enum NormalStatusActionType
    {
        IAPQuestOpen,
    }

    /// <summary>
    /// The game manager's collections of objects.
    /// </summary>
    public enum CollectionType
    {
        Character,
        Item,
    }

    public enum LoadGameDataEventState
    {
        Completed,
    }

    /// <summary>
    /// An action that waits for the Normal status.
    /// </summary>
    public class NormalStatusActionInfo
    {
        public NormalStatusActionType NormalStatusActionType;
        public System.Action Action;
    }
}
