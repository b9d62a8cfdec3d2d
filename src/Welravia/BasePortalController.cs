namespace Welravia
{
    public class BasePortalController : BasePortalControllerBase
    {
        /// <summary>
        /// LevelParameter lists the next levels, ','-separated ("03_B,03_C"); a level's group is
        /// its number ("03_B" is in Level_03).
        /// </summary>
        public override void SetupNextLevel(BasePortalViewModel viewModel)
        {
            base.SetupNextLevel(viewModel);

            viewModel.NextLevelCollections.Clear();
            if (string.IsNullOrEmpty(viewModel.LevelParameter)) return;
            foreach (var levelName in viewModel.LevelParameter.Split(','))
            {
                viewModel.NextLevelCollections.Add(new NextLevelCollection
                {
                    LevelName = levelName.Trim(),
                    LevelGroup = MMTools.ConvertStringToEnum<LevelGroup>("Level_" + levelName.Trim().Split('_')[0])
                });
            }
        }
    }
}
