/*
 * Debug panel with four buttons. One publishes a save-all command, one resets and then reloads all
 * game data, and two clear currency or the saved product list held in EncryptedStorage. Bind wires
 * each button to its handler after the base bindings are set up.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using UniRx;
using uFrame.ECS;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Commands;
using uFrame.MVVM.Events;
using uFrame.MVVM.Services;
using uFrame.MVVM.Views;
using UnityEngine.Serialization;
using uFrame.MVVM.ViewModels;
using uFrame.ECS.Models;
using System.Runtime.CompilerServices;
using uFrame.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;

namespace Welravia {
    public class DataDebugUIView : DataDebugUIViewBase {
        public Button btnGameDataSave;
        public Button btnGameDataReset;
        public Button btnCurrencyReset;
        public Button btnAllSavedProductInEncryptedStorageReset;

        public override void Bind()
		{
            base.Bind();

            this.BindButtonToHandler(btnGameDataSave, OnGameDataSaveClicked);
            this.BindButtonToHandler(btnGameDataReset, OnGameDataResetClicked);
            this.BindButtonToHandler(btnCurrencyReset, OnCurrencyResetClicked);
            this.BindButtonToHandler(btnAllSavedProductInEncryptedStorageReset, OnAllSavedProductInEncryptedStorageResetClicked);
        }

        void OnGameDataSaveClicked()
		{
            Publish((SaveAllDataCommand)default);
		}

        void OnGameDataResetClicked()
		{
            // Reset is published with DebugMode set, then a load is published right after. That
            // order makes the load follow the reset within the same click.
            Publish(new ResetAllDataCommand() { DebugMode = true });
            Publish((LoadAllDataCommand)default);
        }

        void OnCurrencyResetClicked()
		{
            EncryptedStorage.ResetCurrency();
		}

        void OnAllSavedProductInEncryptedStorageResetClicked()
		{
            EncryptedStorage.ResetAllSavedProductList();
        }
    }
}
