namespace Welravia
{
    /// <summary>
    /// A UI layer opening (Push, with its back action) or closing (Pop) for the back key.
    /// </summary>
    public enum UIDepthChangeType
    {
        Push,
        Pop,
    }

    /// <summary>
    /// The modal popups the modal popup view builds from its own texts.
    /// </summary>
    public enum PredefinedPopupType
    {
        ShortageOfCurrency,
        NotificationUI,
        Warning,
        QuitGame,
    }

    /// <summary>
    /// How the modal popup's description is aligned.
    /// </summary>
    public enum AlignmentType
    {
        Center,
        Left,
        Right,
    }

    public enum PromotionEventState
    {
        Purchase,
        TimeOut,
        End,
    }

    public enum CrownEventState
    {
        AchieveGoal,
        GetReward,
        End,
    }

    /// <summary>
    /// How a level ends; None closes the crown counter.
    /// </summary>
    public enum LevelEndType
    {
        None,
        Portal,
    }
}
