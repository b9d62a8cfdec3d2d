/*
 * Two command structs, each holding one game data record (a promotion's or a crown event's) in a
 * private field behind a plain property, with hand-written IJSonSerializable members. Neither
 * record reaches the JSON: Serialize returns an empty object and Deserialize ignores its input, so
 * the record travels only on the struct itself.
 */
using uFrame.Kernel;
using uFrame.MVVM;

namespace Welravia
{
    /// <summary>
    /// Opens the promotion popup for the promotion.
    /// </summary>
    public partial struct OpenPromotionPopupUICommand : IJSonSerializable
    {
        private GameDataEditor.GDEGame_PromotionData _PromotionGDEData;

        public GameDataEditor.GDEGame_PromotionData PromotionGDEData
        {
            get
            {
                return _PromotionGDEData;
            }
            set
            {
                _PromotionGDEData = value;
            }
        }

        public string Serialize()
        {
            // Nothing is added, so a command set with PromotionGDEData still serializes to an
            // empty object.
            var jSONClass = new uFrame.Json.JSONClass();
            return jSONClass.ToString();
        }

        public void Deserialize(string json)
        {
        }
    }

    /// <summary>
    /// Opens the crown event popup for the crown event.
    /// </summary>
    public partial struct OpenCrownEventPopupUICommand : IJSonSerializable
    {
        private GameDataEditor.GDEGame_CrownEventData _CrownEventGDEData;

        public GameDataEditor.GDEGame_CrownEventData CrownEventGDEData
        {
            get
            {
                return _CrownEventGDEData;
            }
            set
            {
                _CrownEventGDEData = value;
            }
        }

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
