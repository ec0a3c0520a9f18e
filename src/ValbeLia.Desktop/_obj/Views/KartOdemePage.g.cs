#pragma warning disable 1591

namespace ValbeLia.Desktop.Views
{
    public sealed partial class KartOdemePage : global::Microsoft.UI.Xaml.Controls.Page, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class KartOdemePage_obj1_Bindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector, IKartOdemePage_Bindings
        {
            private void Update_ValbeLia_Desktop_X_M_BoolToVis_2773927811(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31) | (1 << 30))) != 0)
                {
                    this.PendingFunctionBindings[
                        "ValbeLia_Desktop_X_M_BoolToVis_2773927811"] = 
                            Invoke_ValbeLia_Desktop_X_M_BoolToVis_2773927811;
                }
            }

            private void Update_ViewModel_OdemeHesabiSeciciUnvan(global::System.String obj, int phase)
            {
                if (obj != default)
                {
                    Update_ValbeLia_Desktop_X_M_MetinToVis_2949376891(phase);
                }

                if ((phase & ((1 << 0) | (1 << 31) | (1 << 30))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj89, obj, null);
                }
            }

            private void Update_ValbeLia_Desktop_X_M_MetinToVis_2949376891(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31) | (1 << 30))) != 0)
                {
                    this.PendingFunctionBindings[
                        "ValbeLia_Desktop_X_M_MetinToVis_2949376891"] = 
                            Invoke_ValbeLia_Desktop_X_M_MetinToVis_2949376891;
                }
            }

            private void Update_ViewModel_OdemeHesaplari(BulkObservableCollection<global::ValbeLia.Desktop.ViewModels.OdemeHesabiSatir> obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ItemsControl_ItemsSource(this.obj90, obj, null);
                }
            }

            private void Update_ViewModel_OdemeCariBakiye(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31) | (1 << 30))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj98, obj, null);
                }
            }

            private void Update_ViewModel_OdemeCariDurum(global::ValbeLia.Core.Models.BakiyeDurumu obj, int phase)
            {
                Update_ValbeLia_Desktop_X_M_BakiyeTutarBrush_823555509(phase);
            }

            private void Update_ValbeLia_Desktop_X_M_BakiyeTutarBrush_823555509(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31) | (1 << 30))) != 0)
                {
                    this.PendingFunctionBindings[
                        "ValbeLia_Desktop_X_M_BakiyeTutarBrush_823555509"] = 
                            Invoke_ValbeLia_Desktop_X_M_BakiyeTutarBrush_823555509;
                }
            }

            private void Update_ViewModel_OdemeCariDurumMetni(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31) | (1 << 30))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj99, obj, null);
                }
            }

            private void Update_ViewModel_OdemeCariKod(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31) | (1 << 30))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj100, obj, null);
                }
            }

            private void Update_ViewModel_OdemeCariUnvan(global::System.String obj, int phase)
            {
                if (obj != default)
                {
                    Update_ValbeLia_Desktop_X_M_MetinToVis_1932326562(phase);
                }

                if ((phase & ((1 << 0) | (1 << 31) | (1 << 30))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj101, obj, null);
                }
            }

            private void Update_ValbeLia_Desktop_X_M_MetinToVis_1932326562(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31) | (1 << 30))) != 0)
                {
                    this.PendingFunctionBindings[
                        "ValbeLia_Desktop_X_M_MetinToVis_1932326562"] = 
                            Invoke_ValbeLia_Desktop_X_M_MetinToVis_1932326562;
                }
            }

            private void Update_ViewModel_HesapAdimiTamam(global::System.Boolean obj, int phase)
            {
                Update_ValbeLia_Desktop_X_M_AdimZemin_2971425532(phase);
                Update_ValbeLia_Desktop_X_M_AdimYazi_2971425532(phase);
                Update_ValbeLia_Desktop_X_M_TersBoolToVis_2971425532(phase);
                Update_ValbeLia_Desktop_X_M_BoolToVis_2971425532(phase);
            }

            private void Update_ValbeLia_Desktop_X_M_AdimZemin_2971425532(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31) | (1 << 30))) != 0)
                {
                    this.PendingFunctionBindings[
                        "ValbeLia_Desktop_X_M_AdimZemin_2971425532"] = 
                            Invoke_ValbeLia_Desktop_X_M_AdimZemin_2971425532;
                }
            }

            private void Update_ViewModel_AdimHesapNo(global::System.String obj, int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31))) != 0)
                {
                    XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(this.obj103, obj, null);
                }
            }

            private void Update_ValbeLia_Desktop_X_M_AdimYazi_2971425532(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31) | (1 << 30))) != 0)
                {
                    this.PendingFunctionBindings[
                        "ValbeLia_Desktop_X_M_AdimYazi_2971425532"] = 
                            Invoke_ValbeLia_Desktop_X_M_AdimYazi_2971425532;
                }

                if ((phase & ((1 << 0) | (1 << 31) | (1 << 30))) != 0)
                {
                    this.PendingFunctionBindings[
                        "ValbeLia_Desktop_X_M_AdimYazi_2971425532"] = 
                            Invoke_ValbeLia_Desktop_X_M_AdimYazi_2971425532;
                }
            }

            private void Update_ValbeLia_Desktop_X_M_TersBoolToVis_2971425532(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31) | (1 << 30))) != 0)
                {
                    this.PendingFunctionBindings[
                        "ValbeLia_Desktop_X_M_TersBoolToVis_2971425532"] = 
                            Invoke_ValbeLia_Desktop_X_M_TersBoolToVis_2971425532;
                }
            }

            private void Update_ValbeLia_Desktop_X_M_BoolToVis_2971425532(int phase)
            {
                if ((phase & ((1 << 0) | (1 << 31) | (1 << 30))) != 0)
                {
                    this.PendingFunctionBindings[
                        "ValbeLia_Desktop_X_M_BoolToVis_2971425532"] = 
                            Invoke_ValbeLia_Desktop_X_M_BoolToVis_2971425532;
                }
            }

            private void UpdateTwoWay_70_Password()
            {
                if (this.initialized && this.dataRoot != default && this.dataRoot.ViewModel is not null)
                {
                    this.dataRoot.ViewModel.Cvv = this.obj70.Password;
                }
            }

            private void UpdateTwoWay_72_Text()
            {
                if (this.initialized && this.dataRoot != default && this.dataRoot.ViewModel is not null)
                {
                    this.dataRoot.ViewModel.Skt = this.obj72.Text;
                }
            }

            private void UpdateTwoWay_74_Text()
            {
                if (this.initialized && this.dataRoot != default && this.dataRoot.ViewModel is not null)
                {
                    this.dataRoot.ViewModel.KartNo = this.obj74.Text;
                }
            }

            private void UpdateTwoWay_79_Text()
            {
                if (this.initialized && this.dataRoot != default && this.dataRoot.ViewModel is not null)
                {
                    this.dataRoot.ViewModel.KartSahibi = this.obj79.Text;
                }
            }

            private void UpdateTwoWay_82_Text()
            {
                if (this.initialized && this.dataRoot != default && this.dataRoot.ViewModel is not null)
                {
                    this.dataRoot.ViewModel.Tutar = this.obj82.Text;
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private partial class KartOdemePage_obj1_BindingsTracking
            {
                private global::System.WeakReference<KartOdemePage_obj1_Bindings> weakRefToBindingObj; 
                private global::ValbeLia.Desktop.ViewModels.KartlarimViewModel cache_Kartlarim;
                private global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand cache_Kartlarim_TekrarDeneCommand;
                private BulkObservableCollection<global::ValbeLia.Desktop.ViewModels.KartOdemeSatir> cache_Kartlarim_Kayitlar;
                private global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel cache_ViewModel;
                private global::Microsoft.UI.Xaml.Controls.ScrollViewer cache_FormKaydirici;
                private long tokenDPC_FormKaydirici_ViewportWidth;

                public KartOdemePage_obj1_BindingsTracking(KartOdemePage_obj1_Bindings obj)
                {
                    weakRefToBindingObj = new global::System.WeakReference<KartOdemePage_obj1_Bindings>(obj);
                }

                public KartOdemePage_obj1_Bindings TryGetBindingObject()
                {
                    KartOdemePage_obj1_Bindings bindingObject = null;
                    if (weakRefToBindingObj != null)
                    {
                        weakRefToBindingObj.TryGetTarget(out bindingObject);
                        if (bindingObject == null)
                        {
                            weakRefToBindingObj = null;
                            ReleaseAllListeners();
                        }
                    }
                    return bindingObject;
                }

                public void ReleaseAllListeners()
                {
                    UpdateChildListeners_Kartlarim(null);
                    UpdateChildListeners_Kartlarim_TekrarDeneCommand(null);
                    UpdateChildListeners_Kartlarim_Kayitlar(null);
                    UpdateChildListeners_ViewModel(null);
                    UpdateChildListeners_FormKaydirici(null);
                }

                public void PropertyChanged_Kartlarim(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    var bindingObj = (global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings)TryGetBindingObject();
                    if (bindingObj != null)
                    {
                        string propName = e.PropertyName;
                        ValbeLia.Desktop.ViewModels.KartlarimViewModel vm_data_o = sender as ValbeLia.Desktop.ViewModels.KartlarimViewModel;
                        if (string.IsNullOrEmpty(propName))
                        {
                            if (vm_data_o != null)
                            {
                                bindingObj.Update_Kartlarim_HataMesaji(vm_data_o.HataMesaji, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                bindingObj.Update_Kartlarim_TekrarDeneCommand(vm_data_o.TekrarDeneCommand, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                bindingObj.Update_Kartlarim_HataKodu(vm_data_o.HataKodu, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                bindingObj.Update_Kartlarim_Kayitlar(vm_data_o.Kayitlar, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                bindingObj.Update_Kartlarim_IsLoading(vm_data_o.IsLoading, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                bindingObj.Update_Kartlarim_BosBaslik(vm_data_o.BosBaslik, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                bindingObj.Update_Kartlarim_BosAciklama(vm_data_o.BosAciklama, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                bindingObj.Update_Kartlarim_NakitSecili(vm_data_o.NakitSecili, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                bindingObj.Update_Kartlarim_KartSecili(vm_data_o.KartSecili, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                bindingObj.Update_Kartlarim_CekSecili(vm_data_o.CekSecili, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                bindingObj.Update_Kartlarim_SenetSecili(vm_data_o.SenetSecili, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                            }
                        }
                        else
                        {
                            switch (propName)
                            {
                                case "HataMesaji":
                                    if (vm_data_o != null)
                                    {
                                        bindingObj.Update_Kartlarim_HataMesaji(vm_data_o.HataMesaji, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                    }
                                    break;
                                case "TekrarDeneCommand":
                                    if (vm_data_o != null)
                                    {
                                        bindingObj.Update_Kartlarim_TekrarDeneCommand(vm_data_o.TekrarDeneCommand, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                    }
                                    break;
                                case "HataKodu":
                                    if (vm_data_o != null)
                                    {
                                        bindingObj.Update_Kartlarim_HataKodu(vm_data_o.HataKodu, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                    }
                                    break;
                                case "Kayitlar":
                                    if (vm_data_o != null)
                                    {
                                        bindingObj.Update_Kartlarim_Kayitlar(vm_data_o.Kayitlar, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                    }
                                    break;
                                case "IsLoading":
                                    if (vm_data_o != null)
                                    {
                                        bindingObj.Update_Kartlarim_IsLoading(vm_data_o.IsLoading, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                    }
                                    break;
                                case "BosBaslik":
                                    if (vm_data_o != null)
                                    {
                                        bindingObj.Update_Kartlarim_BosBaslik(vm_data_o.BosBaslik, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                    }
                                    break;
                                case "BosAciklama":
                                    if (vm_data_o != null)
                                    {
                                        bindingObj.Update_Kartlarim_BosAciklama(vm_data_o.BosAciklama, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                    }
                                    break;
                                case "NakitSecili":
                                    if (vm_data_o != null)
                                    {
                                        bindingObj.Update_Kartlarim_NakitSecili(vm_data_o.NakitSecili, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                    }
                                    break;
                                case "KartSecili":
                                    if (vm_data_o != null)
                                    {
                                        bindingObj.Update_Kartlarim_KartSecili(vm_data_o.KartSecili, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                    }
                                    break;
                                case "CekSecili":
                                    if (vm_data_o != null)
                                    {
                                        bindingObj.Update_Kartlarim_CekSecili(vm_data_o.CekSecili, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                    }
                                    break;
                                case "SenetSecili":
                                    if (vm_data_o != null)
                                    {
                                        bindingObj.Update_Kartlarim_SenetSecili(vm_data_o.SenetSecili, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                    }
                                    break;
                            }
                        }

                        bindingObj.CompleteUpdate(global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                   }
                }

                public void UpdateChildListeners_Kartlarim(ValbeLia.Desktop.ViewModels.KartlarimViewModel obj)
                {
                    if ((object)obj != (object)cache_Kartlarim)
                    {
                        if ((object)cache_Kartlarim != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_Kartlarim).PropertyChanged -= PropertyChanged_Kartlarim;
                            cache_Kartlarim = null;
                        }
                        if ((object)obj != null)
                        {
                            cache_Kartlarim = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_Kartlarim;
                        }
                    }
                }

                public void PropertyChanged_Kartlarim_TekrarDeneCommand(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    var bindingObj = (global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings)TryGetBindingObject();
                    if (bindingObj != null)
                    {
                        string propName = e.PropertyName;
                        CommunityToolkit.Mvvm.Input.IAsyncRelayCommand vm_data_o = sender as CommunityToolkit.Mvvm.Input.IAsyncRelayCommand;
                        if (string.IsNullOrEmpty(propName))
                        {
                            if (vm_data_o != null)
                            {
                                bindingObj.Update_ValbeLia_Desktop_X_M_TekrarKomutu_438788059(global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                            }
                        }
                        else
                        {
                            switch (propName)
                            {
                                case "TekrarKomutu":
                                    if (vm_data_o != null)
                                    {
                                        bindingObj.Update_ValbeLia_Desktop_X_M_TekrarKomutu_438788059(global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                    }
                                    break;
                            }
                        }

                        bindingObj.CompleteUpdate(global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                   }
                }

                public void UpdateChildListeners_Kartlarim_TekrarDeneCommand(CommunityToolkit.Mvvm.Input.IAsyncRelayCommand obj)
                {
                    if ((object)obj != (object)cache_Kartlarim_TekrarDeneCommand)
                    {
                        if ((object)cache_Kartlarim_TekrarDeneCommand != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_Kartlarim_TekrarDeneCommand).PropertyChanged -= PropertyChanged_Kartlarim_TekrarDeneCommand;
                            cache_Kartlarim_TekrarDeneCommand = null;
                        }
                        if ((object)obj != null)
                        {
                            cache_Kartlarim_TekrarDeneCommand = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_Kartlarim_TekrarDeneCommand;
                        }
                    }
                }

                public void PropertyChanged_Kartlarim_Kayitlar(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    var bindingObj = (global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings)TryGetBindingObject();
                    if (bindingObj != null)
                    {
                        string propName = e.PropertyName;
                        BulkObservableCollection<ValbeLia.Desktop.ViewModels.KartOdemeSatir> vm_data_o = sender as BulkObservableCollection<ValbeLia.Desktop.ViewModels.KartOdemeSatir>;
                        if (string.IsNullOrEmpty(propName))
                        {
                            if (vm_data_o != null)
                            {
                                bindingObj.Update_Kartlarim_Kayitlar_Count(vm_data_o.Count, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                            }
                        }
                        else
                        {
                            switch (propName)
                            {
                                case "Count":
                                    if (vm_data_o != null)
                                    {
                                        bindingObj.Update_Kartlarim_Kayitlar_Count(vm_data_o.Count, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                                    }
                                    break;
                            }
                        }

                        bindingObj.CompleteUpdate(global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                   }
                }

                public void CollectionChanged_Kartlarim_Kayitlar(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
                {
                    var bindingObj = (global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings)TryGetBindingObject();
                    if (bindingObj != null)
                    {
                        BulkObservableCollection<ValbeLia.Desktop.ViewModels.KartOdemeSatir> observableData = sender as BulkObservableCollection<ValbeLia.Desktop.ViewModels.KartOdemeSatir>;
                        if (observableData != null)
                        {
                            bindingObj.Update_Kartlarim_Kayitlar_Count(observableData.Count, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                        }
                        bindingObj.CompleteUpdate(global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.DATA_CHANGED);
                    }
                }

                public void UpdateChildListeners_Kartlarim_Kayitlar(BulkObservableCollection<ValbeLia.Desktop.ViewModels.KartOdemeSatir> obj)
                {
                    if ((object)obj != (object)cache_Kartlarim_Kayitlar)
                    {
                        if (cache_Kartlarim_Kayitlar != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)cache_Kartlarim_Kayitlar).PropertyChanged -= PropertyChanged_Kartlarim_Kayitlar;
                            ((global::System.Collections.Specialized.INotifyCollectionChanged)cache_Kartlarim_Kayitlar).CollectionChanged -= CollectionChanged_Kartlarim_Kayitlar;
                            cache_Kartlarim_Kayitlar = null;
                        }
                        if (obj != null)
                        {
                            cache_Kartlarim_Kayitlar = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_Kartlarim_Kayitlar;
                            ((global::System.Collections.Specialized.INotifyCollectionChanged)obj).CollectionChanged += CollectionChanged_Kartlarim_Kayitlar;
                        }
                    }
                }
            }
        }
    }
}

#pragma warning restore 1591
