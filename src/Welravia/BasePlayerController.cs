namespace Welravia
{
    using IsoTools;
    using PixelCrushers.DialogueSystem;
    using UnityEngine;

    public class BasePlayerController : BasePlayerControllerBase
    {
        /// <summary>
        /// The character type comes from the Player actor; a level loaded with settings that name
        /// a character switches to it, and a position other than zero puts the player there.
        /// </summary>
        public override void SetupObject(BaseObjectViewModel baseObject, GameObject go)
        {
            base.SetupObject(baseObject, go);

            BasePlayerViewModel player = baseObject as BasePlayerViewModel;
            player.CharacterType = MMTools.ConvertStringToEnum<FellowName>(DialogueLua.GetActorField("Player", "CharacterType").AsString);

            LevelScene level = Object.FindObjectOfType<LevelScene>();
            LevelSceneSettings settings = level == null ? null : level.Settings;
            if (settings == null) return;
            if (settings.playerCharacterType != FellowName.None)
                player.SetPlayerCharacterType.OnNext(new SetPlayerCharacterTypeCommand { Sender = player, CharacterType = settings.playerCharacterType });
            if (settings.playerPos != Vector3.zero)
                go.GetComponent<IsoObject>().Position = settings.playerPos;
        }

        /// <summary>
        /// The new type goes on the player's model and its actor, and the new name is announced
        /// for the gossip.
        /// </summary>
        public override void SetPlayerCharacterType(BasePlayerViewModel viewModel, SetPlayerCharacterTypeCommand arg)
        {
            base.SetPlayerCharacterType(viewModel, arg);

            viewModel.CharacterType = arg.CharacterType;
            DialogueLua.SetActorField("Player", "CharacterType", arg.CharacterType.ToString());
            Publish(new PlayerCharacterChangedEvent { nextPlayerName = arg.CharacterType.ToString() });
        }
    }
}
