/*
 * Generated character view model adding observable Speed and MinMoveDistance floats to the world
 * object's model. Bind creates both P<float> objects after the base properties exist. The plain
 * properties only pass values to and from those objects, so they throw before Bind has run.
 * BaseCharacterViewModel adds nothing and is the type that views and NPC or player models use.
 */
namespace Welravia
{
    using uFrame.Kernel;
    using uFrame.MVVM.ViewModels;

    public partial class BaseCharacterViewModelBase : BaseObjectViewModel
    {
        private P<float> _SpeedProperty;

        private P<float> _MinMoveDistanceProperty;

        public BaseCharacterViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
            _SpeedProperty = new P<float>(this, "Speed");
            _MinMoveDistanceProperty = new P<float>(this, "MinMoveDistance");
        }

        public virtual P<float> SpeedProperty
        {
            get
            {
                return _SpeedProperty;
            }
            set
            {
                _SpeedProperty = value;
            }
        }

        public virtual P<float> MinMoveDistanceProperty
        {
            get
            {
                return _MinMoveDistanceProperty;
            }
            set
            {
                _MinMoveDistanceProperty = value;
            }
        }

        /// <summary>
        /// Reads and writes go to SpeedProperty.Value, so a view bound to SpeedProperty, as
        /// BaseCharacterViewBase binds it, hears each change made here.
        /// </summary>
        public virtual float Speed
        {
            get
            {
                return SpeedProperty.Value;
            }
            set
            {
                SpeedProperty.Value = value;
            }
        }

        public virtual float MinMoveDistance
        {
            get
            {
                return MinMoveDistanceProperty.Value;
            }
            set
            {
                MinMoveDistanceProperty.Value = value;
            }
        }
    }

    /// <summary>
    /// This is the concrete type that BaseNPCViewModelBase and BasePlayerViewModelBase derive from.
    /// </summary>
    public class BaseCharacterViewModel : BaseCharacterViewModelBase
    {
        public BaseCharacterViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
