/*
 * Tests the generated data layer over the "gde_data" file. It checks that record objects read
 * their values from the file, that changes survive a simulated restart, that Reset methods drop
 * stored overrides, that clones get keys of their own, and how the schema key lists behave. The
 * constructor runs Init before every test. NewStart stands in for a restart, so only values that
 * were actually written to the store still show up after it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameDataEditor;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class GameDataTests : EngineTest
    {
        /// <summary>
        /// A failed load of the data file stops each test here, before any record is built.
        /// </summary>
        public GameDataTests() { Assert.True(GDEDataManager.Init("gde_data")); }

        /// <summary>
        /// The order matters: Save first, so values held in memory reach PlayerPrefs. Reload then
        /// rereads PlayerPrefs, and Init after it makes the manager start from the reloaded values.
        /// </summary>
        static void NewStart() { GDEDataManager.Save(); PlayerPrefs.Reload(); GDEDataManager.Init("gde_data"); }

        [Fact]
        public void RecordsReadTheFileKeepChangesResetAndClone()
        {
            // The generated constant and the literal "Local_Close" name the same item. A record
            // built from either one reads the same stored value.
            var close = new GDEGame_LocalizedTextData(GDEItemKeys.Game_LocalizedText_Local_Close);
            Assert.Equal("Close", close.en);
            // Assigning a string field stores it at once. That is why a new record built after the
            // restart reads "Shut" rather than the file's "Close".
            close.en = "Shut";
            NewStart();
            Assert.Equal("Shut", new GDEGame_LocalizedTextData("Local_Close").en);

            // The deep clone gets its own key. Setting clone.en therefore leaves the original item
            // alone, and Reset_en brings back the file value for the original only.
            var clone = close.DeepClone();
            clone.en = "Clone";
            close.Reset_en();
            Assert.Equal(new[] { "Close", "Clone" }, new[] { new GDEGame_LocalizedTextData("Local_Close").en, new GDEGame_LocalizedTextData(clone.Key).en });
            var dict = clone.SaveToDict();
            // SaveToDict writes the schema name under "_gdeSchema" next to the fields. This item's
            // ko field also holds "Close", and the dictionary has six entries in all.
            Assert.Equal(new object[] { "Game_LocalizedText", "Close", "Clone" }, new[] { dict["_gdeSchema"], dict["ko"], dict["en"] });
            Assert.Equal(6, dict.Count);

            // List fields behave differently from strings. Assigning en does not store anything,
            // so a new record still reads null. Set_en stores the list as it stands, which is why
            // "c", added afterwards, is missing after the restart.
            var list = new GDEGame_LocalizedTextListData("Credits");
            list.en = new List<string> { "a", "b" };
            Assert.Null(new GDEGame_LocalizedTextListData("Credits").en);
            list.Set_en();
            list.en.Add("c");
            NewStart();
            Assert.Equal(new[] { "a", "b" }, new GDEGame_LocalizedTextListData("Credits").en);
        }

        [Fact]
        public void SavedDataWinsOverFileDataUntilReset()
        {
            // A value set through the manager by key and field name overrides the file's value for
            // any record built afterwards.
            GDEDataManager.SetInt("IAP_Quest_18", "purchaseCost", 99);
            var quest = new GDEGame_NonConsumableIAPProductData("IAP_Quest_18");
            Assert.Equal(new object[] { 99, "IAP_Quest_18" }, new object[] { quest.purchaseCost, quest.productID });
            quest.productID = "Other";
            // Reset_productID restores only that one field, so purchaseCost keeps the override of
            // 99.
            quest.Reset_productID();
            Assert.Equal(new object[] { 99, "IAP_Quest_18" }, new object[] { quest.purchaseCost, quest.productID });
            quest.productID = "Other";
            // ResetAll drops every override. The file value of 30 then shows both in a new record
            // and in the existing object.
            quest.ResetAll();
            Assert.Equal(30, new GDEGame_NonConsumableIAPProductData("IAP_Quest_18").purchaseCost);
            Assert.Equal(30, quest.purchaseCost);

            // A bool field is stored on assignment, just like a string field.
            var illust = new GDEGame_IllustDataData("Illust_New");
            illust.isUnlocked = true;
            NewStart();
            Assert.True(new GDEGame_IllustDataData("Illust_New").isUnlocked);

            // The schema lists hold the file's items plus those made since the last Init.
            var reward = new GDEGame_NonRepeatableRewardProductData("NR_Reward_Review").ShallowClone();
            // The clone's key comes after the file's own item. Init clears it again, and an
            // unknown schema name makes the call return false.
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_NonRepeatableRewardProduct, out var keys);
            Assert.Equal(new[] { "NR_Reward_Review", reward.Key }, keys);
            GDEDataManager.Init("gde_data");
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_NonRepeatableRewardProduct, out keys);
            Assert.Equal(new[] { "NR_Reward_Review" }, keys);
            Assert.False(GDEDataManager.GetAllDataKeysBySchema("Game_None", out keys));
        }

        [Fact]
        public void DataFileHoldsEveryNamedItemInItsSchema()
        {
            // Each public constant in GDEItemKeys must be a key found in the file. Its field name
            // must equal schema plus "_" plus key; for example, Game_LocalizedText_Local_Close
            // means schema Game_LocalizedText and key Local_Close.
            foreach (var field in typeof(GDEItemKeys).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var key = (string)field.GetRawConstantValue();
                Assert.True(GDEDataManager.Get(key, out var dict), key);
                Assert.Equal(field.Name, dict["_gdeSchema"] + "_" + key);
            }
            GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.Game_NonConsumableIAPProduct, out var products);
            var ids = products.Select(k => new GDEGame_NonConsumableIAPProductData(k).productID);
            // Range(18, 12) gives quests 18 to 29. Together with six illusts and three packages,
            // that is 21 product IDs. Both sides are sorted, so only the set and the number of
            // duplicates count.
            var named = Enumerable.Range(18, 12).Select(i => "IAP_Quest_" + i)
                .Concat(new[] { 0, 1, 2, 4, 5, 6 }.Select(i => "IAP_Illust_" + i))
                .Concat(new[] { "IAP_Package_1", "IAP_Package_1_DC", "IAP_Package_Story" });
            Assert.Equal(named.OrderBy(s => s), ids.OrderBy(s => s));
        }
    }
}
