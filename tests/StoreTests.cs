/*
 * Drives the in-app shop, the currency counter, the store helper, rewarded ads and analytics
 * through the example host's text commands: spawn, frame, click, key, wait and publish. Results
 * are checked against UI object paths, log text, EncryptedStorage values and events recorded from
 * the uFrame aggregator. The constructor clears IAPHelper's static controller fields and purchase
 * flag, and it sets the network as reachable. StandInStore and StandInAds supply prices,
 * deliveries and ad fills. Product ids come from the game data items, so the tests follow whatever
 * ids those items hold.
 */
using GameDataEditor;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Host = Welravia.Example.Host;

namespace Welravia.Tests
{
    public class StoreTests : EngineTest
    {
        /// <summary>
        /// Products ends in a slash so a product object name can be appended directly to form its
        /// path.
        /// </summary>
        const string Shop = "IAPShopUI/UIContainer", Products = Shop + "/PanelShopUI/UIContents/PanelIAP/Products/";
        const string Ads = Shop + "/PanelShopUI/UIContents/PanelFreeCrown/ButtonAds", Counter = "CurrencyUI/UIContainer";
        static string Tier1 { get { return StoreId(GDEItemKeys.Game_StoreProduct_StoreProduct_CurrnecyTier1); } }
        static string Package1 { get { return StoreId(GDEItemKeys.Game_StoreProduct_StoreProduct_AllinonePackage); } }
        static string Story { get { return StoreId(GDEItemKeys.Game_StoreProduct_StoreProduct_StoryPackage); } }
        /// <summary>
        /// Keeps the package id up to and including its last dot. For example, an id of
        /// a.b.package1 gives a.b., and short names such as currencytier1 are appended to that.
        /// </summary>
        static string Id { get { return Package1.Substring(0, Package1.LastIndexOf('.') + 1); } }
        static string StoreId(string item) { return new GDEGame_StoreProductData(item).storeProductID; }
        /// <summary>
        /// Produces /IAP_Quest_18 through /IAP_Quest_29 (twelve numbers from 18), the start every
        /// package unlock list below is expected to have.
        /// </summary>
        static readonly string Quests = string.Concat(Enumerable.Range(18, 12).Select(i => "/IAP_Quest_" + i));

        /// <summary>A fresh app: no store connection until the game creates its IAPHelper, network reachable.</summary>
        public StoreTests()
        {
            // These private static fields outlive a single test, so they are nulled through
            // reflection; a test that never calls Start then sees the helper as uninitialized.
            foreach (var name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
                typeof(IAPHelper).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            IAPHelper.isPurchasingFromIAPShop = false;
            // The ad and shop paths check reachability, and one test switches it off, so each test
            // begins reachable again.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>
        /// Spawns each layout under Prefabs/UI, then runs one frame so the spawned views are set up
        /// before the test publishes anything.
        /// </summary>
        Host StartWith(params string[] layouts)
        {
            var host = Start();
            foreach (var layout in layouts) host.Run("spawn Prefabs/UI/" + layout);
            host.Run("frame");
            return host;
        }

        /// <summary>
        /// Subscribes a new list to events of type T and returns it; the subscription is never
        /// disposed, so it keeps recording for the rest of the test.
        /// </summary>
        static List<T> Record<T>()
        {
            var list = new List<T>();
            uFrameKernel.EventAggregator.GetEvent<T>().Subscribe(list.Add);
            return list;
        }

        /// <summary>
        /// Reads the legacy UI Text when the object has one and otherwise falls back to TextMeshPro
        /// text.
        /// </summary>
        static string Text(string path) { var go = Host.Find(path); return go.GetComponent<Text>()?.text ?? go.GetComponent<TMPro.TMP_Text>().text; }
        static bool Shown(string path) { return Host.Find(path).activeInHierarchy; }
        static bool Enabled(string path) { return Host.Find(path).GetComponent<Button>().interactable; }

        [Fact]
        public void ShopOpensWithPricesAndOwnedPacksSellsThroughTheStoreAndRewardsAWatchedAd()
        {
            var host = Start();
            StandInStore.SetPrice(Tier1, 1200, "KRW");
            EncryptedStorage.AddProductToPurchasedNCIAPProductList("IAP_Package_Story");
            foreach (var layout in new[] { "IAPShopUI", "CurrencyUI", "BaseModalPopupUI" }) host.Run("spawn Prefabs/UI/" + layout);
            host.Run("frame");
            var sns = Record<ShowSNSRewardCommand>();
            host.Run("publish OpenIAPShopCommand");
            // The shop only appears one frame after OpenIAPShopCommand, so it is still hidden
            // straight after publishing.
            Assert.False(Shown(Shop));
            host.Run("frame");
            Assert.True(Shown(Shop) && Shown(Counter));
            Assert.Single(sns);
            // The price set above (1200 in KRW) is shown as the currency symbol, a space and the
            // amount.
            Assert.Equal("₩ 1200", Text(Products + "CurrencyTier1/ProductPrice/Text"));
            Assert.Equal("<sprite name=\"Gold\"> 300", Text(Products + "CurrencyTier2/ProductName/Text"));
            // The owned Story package shows its Purchased mark and its button is disabled; the
            // unowned all-in-one package is the reverse.
            Assert.Equal(new[] { true, false, false, true }, new[] { Shown(Products + "StoryPackage/Purchased"), Enabled(Products + "StoryPackage"),
                Shown(Products + "AllinonePackage/Purchased"), Enabled(Products + "AllinonePackage") });

            host.Run("click " + Products + "CurrencyTier1");
            // Clicking a tier starts a purchase that the store answers with PurchasingUnavailable,
            // and the failure line follows the attempt line directly in the log.
            Assert.Contains("Purchasing product asychronously: '" + Tier1 + "'\nOnPurchaseFailed: FAIL. Product: '" + Tier1 + "', PurchaseFailureReason: PurchasingUnavailable", Log);
            host.Run("click " + Ads);
            // While an unfilled ad loads, the button is disabled; a frame later the load failure
            // is logged and the button is enabled again.
            Assert.False(Enabled(Ads));
            host.Run("frame");
            Assert.Contains("OnAdmobFailedToLoad", Log);
            Assert.True(Enabled(Ads));
            // Once an ad is filled, watching it grants 5 crowns, stores the watch time, and starts
            // a ten-minute countdown that reads 09:58 to 10:00 depending on frame timing.
            StandInAds.Fill();
            host.Run("click " + Ads);
            host.Run("frame 2");
            Assert.Equal(5, EncryptedStorage.GetCurrency());
            Assert.True(EncryptedStorage.GetDateTime("Key_LastWatchAdsDate") > System.DateTime.Now.AddMinutes(-1));
            Assert.Matches("^(09:5[89]|10:00)$", Text(Ads + "/WaitingTime/Text"));
            host.Run("wait 5");
            Assert.False(Enabled(Ads));
            Assert.True(Shown(Counter));
            // The description button opens a Notification popup, which button 1 then closes.
            host.Run("click " + Ads + "/ButtonDescription");
            Assert.Equal("Notification", Text("BaseModalPopupUI/UIContainer/PnlPopupUI/Header/Header/Text"));
            host.Run("click BaseModalPopupUI/UIContainer/PnlPopupUI/BtnGroup/BtnButton1");
            // Publishing the package event directly marks the all-in-one package as purchased and
            // shows the banker's open-eye image.
            host.Run("publish IAPHelper+PurchasedStorePackageProductEvent {\"storeProductID\":\"" + Package1 + "\"}");
            Assert.True(Shown(Products + "AllinonePackage/Purchased") && Shown(Shop + "/PanelShopUI/UIContents/PanelIAP/ImageBanker/ImageEyeOpen"));
        }

        [Fact]
        public void AdCountdownEndsAndTheShopNeedsTheNetworkAndHidesTheSNSRewardInChinese()
        {
            var host = StartWith("IAPShopUI", "CurrencyUI", "BaseModalPopupUI");
            // The last watch is set to ten minutes minus 1.5 seconds ago, so about 1.5 seconds of
            // the countdown remain and the text reads 00:00 or 00:01.
            EncryptedStorage.SetDateTime("Key_LastWatchAdsDate", System.DateTime.Now.AddMinutes(-10).AddSeconds(1.5));
            // With the language set to zhchs, opening the shop publishes HideSNSRewardCommand
            // instead of the ShowSNSRewardCommand seen in the first test.
            PixelCrushers.DialogueSystem.Localization.Language = "zhchs";
            var hides = Record<HideSNSRewardCommand>();
            host.Run("publish OpenIAPShopCommand");
            host.Run("frame");
            Assert.Single(hides);
            Assert.False(Enabled(Ads));
            Assert.Matches("^00:0[01]$", Text(Ads + "/WaitingTime/Text"));
            // The countdown is read from DateTime.Now, so real time has to pass as well as engine
            // time before the button comes back.
            System.Threading.Thread.Sleep(1600);
            host.Run("wait 1.5");
            Assert.True(Enabled(Ads));
            Assert.False(Shown(Ads + "/WaitingTime"));

            Application.internetReachability = NetworkReachability.NotReachable;
            // With no network, the ad click does nothing: the button stays enabled, no load
            // failure is logged, and the restore button is hidden.
            host.Run("click " + Ads);
            host.Run("frame");
            Assert.True(Enabled(Ads));
            Assert.DoesNotContain("OnAdmobFailedToLoad", Log);
            Assert.False(Shown(Shop + "/PanelShopUI/Header/ButtonRestoreIAP"));
            // Escape closes the shop, and reopening it without a network is refused with a log
            // line instead.
            host.Run("key Escape");
            host.Run("publish OpenIAPShopCommand");
            host.Run("frame");
            Assert.False(Shown(Shop));
            Assert.Contains("[ValidateInternetConnect] not connected", Log);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        [Fact]
        public void CrownCounterCountsToTheNewValueAndOpensTheShop()
        {
            var host = Start();
            // Currency is added before CurrencyUI spawns, so the counter's first value is 100.
            EncryptedStorage.IncreaseCurrency(100);
            host.Run("spawn Prefabs/UI/CurrencyUI");
            host.Run("frame");
            var sounds = Record<PlayUIEffectSoundCommand>();
            var opens = Record<OpenIAPShopCommand>();
            host.Run("publish ShowCurrencyUICommand");
            Assert.Equal("100", Text(Counter + "/ButtonCurrencyUI/TextCurrency"));
            // A 20-crown increase animates in steps of 2, 3, 4, 5 and 6: 102, 105, 109, 114, 120,
            // then it holds. The first step shows even before any frame runs, and one Coins_01
            // sound plays for the whole count.
            EncryptedStorage.IncreaseCurrency(20);
            var shown = new List<string> { Text(Counter + "/ButtonCurrencyUI/TextCurrency") };
            for (int i = 0; i < 5; i++) { host.Run("frame"); shown.Add(Text(Counter + "/ButtonCurrencyUI/TextCurrency")); }
            Assert.Equal(new[] { "102", "105", "109", "114", "120", "120" }, shown);
            Assert.Equal("Coins_01", sounds.Single().SoundName);
            // Clicking the counter publishes exactly one OpenIAPShopCommand.
            host.Run("click " + Counter + "/ButtonCurrencyUI");
            Assert.Single(opens);
        }

        [Fact]
        public void CrownCounterShowsAndClosesWithTheCommandsStatusesAndLevelEnd()
        {
            var host = StartWith("CurrencyUI");
            // Each step is something to publish plus whether the counter should then be visible.
            // Results depend on what came before, as the two consecutive Popup steps expect
            // different visibility.
            var steps = new (string, bool)[]
            {
                ("ShowCurrencyUICommand", true), ("CloseCurrencyUICommand", false), ("GameStatusChangeCommand {\"NextStatus\":\"Normal\"}", true),
                ("GameStatusChangeCommand {\"NextStatus\":\"Event\"}", false), ("GameStatusChangeCommand {\"NextStatus\":\"Normal\"}", true),
                ("GameStatusChangeCommand {\"NextStatus\":\"GameToMainMenu\"}", false), ("ShowCurrencyUICommand", true),
                ("LevelEndReadyEvent {\"State\":\"Portal\"}", true), ("LevelEndReadyEvent {\"State\":\"None\"}", false), ("ShowCurrencyUICommand", true),
                ("GameStatusChangeCommand {\"NextStatus\":\"Ads\"}", true), ("GameStatusChangeCommand {\"NextStatus\":\"Popup\"}", true),
                ("GameStatusChangeCommand {\"NextStatus\":\"Popup\"}", false),
            };
            foreach (var (command, shown) in steps)
            {
                host.Run("publish " + command);
                // The command text is passed as the failure message so a broken step can be named.
                Assert.True(shown == Shown(Counter), command);
            }
        }

        [Fact]
        public void StoreInitializesWithTheSixProductsAndAnswersEveryPurchaseUnpaid()
        {
            Start();
            Assert.True(IAPHelper.IsInitialized());
            // After Start the helper is initialized and holds all six products under the shared id
            // prefix.
            Assert.All(new[] { "currencytier1", "currencytier2", "package1", "package1dc", "package1origin", "storypackage" }, id => Assert.NotNull(IAPHelper.GetProduct(Id + id)));
            // An unpaid purchase fails and clears isPurchasingFromIAPShop, and an unknown id is
            // refused with its own log line.
            IAPHelper.BuyProduct(Story);
            Assert.Contains("OnPurchaseFailed: FAIL. Product: '" + Story + "'", Log);
            Assert.False(IAPHelper.isPurchasingFromIAPShop);
            IAPHelper.BuyProduct("unknown");
            Assert.Contains("BuyProductID: FAIL. Not purchasing product", Log);

            // A delivery returns Complete even when its receipt is invalid, so no content or
            // crowns are granted and the shop flag is reset.
            IAPHelper.isPurchasingFromIAPShop = true;
            Assert.Equal(PurchaseProcessingResult.Complete, StandInStore.Deliver(Package1));
            Assert.Equal(PurchaseProcessingResult.Complete, StandInStore.Deliver(Tier1));
            Assert.Contains("Invalid receipt, not unlocking content\nProcessPurchase: FAIL. invalid product: '" + Package1 + "'", Log);
            Assert.Equal(0, EncryptedStorage.GetCurrency());
            Assert.Equal("", EncryptedStorage.GetPurchasedNCIAPProductList());
            Assert.False(IAPHelper.isPurchasingFromIAPShop);
        }

        [Fact]
        public void PackagesListTheirUnlocksAndOnlyAShopPurchaseOfPackageOneGivesCrowns()
        {
            Start();
            var events = Record<IAPHelper.PurchasedStorePackageProductEvent>();
            IAPHelper.isPurchasingFromIAPShop = true;
            // A shop purchase of the story package appends the twelve quest unlocks and the
            // package itself, but gives no crowns.
            IAPHelper.PurchasedPackageProduct(Story);
            Assert.Equal(Quests + "/IAP_Package_Story", EncryptedStorage.GetPurchasedNCIAPProductList());
            Assert.Equal(0, EncryptedStorage.GetCurrency());
            IAPHelper.isPurchasingFromIAPShop = false;
            // Package one bought outside the shop appends illustrations 0, 1, 2, 4, 5 and 6 and
            // both package 1 keys after the existing list, still with no crowns.
            IAPHelper.PurchasedPackageProduct(Package1);
            Assert.Equal(Quests + "/IAP_Package_Story/IAP_Illust_0/IAP_Illust_1/IAP_Illust_2/IAP_Illust_4/IAP_Illust_5/IAP_Illust_6/IAP_Package_1/IAP_Package_1_DC",
                EncryptedStorage.GetPurchasedNCIAPProductList());
            Assert.Equal(0, EncryptedStorage.GetCurrency());
            // The shop purchases of the dc and origin variants together bring crowns to 200. The
            // origin id publishes no PurchasedStorePackageProductEvent, so only three events are
            // recorded.
            IAPHelper.isPurchasingFromIAPShop = true;
            IAPHelper.PurchasedPackageProduct(Package1 + "dc");
            IAPHelper.PurchasedPackageProduct(Id + "package1origin");
            Assert.Equal(200, EncryptedStorage.GetCurrency());
            Assert.Equal(new[] { Story, Package1, Package1 + "dc" }, events.Select(e => e.storeProductID));
        }

        [Fact]
        public void StoreBeforeAndAfterStartPricesTheMarketAndRestore()
        {
            // Before Start, buying and restoring only log "Not initialized", there is no price
            // text, and the market is not Korean.
            IAPHelper.BuyProduct(Tier1);
            IAPHelper.RestorePurchases();
            Assert.Null(IAPHelper.GetPriceText(Tier1));
            Assert.False(IAPHelper.IsKoreanMarket());
            Assert.Contains("BuyProductID FAIL. Not initialized.", Log);
            Assert.Contains("RestorePurchases FAIL. Not initialized.", Log);

            StartWith("BaseModalPopupUI");
            Assert.Null(IAPHelper.GetPriceText("unknown"));
            // Setting KRW as the price currency also makes IsKoreanMarket true; switching to EUR
            // turns it back off.
            StandInStore.SetPrice(Package1, 1200, "KRW");
            Assert.Equal("₩ 1200", IAPHelper.GetPriceText(Package1));
            Assert.True(IAPHelper.IsKoreanMarket());
            StandInStore.SetPrice(Package1, 12, "EUR");
            Assert.Equal("€ 12", IAPHelper.GetPriceText(Package1));
            Assert.False(IAPHelper.IsKoreanMarket());
            IAPHelper.RestorePurchases();
            // Restore is refused on LinuxPlayer. On IPhonePlayer it runs, reports False and shows
            // the failure popup, and the platform is switched back right after so later code sees
            // LinuxPlayer.
            Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", Log);
            Application.platform = RuntimePlatform.IPhonePlayer;
            IAPHelper.RestorePurchases();
            Application.platform = RuntimePlatform.LinuxPlayer;
            Assert.Contains("RestorePurchases continuing: False", Log);
            Assert.Equal("Restoring purchases failed.", Host.Find("BaseModalPopupUI/UIContainer/PnlPopupUI/TextDesc").GetComponent<TMPro.TMP_Text>().text);
        }

        [Fact]
        public void RewardedAdFailsUnfilledRewardsAFrameAfterClosingAndFailsWhenClosedEarly()
        {
            var host = Start();
            int success = 0, fail = 0;
            var request = new RequestAdsCommand { CallbackOnSuccess = () => success++, CallbackOnFail = () => fail++ };
            var statuses = Record<GameStatusChangedEvent>();
            // An unfilled ad calls the fail callback at once.
            uFrameKernel.EventAggregator.Publish(request);
            Assert.Equal((0, 1), (success, fail));
            StandInAds.Fill();
            // A filled ad delays success until the next frame, and the status passes through Ads
            // back to Normal.
            uFrameKernel.EventAggregator.Publish(request);
            Assert.Equal((0, 1), (success, fail));
            host.Run("frame");
            Assert.Equal((1, 1), (success, fail));
            Assert.Equal(new[] { GameStatus.Ads, GameStatus.Normal }, statuses.Select(s => s.Status));
            // Fill(false) covers the case the test name calls closed early: after a frame only the
            // fail count rises.
            StandInAds.Fill(false);
            uFrameKernel.EventAggregator.Publish(request);
            host.Run("frame");
            Assert.Equal((1, 2), (success, fail));
        }

        [Fact]
        public void AnalyticsLogsQuestEndsHintUsesAndPurchasesTwice()
        {
            var host = Start();
            host.Run("publish AnalyticsQuestEndEvent {\"EventID\":\"q12\"}");
            host.Run("publish AnalyticsHintUseEvent {\"EventID\":\"q12\"}");
            // One purchase event is logged twice with the same parameters, once as
            // custom_in_app_purchase and once under the product id.
            host.Run("publish AnalyticsIAPPurchaseEvent {\"EventID\":\"q12\",\"ProductID\":\"" + Story + "\",\"EndingCount\":2}");
            Assert.Contains("Analytics event q12_end\n", Log);
            Assert.Contains("Analytics event hint_use event_full_id=q12\n", Log);
            var parameters = " product_id=" + Story + " event_id=q12 ending_count=2\n";
            Assert.Contains("Analytics event custom_in_app_purchase" + parameters, Log);
            Assert.Contains("Analytics event " + Story + parameters, Log);
        }
    }
}
