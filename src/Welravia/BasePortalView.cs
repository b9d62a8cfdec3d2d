namespace Welravia
{
    public class BasePortalView : BasePortalViewBase
    {
        /// <summary>
        /// Once set up, the portal reads its next levels from its LevelParameter.
        /// </summary>
        protected override void SetupViewComponent()
        {
            base.SetupViewComponent();
            ExecuteSetupNextLevel();
        }
    }
}
