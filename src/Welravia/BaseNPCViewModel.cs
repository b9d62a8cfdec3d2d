/*
 * Generated NPC view model adding one observable property to the character model: a reference to a
 * TextMeshProUGUI component, not a text string. Bind creates it after the base character and
 * object properties, so TextName throws if used before Bind.
 */
namespace Welravia
{
    using uFrame.Kernel;
    using uFrame.MVVM.ViewModels;

    public partial class BaseNPCViewModelBase : BaseCharacterViewModel
    {
        private P<TMPro.TextMeshProUGUI> _TextNameProperty;

        public BaseNPCViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
            // The name "TextName" matches the public property this P<T> backs.
            _TextNameProperty = new P<TMPro.TextMeshProUGUI>(this, "TextName");
        }

        public virtual P<TMPro.TextMeshProUGUI> TextNameProperty
        {
            get
            {
                return _TextNameProperty;
            }
            set
            {
                _TextNameProperty = value;
            }
        }

        public virtual TMPro.TextMeshProUGUI TextName
        {
            get
            {
                return TextNameProperty.Value;
            }
            set
            {
                TextNameProperty.Value = value;
            }
        }
    }

    /// <summary>
    /// This is the concrete NPC view model type.
    /// </summary>
    public class BaseNPCViewModel : BaseNPCViewModelBase
    {
        public BaseNPCViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
