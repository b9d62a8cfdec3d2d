/*
 * Gathers the game data's item keys as string constants, grouped under comments by schema, so that
 * code names an item by a compile-time constant instead of a typed literal. Each constant's name
 * is the schema name, an underscore and the key, and its value is the key alone. For example,
 * Game_Promotion_Promotion_AllInOnePackage holds "Promotion_AllInOnePackage". The class has no
 * logic and no state.
 */
using System.Collections.Generic;
using System;





namespace GameDataEditor {
    /// <summary>
    /// The item keys of the game data, one constant an item, named schema then item key.
    /// </summary>
    public static class GDEItemKeys {
        
        // Game_LocalizedText
        public const string Game_LocalizedText_Local_AdditionalCases = "Local_AdditionalCases";
        /// <summary>
        /// Being const, each value is copied at compile time into the code that uses it, so a
        /// changed value reaches another assembly only when that assembly is rebuilt.
        /// </summary>
        public const string Game_LocalizedText_Local_AdditionalCasesWillBeReset = "Local_AdditionalCasesWillBeReset";
        public const string Game_LocalizedText_Local_Cancel = "Local_Cancel";
        public const string Game_LocalizedText_Local_Close = "Local_Close";
        public const string Game_LocalizedText_Local_Confirm = "Local_Confirm";
        public const string Game_LocalizedText_Local_Continue = "Local_Continue";
        public const string Game_LocalizedText_Local_DataReset = "Local_DataReset";
        public const string Game_LocalizedText_Local_Guide = "Local_Guide";
        public const string Game_LocalizedText_Local_InternetConnectionFailed = "Local_InternetConnectionFailed";
        public const string Game_LocalizedText_Local_Move = "Local_Move";
        public const string Game_LocalizedText_Local_NotEnoughCrowns = "Local_NotEnoughCrowns";
        public const string Game_LocalizedText_Local_NotEnoughCrowns_Description = "Local_NotEnoughCrowns_Description";
        /// <summary>
        /// Some texts come as a pair of separate items, a title key and a key with "_Description"
        /// added, such as Local_QuitGame and Local_QuitGame_Description; each is looked up on its
        /// own.
        /// </summary>
        public const string Game_LocalizedText_Local_Notification = "Local_Notification";
        public const string Game_LocalizedText_Local_QuitGame = "Local_QuitGame";
        public const string Game_LocalizedText_Local_QuitGame_Description = "Local_QuitGame_Description";
        public const string Game_LocalizedText_Local_ResetData = "Local_ResetData";
        public const string Game_LocalizedText_Local_ResetData_Description = "Local_ResetData_Description";
        public const string Game_LocalizedText_Local_RestorePurchase = "Local_RestorePurchase";
        public const string Game_LocalizedText_Local_RestorePurchaseFailed = "Local_RestorePurchaseFailed";
        public const string Game_LocalizedText_Local_RestorePurchaseSuccessed = "Local_RestorePurchaseSuccessed";
        public const string Game_LocalizedText_Local_RestorePurchase_Description = "Local_RestorePurchase_Description";
        public const string Game_LocalizedText_Local_SystemMessage_AllDataResetDone = "Local_SystemMessage_AllDataResetDone";
        public const string Game_LocalizedText_Local_Timeline_CanPurchaseItInTimeline_Description = "Local_Timeline_CanPurchaseItInTimeline_Description";
        public const string Game_LocalizedText_Local_ToMainMenu_Description = "Local_ToMainMenu_Description";
        public const string Game_LocalizedText_Local_UI_Shop_Popup_Ads_Info = "Local_UI_Shop_Popup_Ads_Info";
        public const string Game_LocalizedText_Local_Warning = "Local_Warning";
        public const string Game_LocalizedText_Local_vStart = "Local_vStart";
        
        // Game_Promotion
        public const string Game_Promotion_Promotion_AllInOnePackage = "Promotion_AllInOnePackage";
        
        // Game_RepeatableRewardProduct
        public const string Game_RepeatableRewardProduct_R_Reward_Ads = "R_Reward_Ads";
        
        // Game_SaveData
        public const string Game_SaveData_SaveData = "SaveData";
        
        // Game_Sprite
        public const string Game_Sprite_Sprite_TriggerIcon_Direction = "Sprite_TriggerIcon_Direction";
        /// <summary>
        /// The doubled word in these names comes from the schema name Game_Sprite followed by a key
        /// that itself starts with "Sprite_".
        /// </summary>
        public const string Game_Sprite_Sprite_TriggerIcon_Quest = "Sprite_TriggerIcon_Quest";
        public const string Game_Sprite_Sprite_TriggerIcon_SpeechBallon_Direction = "Sprite_TriggerIcon_SpeechBallon_Direction";
        public const string Game_Sprite_Sprite_TriggerIcon_SpeechBallon_Quest = "Sprite_TriggerIcon_SpeechBallon_Quest";
        public const string Game_Sprite_Sprite_UI_QuestPopup_BookFullFirst = "Sprite_UI_QuestPopup_BookFullFirst";
        /// <summary>
        /// This "_zhchs" key is a separate item from the one above it with the same stem; nothing
        /// in this class chooses between the two.
        /// </summary>
        public const string Game_Sprite_Sprite_UI_QuestPopup_BookFullFirst_zhchs = "Sprite_UI_QuestPopup_BookFullFirst_zhchs";
        public const string Game_Sprite_Sprite_UI_QuestPopup_BookFullIntermediate = "Sprite_UI_QuestPopup_BookFullIntermediate";
        public const string Game_Sprite_Sprite_UI_QuestPopup_BookFullLast = "Sprite_UI_QuestPopup_BookFullLast";
        
        // Game_StoreProduct
        public const string Game_StoreProduct_StoreProduct_AllinonePackage = "StoreProduct_AllinonePackage";
        /// <summary>
        /// These keys name Game_StoreProduct records, the schema that GDEGame_StoreProductData
        /// writes as its "_gdeSchema" tag. Each value must match the record's key character for
        /// character, since keys are compared as text.
        /// </summary>
        public const string Game_StoreProduct_StoreProduct_CurrnecyTier1 = "StoreProduct_CurrnecyTier1";
        public const string Game_StoreProduct_StoreProduct_CurrnecyTier2 = "StoreProduct_CurrnecyTier2";
        public const string Game_StoreProduct_StoreProduct_StoryPackage = "StoreProduct_StoryPackage";
        
    }
}
