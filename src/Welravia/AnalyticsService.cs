/*
 * Turns game events from the kernel event stream into Firebase Analytics log calls. Setup
 * subscribes one handler per event type. Quest ends log an event whose name is built from the
 * quest's ID, hint uses log one fixed event that carries the ID, and purchases log two events with
 * the same three parameters.
 */
using System;
using uFrame.IOC;
using uFrame.Kernel;
using Firebase.Analytics;
using UniRx;

namespace Welravia
{
    public class AnalyticsService : AnalyticsServiceBase
    {
        private const string analyticsEventHintUse = "hint_use";
        private const string analyticsEventIAPPurchase = "custom_in_app_purchase";

        public override void Setup()
        {
            base.Setup();
            OnEvent<AnalyticsQuestEndEvent>().Subscribe(evt => QuestEnd(evt));
            OnEvent<AnalyticsHintUseEvent>().Subscribe(evt => UseHint(evt));
            OnEvent<AnalyticsIAPPurchaseEvent>().Subscribe(evt => IAPPurchase(evt));
        }


        private void QuestEnd(AnalyticsQuestEndEvent evt)
        {
            // The event name is the ID plus a suffix, so an EventID of "q1" logs an event named
            // "q1_end".
            FirebaseAnalytics.LogEvent(evt.EventID + "_end");
        }

        private void UseHint(AnalyticsHintUseEvent evt)
        {
            FirebaseAnalytics.LogEvent(analyticsEventHintUse,
                new Parameter("event_full_id", evt.EventID));
        }
        private void IAPPurchase(AnalyticsIAPPurchaseEvent evt) 
        {        
            FirebaseAnalytics.LogEvent(analyticsEventIAPPurchase,
                new Parameter("product_id", evt.ProductID),
                new Parameter("event_id", evt.EventID),
                new Parameter("ending_count", evt.EndingCount));
            //Add for App Promotion.
            FirebaseAnalytics.LogEvent(evt.ProductID,
                new Parameter("product_id", evt.ProductID),
                new Parameter("event_id", evt.EventID),
                new Parameter("ending_count", evt.EndingCount));
        }        
    }
}
