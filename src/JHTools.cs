using PixelCrushers.DialogueSystem;

public static class JHTools
{
    /// <summary>
    /// A paid episode is running while CurIAPQuestEventMainName holds its main name; the variable
    /// is emptied when the episode ends or is cancelled.
    /// </summary>
    public static bool IsOnIAPQuestEvent()
    {
        return !DialogueLua.GetVariable("CurIAPQuestEventMainName").AsString.IsNullOrEmptyOrNil();
    }
}
