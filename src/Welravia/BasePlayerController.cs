namespace Welravia
{
    public class BasePlayerController : BasePlayerControllerBase
    {
        /// <summary>
        /// The new type goes on the player's model, and the new name is announced for the gossip.
        /// </summary>
        public override void SetPlayerCharacterType(BasePlayerViewModel viewModel, SetPlayerCharacterTypeCommand arg)
        {
            base.SetPlayerCharacterType(viewModel, arg);

            viewModel.CharacterType = arg.CharacterType;
            Publish(new PlayerCharacterChangedEvent { nextPlayerName = arg.CharacterType.ToString() });
        }
    }
}
