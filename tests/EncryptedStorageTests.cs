/*
 * Checks the encrypted store of crowns, purchased products, one-time rewards and dates, which is
 * kept in PlayerPrefs. The constructor starts the engine and records currency-changed and reset
 * events in events, so tests can count which changes raised one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class EncryptedStorageTests : EngineTest
    {
        /// <summary>
        /// Filled by the subscriptions in the constructor, in arrival order.
        /// </summary>
        readonly List<object> events = new List<object>();

        public EncryptedStorageTests()
        {
            Start();
            uFrameKernel.EventAggregator.GetEvent<EncryptedStorage.CurrencyChangedEvent>().Subscribe(e => events.Add(e));
            uFrameKernel.EventAggregator.GetEvent<EncryptedStorage.EncryptedStorageResetedEvent>().Subscribe(e => events.Add(e));
        }

        [Fact]
        public void CrownsAddRefuseAndSurviveANewStart()
        {
            Assert.Equal(0, EncryptedStorage.GetCurrency());
            // Adding 50 raises one event, and adding 0 succeeds without one. A negative amount and
            // a decrease below zero (60 from 50) are refused and leave the balance at 50.
            Assert.True(EncryptedStorage.IncreaseCurrency(50));
            Assert.Single(events);
            Assert.True(EncryptedStorage.IncreaseCurrency(0));
            Assert.Single(events);
            Assert.False(EncryptedStorage.IncreaseCurrency(-1));
            Assert.False(EncryptedStorage.DecreaseCurrency(60));
            Assert.Equal(50, EncryptedStorage.GetCurrency());
            // A cost is payable up to the balance inclusive: 50 is payable, 51 is not.
            Assert.True(EncryptedStorage.IsCurrencyPayble(50));
            Assert.False(EncryptedStorage.IsCurrencyPayble(51));
            Assert.True(EncryptedStorage.DecreaseCurrency(20));
            // Rereading PlayerPrefs shows the balance of 30 was written to storage, not just held
            // in memory.
            PlayerPrefs.Reload();
            Assert.Equal(30, EncryptedStorage.GetCurrency());
            EncryptedStorage.ResetCurrency();
            Assert.Equal(0, EncryptedStorage.GetCurrency());
        }

        [Fact]
        public void ProductsAreChargedOnceAndMergedFree()
        {
            EncryptedStorage.IncreaseCurrency(100);
            // Buying twice charges the cost once, leaving 100 minus the cost.
            int cost = EncryptedStorage.GetNCIAPProductInfo("IAP_Quest_18").purchaseCost;
            EncryptedStorage.PurchaseNCIAPProduct("IAP_Quest_18");
            EncryptedStorage.PurchaseNCIAPProduct("IAP_Quest_18");
            Assert.Equal(100 - cost, EncryptedStorage.GetCurrency());
            Assert.True(EncryptedStorage.IsNCIAPProductPurchased("IAP_Quest_18"));
            Assert.False(EncryptedStorage.DoesNCIAPProductExists("Unknown"));
            Assert.Null(EncryptedStorage.GetNCIAPProductInfo("Unknown"));

            // The merge takes slash-separated ids, keeps the known ones, drops Unknown and charges
            // nothing.
            EncryptedStorage.MergeWithPurchasedNCIAPProduct("/IAP_Quest_18/IAP_Quest_19/Unknown");
            Assert.Equal("/IAP_Quest_18/IAP_Quest_19", EncryptedStorage.GetPurchasedNCIAPProductList());
            Assert.Equal(100 - cost, EncryptedStorage.GetCurrency());
            // An empty list is only logged.
            EncryptedStorage.MergeWithPurchasedNCIAPProduct("");
            Assert.Contains("targetProductIDList is null or empty", Log);

            // A product id that is a prefix of a listed one is not listed itself.
            EncryptedStorage.MergeWithPurchasedNCIAPProduct("/IAP_Package_1_DC");
            Assert.False(EncryptedStorage.IsNCIAPProductPurchased("IAP_Package_1"));
        }

        [Fact]
        public void OneTimeRewardsPayOnce()
        {
            // Received twice, paid once.
            EncryptedStorage.ReceiveNonRepeatableProductReward("NR_Reward_Review");
            EncryptedStorage.ReceiveNonRepeatableProductReward("NR_Reward_Review");
            int reward = EncryptedStorage.GetNRRewardProductInfo("NR_Reward_Review").rewardCrown;
            Assert.Equal(reward, EncryptedStorage.GetCurrency());
            Assert.True(EncryptedStorage.DidReceiveNRRewardProduct("NR_Reward_Review"));
            EncryptedStorage.ResetAllSavedProductList();
            // Merging after a reset restores the received flag without paying the reward again.
            EncryptedStorage.MergeWithNRRewardedProduct("/NR_Reward_Review");
            Assert.True(EncryptedStorage.DidReceiveNRRewardProduct("NR_Reward_Review"));
            Assert.Equal(reward, EncryptedStorage.GetCurrency());
        }

        [Fact]
        public void DatesRoundTripAndResetClearsListsButKeepsCrowns()
        {
            var when = new DateTime(2026, 12, 1, 10, 30, 0);
            var culture = CultureInfo.CurrentCulture;
            // The value is written under one culture and read under another. The equal result
            // shows the stored form does not depend on the current culture, which is restored
            // afterwards.
            CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
            EncryptedStorage.SetDateTime("Key_LastWatchAdsDate", when);
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Assert.Equal(when, EncryptedStorage.GetDateTime("Key_LastWatchAdsDate"));
            CultureInfo.CurrentCulture = culture;
            // A missing key reads as DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, EncryptedStorage.GetDateTime("Key_Missing"));

            EncryptedStorage.IncreaseCurrency(40);
            EncryptedStorage.PurchaseNCIAPProduct("IAP_Illust_0");
            events.Clear();
            // The reset clears the product list and both date keys but keeps the crowns. It raises
            // the reset event alone, with no currency event.
            EncryptedStorage.ResetAllSavedProductList();
            Assert.Equal("", EncryptedStorage.GetPurchasedNCIAPProductList());
            Assert.Equal(DateTime.MinValue, EncryptedStorage.GetDateTime("Key_LastWatchAdsDate"));
            Assert.Equal(DateTime.MinValue, EncryptedStorage.GetDateTime("Key_FirstPlayDate"));
            Assert.True(EncryptedStorage.GetCurrency() > 0);
            Assert.IsType<EncryptedStorage.EncryptedStorageResetedEvent>(Assert.Single(events));
        }
    }
}
