namespace Welravia
{
    public partial class FindPasswordMinigameUIView
    {
        /// <summary>
        /// Called by the minigame's start button; the FindPasswordMinigame sequencer command sets it.
        /// </summary>
        public static System.Action OnStartButtonClickCallback;
    }
}
