using uFrame.Kernel;
using uFrame.MVVM;

namespace Welravia
{
    /// <summary>
    /// Shows the crown counter.
    /// </summary>
    public partial struct ShowCurrencyUICommand : IJSonSerializable
    {
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Closes the crown counter.
    /// </summary>
    public partial struct CloseCurrencyUICommand : IJSonSerializable
    {
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Shows the SNS reward in the shop.
    /// </summary>
    public partial struct ShowSNSRewardCommand : IJSonSerializable
    {
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Hides the SNS reward in the shop.
    /// </summary>
    public partial struct HideSNSRewardCommand : IJSonSerializable
    {
        public string Serialize()
        {
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }
}
