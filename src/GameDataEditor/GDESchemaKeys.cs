using System.Collections.Generic;
using System;





namespace GameDataEditor {
    /// <summary>
    /// The schema names of the game data, as each record's "_gdeSchema" tag gives them.
    /// </summary>
    public static class GDESchemaKeys {
        
        public const string Game_CrownEvent = "Game_CrownEvent";
        public const string Game_NonConsumableIAPProduct = "Game_NonConsumableIAPProduct";
        public const string Game_NonRepeatableRewardProduct = "Game_NonRepeatableRewardProduct";
        public const string Game_Promotion = "Game_Promotion";
        
    }
}
