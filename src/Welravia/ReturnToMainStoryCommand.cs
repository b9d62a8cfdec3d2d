/*
 * Command that ends an IAP quest event; IsCanceled chooses between the End and Cancel paths in
 * IAPEventService.
 */
using System;
using uFrame.Kernel;
using uFrame.MVVM.Services;

namespace Welravia
{
    public struct ReturnToMainStoryCommand : uFrame.MVVM.IJSonSerializable
    {
        /// <summary>
        /// True resets the event quest's events and publishes Cancel; false leaves them as they are
        /// and publishes End.
        /// </summary>
        public bool IsCanceled
        {
            get
            {
                return _IsCanceled;
            }
            set
            {
                _IsCanceled = value;
            }
        }

        private bool _IsCanceled;

        public string Serialize()
        {
            uFrame.Json.JSONClass Json = new uFrame.Json.JSONClass();
            Json.Add("IsCanceled", new uFrame.Json.JSONData(this.IsCanceled));
            return Json.ToString();
        }

        public void Deserialize(System.String json)
        {
            uFrame.Json.JSONNode Data = uFrame.Json.JSON.Parse(json);
            // A missing key keeps the current value, which is false for a default struct.
            if (Data["IsCanceled"] != null)
            {
                this.IsCanceled = Data["IsCanceled"].AsBool;
            }
        }
    }
}
