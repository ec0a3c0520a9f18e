#pragma warning disable 1591

namespace ValbeLia.Desktop.Views
{
    // KartOdemePage
    [global::WinRT.WinRTRuntimeClassName("Microsoft.UI.Xaml.IUIElementOverrides")]
    [global::WinRT.WinRTExposedType(typeof(global::WinRT.ValbeLia_DesktopVtableClasses.ValbeLia_Desktop_Views_KartOdemePageWinRTTypeDetails))]
    public sealed partial class KartOdemePage : global::Microsoft.UI.Xaml.Controls.Page, 
        global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        #pragma warning disable 8305
        #pragma warning disable CS0169
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::WinRT.WinRTRuntimeClassName("Microsoft.UI.Xaml.Markup.IComponentConnector")]
        [global::WinRT.WinRTExposedType(typeof(global::WinRT.ValbeLia_DesktopVtableClasses.ValbeLia_Desktop_Views_KartOdemePage_KartOdemePage_obj1_BindingsWinRTTypeDetails))]
        private partial class KartOdemePage_obj1_Bindings : global::Microsoft.UI.Xaml.Markup.IComponentConnector, IKartOdemePage_Bindings
        {
            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                    default:
                        break;
                    case 10:
                        this.obj10 = global::WinRT.CastExtensions.As<global::ValbeLia.Desktop.Controls.BayatVeriSeridi>(target);
                        break;
                    case 11:
                        this.obj11 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ProgressRing>(target);
                        break;
                    case 12:
                        this.obj12 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                        break;
                    case 13:
                        this.obj13 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                        break;
                    case 14:
                        this.obj14 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                        break;
                    case 15:
                        this.obj15 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
                        break;
                    case 25:
                        this.obj25 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 26:
                        this.obj26 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 27:
                        this.obj27 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 28:
                        this.obj28 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    case 29:
                        this.obj29 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton>(target);
                        break;
                    case 30:
                        this.obj30 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton>(target);
                        break;
                    case 31:
                        this.obj31 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton>(target);
                        break;
                    case 32:
                        this.obj32 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton>(target);
                        break;
                    case 33:
                        this.obj33 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                        break;
                    case 34:
                        this.obj34 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ProgressRing>(target);
                        break;
                    case 35:
                        this.obj35 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        break;
                    case 37:
                        this.obj37 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    case 38:
                        this.obj38 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    case 39:
                        this.obj39 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    case 40:
                        this.obj40 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.FontIcon>(target);
                        break;
                    case 41:
                        this.obj41 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 42:
                        this.obj42 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Image>(target);
                        break;
                    case 43:
                        this.obj43 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 44:
                        this.obj44 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        break;
                    case 45:
                        this.obj45 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                        break;
                    case 46:
                        this.obj46 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 47:
                        this.obj47 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 48:
                        this.obj48 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 49:
                        this.obj49 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 50:
                        this.obj50 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 51:
                        this.obj51 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 52:
                        this.obj52 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Image>(target);
                        break;
                    case 53:
                        this.obj53 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 54:
                        this.obj54 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 55:
                        this.obj55 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 56:
                        this.obj56 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Image>(target);
                        break;
                    case 57:
                        this.obj57 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 58:
                        this.obj58 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                        break;
                    case 59:
                        this.obj59 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    case 60:
                        this.obj60 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    case 61:
                        this.obj61 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 62:
                        this.obj62 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.InfoBar>(target);
                        break;
                    case 63:
                        this.obj63 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 64:
                        this.obj64 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>(target);
                        break;
                    case 65:
                        this.obj65 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 66:
                        this.obj66 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 67:
                        this.obj67 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 68:
                        this.obj68 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                        break;
                    case 69:
                        this.obj69 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 70:
                        this.obj70 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.PasswordBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_70(this.obj70);
                        break;
                    case 71:
                        this.obj71 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    case 72:
                        this.obj72 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_72(this.obj72);
                        break;
                    case 73:
                        this.obj73 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    case 74:
                        this.obj74 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_74(this.obj74);
                        break;
                    case 75:
                        this.obj75 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    case 76:
                        this.obj76 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    case 77:
                        this.obj77 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 78:
                        this.obj78 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.FontIcon>(target);
                        break;
                    case 79:
                        this.obj79 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_79(this.obj79);
                        break;
                    case 80:
                        this.obj80 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    case 81:
                        this.obj81 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Button>(target);
                        break;
                    case 82:
                        this.obj82 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBox>(target);
                        this.bindingsTracking.RegisterTwoWayListener_82(this.obj82);
                        break;
                    case 83:
                        this.obj83 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    case 84:
                        this.obj84 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    case 85:
                        this.obj85 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 86:
                        this.obj86 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.FontIcon>(target);
                        break;
                    case 87:
                        this.obj87 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.StackPanel>(target);
                        break;
                    case 88:
                        this.obj88 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.DropDownButton>(target);
                        break;
                    case 89:
                        this.obj89 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 90:
                        this.obj90 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
                        break;
                    case 98:
                        this.obj98 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 99:
                        this.obj99 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 100:
                        this.obj100 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 101:
                        this.obj101 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 102:
                        this.obj102 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Border>(target);
                        break;
                    case 103:
                        this.obj103 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.TextBlock>(target);
                        break;
                    case 104:
                        this.obj104 = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.FontIcon>(target);
                        break;
                    case 16:
                    case 17:
                    case 18:
                    case 19:
                    case 20:
                    case 21:
                    case 22:
                    case 23:
                    case 24:
                    case 36:
                    case 91:
                    case 92:
                    case 93:
                    case 94:
                    case 95:
                    case 96:
                    case 97:
                        break;
                }
            }
            
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
                return returnValue;
            }
            public void Initialize()
            {
                if (!this.initialized)
                {
                    this.Update();
                }
            }
            public void Update()
            {
                this.Update_(this.dataRoot, NOT_PHASED);
                this.initialized = true;
            }
            
            public void StopTracking()
            {
                this.bindingsTracking.ReleaseAllListeners();
                this.initialized = false;
            }
            public void DisconnectUnloadedObject(int connectionId)
            {
                throw new global::System.ArgumentException("No unloadable elements to disconnect.");
            }
            public bool SetDataRoot(object newDataRoot)
            {
                this.bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    this.dataRoot = global::WinRT.CastExtensions.As<global::ValbeLia.Desktop.Views.KartOdemePage>(newDataRoot);
                    return true;
                }
                return false;
            }
            public void Activated(object obj, global::Microsoft.UI.Xaml.WindowActivatedEventArgs data)
            {
                this.Initialize();
            }
            
            public void Loading(global::Microsoft.UI.Xaml.FrameworkElement src, object data)
            {
                this.Initialize();
            }
            
            private bool TryGet_Kartlarim_TekrarDeneCommand(out global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand val)
            {
                global::ValbeLia.Desktop.ViewModels.KartlarimViewModel __w;
                if (TryGet_Kartlarim(out __w) && (__w is not null) )
                {
                    val = __w.TekrarDeneCommand;
                    return true;
                }
                val = default(global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand);
                return false;
            }
            
            private bool TryGet_Kartlarim(out global::ValbeLia.Desktop.ViewModels.KartlarimViewModel val)
            {
                global::ValbeLia.Desktop.Views.KartOdemePage __w;
                if (TryGet_(out __w) && (__w is not null) )
                {
                    val = __w.Kartlarim;
                    return true;
                }
                val = default(global::ValbeLia.Desktop.ViewModels.KartlarimViewModel);
                return false;
            }
            
            private bool TryGet_(out global::ValbeLia.Desktop.Views.KartOdemePage val)
            {
                val = this.dataRoot;
                return true;
            }
            
            private bool TryGet_Kartlarim_HataKodu(out global::System.Nullable<int> val)
            {
                global::ValbeLia.Desktop.ViewModels.KartlarimViewModel __w;
                if (TryGet_Kartlarim(out __w) && (__w is not null) )
                {
                    val = __w.HataKodu;
                    return true;
                }
                val = default(global::System.Nullable<int>);
                return false;
            }
            
            private bool TryGet_Kartlarim_HataMesaji(out string val)
            {
                global::ValbeLia.Desktop.ViewModels.KartlarimViewModel __w;
                if (TryGet_Kartlarim(out __w) && (__w is not null) )
                {
                    val = __w.HataMesaji;
                    return true;
                }
                val = default(string);
                return false;
            }
            
            private bool TryGet_Kartlarim_Kayitlar_Count(out int val)
            {
                BulkObservableCollection<global::ValbeLia.Desktop.ViewModels.KartOdemeSatir> __w;
                if (TryGet_Kartlarim_Kayitlar(out __w) && (__w is not null) )
                {
                    val = __w.Count;
                    return true;
                }
                val = default(int);
                return false;
            }
            
            private bool TryGet_Kartlarim_Kayitlar(out BulkObservableCollection<global::ValbeLia.Desktop.ViewModels.KartOdemeSatir> val)
            {
                global::ValbeLia.Desktop.ViewModels.KartlarimViewModel __w;
                if (TryGet_Kartlarim(out __w) && (__w is not null) )
                {
                    val = __w.Kayitlar;
                    return true;
                }
                val = default(BulkObservableCollection<global::ValbeLia.Desktop.ViewModels.KartOdemeSatir>);
                return false;
            }
            
            private bool TryGet_Kartlarim_IsLoading(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartlarimViewModel __w;
                if (TryGet_Kartlarim(out __w) && (__w is not null) )
                {
                    val = __w.IsLoading;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_HataKodu(out global::System.Nullable<int> val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.HataKodu;
                    return true;
                }
                val = default(global::System.Nullable<int>);
                return false;
            }
            
            private bool TryGet_ViewModel(out global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel val)
            {
                global::ValbeLia.Desktop.Views.KartOdemePage __w;
                if (TryGet_(out __w) && (__w is not null) )
                {
                    val = __w.ViewModel;
                    return true;
                }
                val = default(global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel);
                return false;
            }
            
            private bool TryGet_ViewModel_AktifPosYok(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.AktifPosYok;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_AcquirerYukleniyor(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.AcquirerYukleniyor;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_HataMesaji(out string val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.HataMesaji;
                    return true;
                }
                val = default(string);
                return false;
            }
            
            private bool TryGet_ViewModel_FormGecerli(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.FormGecerli;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_AcquirerLogo(out global::Microsoft.UI.Xaml.Media.ImageSource val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.AcquirerLogo;
                    return true;
                }
                val = default(global::Microsoft.UI.Xaml.Media.ImageSource);
                return false;
            }
            
            private bool TryGet_ViewModel_OdemeHesabiKartiVar(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.OdemeHesabiKartiVar;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_OzetAcquirerText(out string val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.OzetAcquirerText;
                    return true;
                }
                val = default(string);
                return false;
            }
            
            private bool TryGet_ViewModel_OzetAylikText(out string val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.OzetAylikText;
                    return true;
                }
                val = default(string);
                return false;
            }
            
            private bool TryGet_ViewModel_TutarGecerli(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.TutarGecerli;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_KartNo(out string val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.KartNo;
                    return true;
                }
                val = default(string);
                return false;
            }
            
            private bool TryGet_ViewModel_SemaLogo(out global::Microsoft.UI.Xaml.Media.ImageSource val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.SemaLogo;
                    return true;
                }
                val = default(global::Microsoft.UI.Xaml.Media.ImageSource);
                return false;
            }
            
            private bool TryGet_ViewModel_KartSema(out string val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.KartSema;
                    return true;
                }
                val = default(string);
                return false;
            }
            
            private bool TryGet_ViewModel_Skt(out string val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.Skt;
                    return true;
                }
                val = default(string);
                return false;
            }
            
            private bool TryGet_ViewModel_KartSahibi(out string val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.KartSahibi;
                    return true;
                }
                val = default(string);
                return false;
            }
            
            private bool TryGet_ViewModel_BankaLogo(out global::Microsoft.UI.Xaml.Media.ImageSource val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.BankaLogo;
                    return true;
                }
                val = default(global::Microsoft.UI.Xaml.Media.ImageSource);
                return false;
            }
            
            private bool TryGet_ViewModel_OzetBankaText(out string val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.OzetBankaText;
                    return true;
                }
                val = default(string);
                return false;
            }
            
            private bool TryGet_ViewModel_TaksitSecenekVar(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.TaksitSecenekVar;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_TaksitKapaliNotuVar(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.TaksitKapaliNotuVar;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_BilgiMesaji(out string val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.BilgiMesaji;
                    return true;
                }
                val = default(string);
                return false;
            }
            
            private bool TryGet_ViewModel_TaksitNotu(out string val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.TaksitNotu;
                    return true;
                }
                val = default(string);
                return false;
            }
            
            private bool TryGet_ViewModel_KartNoLuhnGecerli(out global::System.Nullable<bool> val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.KartNoLuhnGecerli;
                    return true;
                }
                val = default(global::System.Nullable<bool>);
                return false;
            }
            
            private bool TryGet_ViewModel_BinBilgi(out string val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.BinBilgi;
                    return true;
                }
                val = default(string);
                return false;
            }
            
            private bool TryGet_ViewModel_SktGecmisMi(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.SktGecmisMi;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_SktIpucu(out string val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.SktIpucu;
                    return true;
                }
                val = default(string);
                return false;
            }
            
            private bool TryGet_ViewModel_CvvHatali(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.CvvHatali;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_SktHatali(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.SktHatali;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_KartNoHatali(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.KartNoHatali;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_KartBilgisiTamam(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.KartBilgisiTamam;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_KartSahibiHatali(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.KartSahibiHatali;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_TumBakiyeVar(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.TumBakiyeVar;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_TutarHatali(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.TutarHatali;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_HesapSecili(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.HesapSecili;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_HesapSecilebilir(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.HesapSecilebilir;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            private bool TryGet_ViewModel_OdemeHesabiSeciciUnvan(out string val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.OdemeHesabiSeciciUnvan;
                    return true;
                }
                val = default(string);
                return false;
            }
            
            private bool TryGet_ViewModel_OdemeCariDurum(out global::ValbeLia.Core.Models.BakiyeDurumu val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.OdemeCariDurum;
                    return true;
                }
                val = default(global::ValbeLia.Core.Models.BakiyeDurumu);
                return false;
            }
            
            private bool TryGet_ViewModel_OdemeCariUnvan(out string val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.OdemeCariUnvan;
                    return true;
                }
                val = default(string);
                return false;
            }
            
            private bool TryGet_ViewModel_HesapAdimiTamam(out bool val)
            {
                global::ValbeLia.Desktop.ViewModels.KartOdemeViewModel __w;
                if (TryGet_ViewModel(out __w) && (__w is not null) )
                {
                    val = __w.HesapAdimiTamam;
                    return true;
                }
                val = default(bool);
                return false;
            }
            
            
            private void Invoke_ValbeLia_Desktop_X_M_TekrarKomutu_438788059(int phase)
            {
                global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand __w;
                if (!TryGet_Kartlarim_TekrarDeneCommand(out __w))
                {
                    return;
                }
                global::System.Nullable<int> __w_1;
                if (!TryGet_Kartlarim_HataKodu(out __w_1))
                {
                    return;
                }
                global::System.Windows.Input.ICommand __value = global::ValbeLia.Desktop.X.TekrarKomutu((global::System.Windows.Input.ICommand)__w, __w_1);
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::ValbeLia.Desktop.Views.KartOdemePage.XamlBindingSetters.Set_ValbeLia_Desktop_Controls_BayatVeriSeridi_TekrarCommand(this.obj10, __value, null);
                }
            }
            private void Invoke_ValbeLia_Desktop_X_M_BayatVeriSeritVis_6505889(int phase)
            {
                string __w;
                if (!TryGet_Kartlarim_HataMesaji(out __w))
                {
                    return;
                }
                global::System.Nullable<int> __w_1;
                if (!TryGet_Kartlarim_HataKodu(out __w_1))
                {
                    return;
                }
                int __w_2;
                if (!TryGet_Kartlarim_Kayitlar_Count(out __w_2))
                {
                    return;
                }
                global::Microsoft.UI.Xaml.Visibility __value = global::ValbeLia.Desktop.X.BayatVeriSeritVis(__w, __w_1, __w_2);
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::ValbeLia.Desktop.Views.KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj10, __value);
                }
            }
            private void Invoke_ValbeLia_Desktop_X_M_ListeYuklemeVis_2271558173(int phase)
            {
                bool __w;
                if (!TryGet_Kartlarim_IsLoading(out __w))
                {
                    return;
                }
                int __w_1;
                if (!TryGet_Kartlarim_Kayitlar_Count(out __w_1))
                {
                    return;
                }
                global::Microsoft.UI.Xaml.Visibility __value = global::ValbeLia.Desktop.X.ListeYuklemeVis(__w, __w_1);
                if ((phase & ((1 << 0) | NOT_PHASED | DATA_CHANGED)) != 0)
                {
                    global::ValbeLia.Desktop.Views.KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(this.obj11, __value);
                }
            }
        }
    }
}

#pragma warning restore 1591
