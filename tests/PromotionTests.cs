/*
 * Tests the limited-time package promotion and the crown event through the test host. The
 * promotion's start date lives in an obscured preference, the service reads it whenever
 * LoadAllDataCommand is published, and the HUD badge and popup follow the promotion events it
 * raises. The constructor resets IAPHelper's static store fields so no store connection carries
 * over between tests. Boot writes an optional start date after the layouts spawn and before the
 * data reload, and Record captures only events published after it is called. Remaining-time texts
 * are matched against a range of seconds because a second or two may pass before they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using GameDataEditor;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Host = Welravia.Example.Host;

namespace Welravia.Tests
{
    public class PromotionTests : EngineTest
    {
        /// <summary>
        /// Key names the preference that holds the promotion start date; the other constants are
        /// hierarchy paths into the HUD, the promotion popup and the crown popup.
        /// </summary>
        const string Key = "Key_Promotion_AllInOnePackage_StartDate", Hud = "PromotionHUD/UIContainer", Popup = "PromotionPopupUI/UIContainer/PanelBackground";
        const string Crown = "CrownEventPopupUI/UIContainer/PanelBackground";
        /// <summary>
        /// Package1 is the comparison store product of the promotion data and Dc is its promotion
        /// product; both are read from the game data on each access.
        /// </summary>
        static string Package1 { get { return new GDEGame_PromotionData(GDEItemKeys.Game_Promotion_Promotion_AllInOnePackage).comparisonStoreProductID; } }
        static string Dc { get { return new GDEGame_PromotionData(GDEItemKeys.Game_Promotion_Promotion_AllInOnePackage).promotionStoreProductID; } }

        /// <summary>A fresh store connection and a reachable network, as in the store tests.</summary>
        public PromotionTests()
        {
            // Clears the private static store controller and extension provider by reflection, so
            // neither outlives a test.
            foreach (var name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
                typeof(IAPHelper).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            IAPHelper.isPurchasingFromIAPShop = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>Boots, spawns the layouts, then loads the game data again so the service checks the promotion with them.</summary>
        Host Boot(DateTime? start, params string[] layouts)
        {
            var host = Start();
            foreach (var layout in layouts) host.Run("spawn Prefabs/UI/" + layout);
            host.Run("frame");
            // The date is written after the first frame and before the load so the service reads
            // it during that load; null keeps the date written by Start.
            if (start != null) ObscuredPrefs.SetString(Key, start.Value.ToString());
            host.Run("publish LoadAllDataCommand");
            return host;
        }

        static List<T> Record<T>()
        {
            var list = new List<T>();
            uFrameKernel.EventAggregator.GetEvent<T>().Subscribe(list.Add);
            return list;
        }

        /// <summary>
        /// Reads a legacy Text component if one is present, otherwise the TextMesh Pro text.
        /// </summary>
        static string Text(string path) { var go = Host.Find(path); return go.GetComponent<Text>()?.text ?? go.GetComponent<TMPro.TMP_Text>().text; }
        static bool Shown(string path) { return Host.Find(path).activeInHierarchy; }
        static bool Enabled(string path) { return Host.Find(path).GetComponent<Button>().interactable; }
        static PromotionEventState[] States(List<PromotionEvent> events) { return events.Select(e => e.PromotionEventState).ToArray(); }

        [Fact]
        public void PromotionStartsWhenTheDataHasLoadedAndKeepsItsFirstStartDate()
        {
            var host = Start();
            // Start logs the keys of both the crown event and the promotion, then starts the
            // promotion and stores the current time as its start.
            Assert.Contains("key : CrownEvent_Quest_4\nkey : Promotion_AllInOnePackage\n", Log);
            Assert.Contains("start promotion : Promotion_AllInOnePackage", Log);
            Assert.InRange(Convert.ToDateTime(ObscuredPrefs.GetString(Key)), DateTime.Now.AddMinutes(-1), DateTime.Now);
            // A later load keeps an earlier stored start date instead of overwriting it, and shows
            // the HUD for the promotion.
            var earlier = DateTime.Now.AddHours(-5).ToString();
            ObscuredPrefs.SetString(Key, earlier);
            var shows = Record<ShowPromotionHUDCommand>();
            host.Run("publish LoadAllDataCommand");
            Assert.Equal("Promotion_AllInOnePackage", shows.Single().PromotionGDEData.Key);
            Assert.Equal(earlier, ObscuredPrefs.GetString(Key));
        }

        [Fact]
        public void BadgeCountsDownPausesOutsideNormalOpensThePopupAndClosesOnPurchaseTimeOutOrTheCompatibleProduct()
        {
            var host = Boot(DateTime.Now.AddHours(-1), "PromotionHUD");
            Assert.True(Shown(Hud));
            // The period is 72 hours, so a start 1 hour ago leaves 71:00:00 less the second or two
            // before reading, giving 70:59:58 or 70:59:59.
            Assert.Matches("^70:59:5[89]$", Text(Hud + "/TextTimeRemaining"));
            // The countdown hides outside Normal status and comes back in Normal.
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Event\"}");
            Assert.False(Shown(Hud + "/TextTimeRemaining"));
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Normal\"}");
            Assert.True(Shown(Hud + "/TextTimeRemaining"));
            var opens = Record<OpenPromotionPopupUICommand>();
            host.Run("click " + Hud);
            Assert.Equal("Promotion_AllInOnePackage", opens.Single().PromotionGDEData.Key);

            // Purchase and TimeOut each hide the badge, and End shows it again; the events are
            // published by hand here.
            foreach (var state in new[] { "Purchase", "TimeOut" })
            {
                host.Run("publish PromotionEvent {\"PromotionEventState\":\"" + state + "\"}");
                Assert.False(Shown(Hud), state);
                host.Run("publish PromotionEvent {\"PromotionEventState\":\"End\"}");
                Assert.True(Shown(Hud), state);
            }
            // Buying the promotion product alone leaves the badge, while buying the comparison
            // product hides it.
            host.Run("publish IAPHelper+PurchasedStorePackageProductEvent {\"storeProductID\":\"" + Dc + "\"}");
            Assert.True(Shown(Hud));
            host.Run("publish IAPHelper+PurchasedStorePackageProductEvent {\"storeProductID\":\"" + Package1 + "\"}");
            Assert.False(Shown(Hud));
        }

        [Fact]
        public void PopupShowsThePricesAndCountdownAndABoughtPromotionDisablesItsButtonAndEndsThePromotion()
        {
            var host = Boot(null, "PromotionHUD", "PromotionPopupUI");
            // Prices are set before the popup opens so its price texts carry them.
            StandInStore.SetPrice(Package1, 33000, "KRW");
            StandInStore.SetPrice(Dc, 19800, "KRW");
            // The popup is shown one frame after the badge click.
            host.Run("click " + Hud);
            Assert.False(Shown(Popup));
            host.Run("frame");
            Assert.True(Shown(Popup));
            // Prices show with the won sign. A fresh start leaves 72:00:00 less a second or two,
            // so the countdown reads 71:59:58 or 71:59:59.
            Assert.Equal(new[] { "₩ 33000", "₩ 19800" }, new[] { Text(Popup + "/Top/Price/StorePrice/Price/Text"), Text(Popup + "/Top/Price/SpecialPrice/Price/Text") });
            Assert.Matches("^71:59:5[89]$", Text(Popup + "/Bottom/TimeRemaining/TextTimeRemaining"));
            Assert.Equal(GameStatus.Popup, MMTools.GameManager.GameStatus);
            Assert.False(Shown(Hud + "/TextTimeRemaining"));
            // The purchase attempt for the promotion product fails with PurchasingUnavailable
            // because no store controller was set up; the success path is driven through
            // PurchasedPackageProduct below.
            host.Run("click " + Popup + "/Bottom/PurchaseButton");
            Assert.Contains("OnPurchaseFailed: FAIL. Product: '" + Dc + "', PurchaseFailureReason: PurchasingUnavailable", Log);

            var events = Record<PromotionEvent>();
            var shows = Record<ShowPromotionHUDCommand>();
            // Buying the promotion product raises Purchase then End, locks the purchase button
            // with its purchased mark, hides the countdown and the badge, and shows no new HUD.
            IAPHelper.PurchasedPackageProduct(Dc);
            Assert.Equal(new[] { PromotionEventState.Purchase, PromotionEventState.End }, States(events));
            Assert.False(Enabled(Popup + "/Bottom/PurchaseButton"));
            Assert.True(Shown(Popup + "/Bottom/PurchaseButton/ImagePurchased"));
            Assert.False(Shown(Popup + "/Bottom/TimeRemaining") || Shown(Hud));
            Assert.Empty(shows);
            // Closing the popup returns the status to Normal.
            host.Run("click " + Popup + "/CloseButton");
            Assert.False(Shown(Popup));
            Assert.Equal(GameStatus.Normal, MMTools.GameManager.GameStatus);
        }

        [Fact]
        public void CrownPopupCountsDownUntilTheGoalThenGivesTheRewardOnce()
        {
            var host = Boot(null, "CrownEventPopupUI", "CurrencyUI");
            // The service's own start (IsCrownEventPossible) is never called, so the start date is set here.
            new GDEGame_CrownEventData("CrownEvent_Quest_4").crownEventStartDate = DateTime.Now.ToString();
            const string open = "publish OpenCrownEventPopupUICommand {\"CrownEventGDEData\":\"CrownEvent_Quest_4\"}";
            // Before the goal, the receive button shows the 30 gold reward but is locked, and the
            // countdown runs from 168 hours (7 days) less a second or two.
            host.Run(open);
            Assert.True(Shown(Crown) && Shown("CurrencyUI/UIContainer"));
            Assert.Equal("<sprite name=\"Gold\"> 30", Text(Crown + "/ReceiveButton/Text"));
            Assert.False(Enabled(Crown + "/ReceiveButton"));
            Assert.True(Shown(Crown + "/ReceiveButton/ImageDisable"));
            Assert.Matches("^167:59:5[89]$", Text(Crown + "/TimeRemaining/TextTimeRemaining"));
            host.Run("click " + Crown + "/CloseButton");
            Assert.False(Shown(Crown));

            // Once the goal is achieved, reopening enables the button and hides both the countdown
            // and the disabled mark.
            new GDEGame_CrownEventData("CrownEvent_Quest_4").didAchieveGoal = true;
            host.Run(open);
            Assert.True(Enabled(Crown + "/ReceiveButton"));
            Assert.False(Shown(Crown + "/TimeRemaining") || Shown(Crown + "/ReceiveButton/ImageDisable"));
            var events = Record<CrownEventEvent>();
            // Receiving adds 30 gold, marks the reward as taken, locks the button and raises
            // GetReward then End; a second click adds nothing.
            host.Run("click " + Crown + "/ReceiveButton");
            Assert.Equal(30, EncryptedStorage.GetCurrency());
            Assert.True(new GDEGame_CrownEventData("CrownEvent_Quest_4").didGetReward);
            Assert.False(Enabled(Crown + "/ReceiveButton"));
            Assert.Equal(new[] { CrownEventState.GetReward, CrownEventState.End }, events.Select(e => e.CrownEventState));
            Assert.Equal("CrownEvent_Quest_4", events[0].CrownEventGDEData.Key);
            host.Run("click " + Crown + "/ReceiveButton");
            Assert.Equal(30, EncryptedStorage.GetCurrency());
        }

        [Fact]
        public void PromotionIsOffWhenItsPeriodRanOutOrThePackageIsOwnedAndOnForAMinValueStart()
        {
            var host = Start();
            var shows = Record<ShowPromotionHUDCommand>();
            // 4320 minutes is the 72-hour period, so a start exactly that long ago is over and no
            // HUD is shown.
            ObscuredPrefs.SetString(Key, DateTime.Now.AddMinutes(-4320).ToString());
            host.Run("publish LoadAllDataCommand");
            Assert.Empty(shows);
            // A DateTime.MinValue start date turns the promotion on again and shows the HUD once.
            ObscuredPrefs.SetString(Key, DateTime.MinValue.ToString());
            host.Run("publish LoadAllDataCommand");
            Assert.Single(shows);
            // Owning IAP_Package_1_DC keeps a further load from showing the HUD.
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Package_1_DC");
            host.Run("publish LoadAllDataCommand");
            Assert.Single(shows);
        }

        [Fact]
        public void BadgeHidesAtTheEndOfThePeriodAndThePromotionDoesNotStartAgain()
        {
            // Starts 72 hours less 2 seconds ago, so the badge reads between 0:00:00 and 0:00:02.
            var host = Boot(DateTime.Now.AddMinutes(-4320).AddSeconds(2), "PromotionHUD");
            Assert.Matches("^0:00:0[0-2]$", Text(Hud + "/TextTimeRemaining"));
            var events = Record<PromotionEvent>();
            var shows = Record<ShowPromotionHUDCommand>();
            // Sleeps 2.1 seconds of real time so the period has ended, then lets the host run 1.1
            // seconds so the badge can update.
            System.Threading.Thread.Sleep(2100);
            host.Run("wait 1.1");
            Assert.False(Shown(Hud));
            // The end raises TimeOut then End, hides the badge and does not start the promotion
            // again.
            Assert.Equal(new[] { PromotionEventState.TimeOut, PromotionEventState.End }, States(events));
            Assert.Empty(shows);
        }
    }
}
