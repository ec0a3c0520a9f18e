using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Graphics;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Core.Models;
using System;
using WinRT;

namespace ValbeLia.Desktop.Views;

/// <summary>
/// Kart ödeme sayfası.
/// </summary>
[global::WinRT.WinRTRuntimeClassName("Microsoft.UI.Xaml.IUIElementOverrides")]
[global::WinRT.WinRTExposedType(typeof(global::WinRT.ValbeLia_DesktopVtableClasses.ValbeLia_Desktop_Views_KartOdemePageWinRTTypeDetails))]
public sealed partial class KartOdemePage : global::Microsoft.UI.Xaml.Controls.Page,
    global::Microsoft.UI.Xaml.Markup.IComponentConnector
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2604")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.Markup.IComponentConnector")]
    [global::WinRT.WinRTExposedType(typeof(global::WinRT.ValbeLia_DesktopVtableClasses.ValbeLia_Desktop_Views_KartOdemePage_KartOdemePage_obj1_BindingsWinRTTypeDetails))]
    private partial class KartOdemePage_obj1_Bindings :
        global::Microsoft.UI.Xaml.Markup.IComponentConnector,
        IKartOdemePage_Bindings
    {
        private const int GuncellemeMaskesi = -1073741823;

        // Update methods for each path node used in binding steps.
        private void Invoke_ValbeLia_Desktop_X_M_ModulHazirDegilVis1_2961703558(int phase)
        {
            if (TryGet_Kartlarim_HataKodu(out int? hataKodu))
            {
                if (TryGet_Kartlarim_Kayitlar_Count(out int kayitSayisi))
                {
                    global::Microsoft.UI.Xaml.Visibility gorunurluk = X.ModulHazirDegilVis(hataKodu, kayitSayisi);
                    if ((phase & GuncellemeMaskesi) != 0)
                    {
                        // {x:Bind X.ModulHazirDegilVis(Kartlarim.HataKodu, Kartlarim.Kayitlar.Count), Mode=OneWay}
                        KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj12, gorunurluk);
                    }
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_GercekHataVis1_6505889(int phase)
        {
            if (TryGet_Kartlarim_HataMesaji(out string hataMesaji))
            {
                if (TryGet_Kartlarim_HataKodu(out int? hataKodu))
                {
                    if (TryGet_Kartlarim_Kayitlar_Count(out int kayitSayisi))
                    {
                        global::Microsoft.UI.Xaml.Visibility gorunurluk = X.GercekHataVis(hataMesaji, hataKodu, kayitSayisi);
                        if ((phase & GuncellemeMaskesi) != 0)
                        {
                            // {x:Bind X.GercekHataVis(Kartlarim.HataMesaji, Kartlarim.HataKodu, Kartlarim.Kayitlar.Count), Mode=OneWay}
                            KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj13, gorunurluk);
                        }
                    }
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_BosDurumVis_2884130332(int phase)
        {
            if (TryGet_Kartlarim_IsLoading(out bool yukleniyor))
            {
                if (TryGet_Kartlarim_Kayitlar_Count(out int kayitSayisi))
                {
                    if (TryGet_Kartlarim_HataMesaji(out string hataMesaji))
                    {
                        global::Microsoft.UI.Xaml.Visibility gorunurluk = X.BosDurumVis(yukleniyor, kayitSayisi, hataMesaji);
                        if ((phase & GuncellemeMaskesi) != 0)
                        {
                            // {x:Bind X.BosDurumVis(Kartlarim.IsLoading, Kartlarim.Kayitlar.Count, Kartlarim.HataMesaji), Mode=OneWay}
                            KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj14, gorunurluk);
                        }
                    }
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_PosModulHazirDegilVis_1298758989(int phase)
        {
            if (TryGet_ViewModel_HataKodu(out int? hataKodu))
            {
                if (TryGet_ViewModel_AktifPosYok(out bool aktifPosYok))
                {
                    global::Microsoft.UI.Xaml.Visibility gorunurluk = X.PosModulHazirDegilVis(hataKodu, aktifPosYok);
                    if ((phase & GuncellemeMaskesi) != 0)
                    {
                        // {x:Bind X.PosModulHazirDegilVis(ViewModel.HataKodu, ViewModel.AktifPosYok), Mode=OneWay}
                        KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj33, gorunurluk);
                    }
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_PosYuklemeVis_2884670884(int phase)
        {
            if (TryGet_ViewModel_HataKodu(out int? hataKodu))
            {
                if (TryGet_ViewModel_AcquirerYukleniyor(out bool acquirerYukleniyor))
                {
                    global::Microsoft.UI.Xaml.Visibility gorunurluk = X.PosYuklemeVis(hataKodu, acquirerYukleniyor);
                    if ((phase & GuncellemeMaskesi) != 0)
                    {
                        // {x:Bind X.PosYuklemeVis(ViewModel.HataKodu, ViewModel.AcquirerYukleniyor), Mode=OneWay}
                        KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj34, gorunurluk);
                    }
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_PosFormVis_3356855763(int phase)
        {
            if (TryGet_ViewModel_HataKodu(out int? hataKodu))
            {
                if (TryGet_ViewModel_AcquirerYukleniyor(out bool acquirerYukleniyor))
                {
                    if (TryGet_ViewModel_AktifPosYok(out bool aktifPosYok))
                    {
                        global::Microsoft.UI.Xaml.Visibility gorunurluk = X.PosFormVis(hataKodu, acquirerYukleniyor, aktifPosYok);
                        if ((phase & GuncellemeMaskesi) != 0)
                        {
                            // {x:Bind X.PosFormVis(ViewModel.HataKodu, ViewModel.AcquirerYukleniyor, ViewModel.AktifPosYok), Mode=OneWay}
                            KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj35, gorunurluk);
                        }
                    }
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_MetinToVis_959115338(int phase)
        {
            if (TryGet_ViewModel_HataMesaji(out string hataMesaji))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.MetinToVis(hataMesaji);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.MetinToVis(ViewModel.HataMesaji), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj37, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_OdeButonBrush_1242188184(int phase)
        {
            if (TryGet_ViewModel_FormGecerli(out bool formGecerli))
            {
                Microsoft.UI.Xaml.Media.Brush firca = X.OdeButonBrush(formGecerli);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.OdeButonBrush(ViewModel.FormGecerli), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_Background(obj38, firca, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_OdeButonYaziBrush_1242188184(int phase)
        {
            if (TryGet_ViewModel_FormGecerli(out bool formGecerli))
            {
                Microsoft.UI.Xaml.Media.Brush firca = X.OdeButonYaziBrush(formGecerli);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.OdeButonYaziBrush(ViewModel.FormGecerli), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Control_Foreground(obj38, firca, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_NotNullToVis_2153375548(int phase)
        {
            if (TryGet_ViewModel_AcquirerLogo(out Microsoft.UI.Xaml.Media.ImageSource? acquirerLogo))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.NotNullToVis(acquirerLogo);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.NotNullToVis(ViewModel.AcquirerLogo), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj39, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_NullToVis_2153375548(int phase)
        {
            if (TryGet_ViewModel_AcquirerLogo(out Microsoft.UI.Xaml.Media.ImageSource? acquirerLogo))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.NullToVis(acquirerLogo);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.NullToVis(ViewModel.AcquirerLogo), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj40, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_BoolToVis_2849852747(int phase)
        {
            if (TryGet_ViewModel_OdemeHesabiKartiVar(out bool odemeHesabiKartiVar))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.BoolToVis(odemeHesabiKartiVar);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.BoolToVis(ViewModel.OdemeHesabiKartiVar), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj44, gorunurluk);
                    // {x:Bind X.BoolToVis(ViewModel.OdemeHesabiKartiVar), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj59, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_MetinToVis_1991326476(int phase)
        {
            if (TryGet_ViewModel_OzetAcquirerText(out string ozetAcquirerText))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.MetinToVis(ozetAcquirerText);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.MetinToVis(ViewModel.OzetAcquirerText), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj45, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_MetinToVis_710888410(int phase)
        {
            if (TryGet_ViewModel_OzetAylikText(out string ozetAylikText))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.MetinToVis(ozetAylikText);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.MetinToVis(ViewModel.OzetAylikText), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj46, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_OzetTutarBrush_2447070758(int phase)
        {
            if (TryGet_ViewModel_TutarGecerli(out bool tutarGecerli))
            {
                Microsoft.UI.Xaml.Media.Brush firca = X.OzetTutarBrush(tutarGecerli);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.OzetTutarBrush(ViewModel.TutarGecerli), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Foreground(obj47, firca, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_KartNoGoster_4162480712(int phase)
        {
            if (TryGet_ViewModel_KartNo(out string kartNo))
            {
                string metin = X.KartNoGoster(kartNo);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.KartNoGoster(ViewModel.KartNo), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj51, metin, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_NotNullToVis_3051820824(int phase)
        {
            if (TryGet_ViewModel_SemaLogo(out Microsoft.UI.Xaml.Media.ImageSource? semaLogo))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.NotNullToVis(semaLogo);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.NotNullToVis(ViewModel.SemaLogo), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj52, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_KartSemaEtiket_2920822607(int phase)
        {
            if (TryGet_ViewModel_KartSema(out string kartSema))
            {
                string metin = X.KartSemaEtiket(kartSema);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.KartSemaEtiket(ViewModel.KartSema), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj53, metin, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_NullToVis_3051820824(int phase)
        {
            if (TryGet_ViewModel_SemaLogo(out Microsoft.UI.Xaml.Media.ImageSource? semaLogo))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.NullToVis(semaLogo);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.NullToVis(ViewModel.SemaLogo), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj53, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_SktGoster_2781105133(int phase)
        {
            if (TryGet_ViewModel_Skt(out string skt))
            {
                string metin = X.SktGoster(skt);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.SktGoster(ViewModel.Skt), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj54, metin, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_KartSahibiGoster_3112558869(int phase)
        {
            if (TryGet_ViewModel_KartSahibi(out string kartSahibi))
            {
                string metin = X.KartSahibiGoster(kartSahibi);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.KartSahibiGoster(ViewModel.KartSahibi), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj55, metin, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_NotNullToVis_1919474441(int phase)
        {
            if (TryGet_ViewModel_BankaLogo(out Microsoft.UI.Xaml.Media.ImageSource? bankaLogo))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.NotNullToVis(bankaLogo);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.NotNullToVis(ViewModel.BankaLogo), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj56, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_MetinToVis_83247651(int phase)
        {
            if (TryGet_ViewModel_OzetBankaText(out string ozetBankaText))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.MetinToVis(ozetBankaText);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.MetinToVis(ViewModel.OzetBankaText), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj57, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_BoolToVis_4072619870(int phase)
        {
            if (TryGet_ViewModel_TaksitSecenekVar(out bool taksitSecenekVar))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.BoolToVis(taksitSecenekVar);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.BoolToVis(ViewModel.TaksitSecenekVar), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj60, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_BoolToVis_1969762702(int phase)
        {
            if (TryGet_ViewModel_TaksitKapaliNotuVar(out bool taksitKapaliNotuVar))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.BoolToVis(taksitKapaliNotuVar);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.BoolToVis(ViewModel.TaksitKapaliNotuVar), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj61, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_MetinVarMi_617203741(int phase)
        {
            if (TryGet_ViewModel_BilgiMesaji(out string bilgiMesaji))
            {
                bool acik = X.MetinVarMi(bilgiMesaji);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.MetinVarMi(ViewModel.BilgiMesaji), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_InfoBar_IsOpen(obj62, acik);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_MetinToVis_1627533689(int phase)
        {
            if (TryGet_ViewModel_TaksitNotu(out string taksitNotu))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.MetinToVis(taksitNotu);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.MetinToVis(ViewModel.TaksitNotu), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj63, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_LuhnHataVis_1948790286(int phase)
        {
            if (TryGet_ViewModel_KartNoLuhnGecerli(out bool? luhnGecerli))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.LuhnHataVis(luhnGecerli);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.LuhnHataVis(ViewModel.KartNoLuhnGecerli), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj66, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_MetinToVis_1529305361(int phase)
        {
            if (TryGet_ViewModel_BinBilgi(out string binBilgi))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.MetinToVis(binBilgi);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.MetinToVis(ViewModel.BinBilgi), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj67, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_BoolToVis_3629621279(int phase)
        {
            if (TryGet_ViewModel_SktGecmisMi(out bool sktGecmisMi))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.BoolToVis(sktGecmisMi);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.BoolToVis(ViewModel.SktGecmisMi), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj68, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_MetinToVis_1836355171(int phase)
        {
            if (TryGet_ViewModel_SktIpucu(out string sktIpucu))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.MetinToVis(sktIpucu);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.MetinToVis(ViewModel.SktIpucu), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj69, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_HataCerceveBrush_1446783959(int phase)
        {
            if (TryGet_ViewModel_CvvHatali(out bool cvvHatali))
            {
                Microsoft.UI.Xaml.Media.Brush firca = X.HataCerceveBrush(cvvHatali);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.HataCerceveBrush(ViewModel.CvvHatali), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Border_BorderBrush(obj71, firca, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_HataCerceveKalinlik_1446783959(int phase)
        {
            if (TryGet_ViewModel_CvvHatali(out bool cvvHatali))
            {
                global::Microsoft.UI.Xaml.Thickness kalinlik = X.HataCerceveKalinlik(cvvHatali);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.HataCerceveKalinlik(ViewModel.CvvHatali), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Border_BorderThickness(obj71, kalinlik);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_HataCerceveBrush_2738192998(int phase)
        {
            if (TryGet_ViewModel_SktHatali(out bool sktHatali))
            {
                Microsoft.UI.Xaml.Media.Brush firca = X.HataCerceveBrush(sktHatali);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.HataCerceveBrush(ViewModel.SktHatali), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Border_BorderBrush(obj73, firca, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_HataCerceveKalinlik_2738192998(int phase)
        {
            if (TryGet_ViewModel_SktHatali(out bool sktHatali))
            {
                global::Microsoft.UI.Xaml.Thickness kalinlik = X.HataCerceveKalinlik(sktHatali);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.HataCerceveKalinlik(ViewModel.SktHatali), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Border_BorderThickness(obj73, kalinlik);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_KartNoCerceveBrush_3601207189(int phase)
        {
            if (TryGet_ViewModel_KartNoHatali(out bool kartNoHatali))
            {
                if (TryGet_ViewModel_KartNoLuhnGecerli(out bool? luhnGecerli))
                {
                    Microsoft.UI.Xaml.Media.Brush firca = X.KartNoCerceveBrush(kartNoHatali, luhnGecerli);
                    if ((phase & GuncellemeMaskesi) != 0)
                    {
                        // {x:Bind X.KartNoCerceveBrush(ViewModel.KartNoHatali, ViewModel.KartNoLuhnGecerli), Mode=OneWay}
                        KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Border_BorderBrush(obj75, firca, null);
                    }
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_KartNoCerceveKalinlik_3601207189(int phase)
        {
            if (TryGet_ViewModel_KartNoHatali(out bool kartNoHatali))
            {
                if (TryGet_ViewModel_KartNoLuhnGecerli(out bool? luhnGecerli))
                {
                    global::Microsoft.UI.Xaml.Thickness kalinlik = X.KartNoCerceveKalinlik(kartNoHatali, luhnGecerli);
                    if ((phase & GuncellemeMaskesi) != 0)
                    {
                        // {x:Bind X.KartNoCerceveKalinlik(ViewModel.KartNoHatali, ViewModel.KartNoLuhnGecerli), Mode=OneWay}
                        KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Border_BorderThickness(obj75, kalinlik);
                    }
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_AdimZemin_2869659742(int phase)
        {
            if (TryGet_ViewModel_KartBilgisiTamam(out bool kartBilgisiTamam))
            {
                Microsoft.UI.Xaml.Media.Brush firca = X.AdimZemin(kartBilgisiTamam);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.AdimZemin(ViewModel.KartBilgisiTamam), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Border_Background(obj76, firca, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_AdimYazi_2869659742(int phase)
        {
            if (TryGet_ViewModel_KartBilgisiTamam(out bool kartBilgisiTamam))
            {
                Microsoft.UI.Xaml.Media.Brush firca = X.AdimYazi(kartBilgisiTamam);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.AdimYazi(ViewModel.KartBilgisiTamam), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Foreground(obj77, firca, null);
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_IconElement_Foreground(obj78, firca, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_TersBoolToVis_2869659742(int phase)
        {
            if (TryGet_ViewModel_KartBilgisiTamam(out bool kartBilgisiTamam))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.TersBoolToVis(kartBilgisiTamam);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.TersBoolToVis(ViewModel.KartBilgisiTamam), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj77, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_BoolToVis_2869659742(int phase)
        {
            if (TryGet_ViewModel_KartBilgisiTamam(out bool kartBilgisiTamam))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.BoolToVis(kartBilgisiTamam);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.BoolToVis(ViewModel.KartBilgisiTamam), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj78, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_HataCerceveBrush_276463202(int phase)
        {
            if (TryGet_ViewModel_KartSahibiHatali(out bool kartSahibiHatali))
            {
                Microsoft.UI.Xaml.Media.Brush firca = X.HataCerceveBrush(kartSahibiHatali);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.HataCerceveBrush(ViewModel.KartSahibiHatali), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Border_BorderBrush(obj80, firca, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_HataCerceveKalinlik_276463202(int phase)
        {
            if (TryGet_ViewModel_KartSahibiHatali(out bool kartSahibiHatali))
            {
                global::Microsoft.UI.Xaml.Thickness kalinlik = X.HataCerceveKalinlik(kartSahibiHatali);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.HataCerceveKalinlik(ViewModel.KartSahibiHatali), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Border_BorderThickness(obj80, kalinlik);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_BoolToVis_2593416657(int phase)
        {
            if (TryGet_ViewModel_TumBakiyeVar(out bool tumBakiyeVar))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.BoolToVis(tumBakiyeVar);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.BoolToVis(ViewModel.TumBakiyeVar), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj81, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_HataCerceveBrush_2613095834(int phase)
        {
            if (TryGet_ViewModel_TutarHatali(out bool tutarHatali))
            {
                Microsoft.UI.Xaml.Media.Brush firca = X.HataCerceveBrush(tutarHatali);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.HataCerceveBrush(ViewModel.TutarHatali), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Border_BorderBrush(obj83, firca, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_HataCerceveKalinlik_2613095834(int phase)
        {
            if (TryGet_ViewModel_TutarHatali(out bool tutarHatali))
            {
                global::Microsoft.UI.Xaml.Thickness kalinlik = X.HataCerceveKalinlik(tutarHatali);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.HataCerceveKalinlik(ViewModel.TutarHatali), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Border_BorderThickness(obj83, kalinlik);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_AdimZemin_2447070758(int phase)
        {
            if (TryGet_ViewModel_TutarGecerli(out bool tutarGecerli))
            {
                Microsoft.UI.Xaml.Media.Brush firca = X.AdimZemin(tutarGecerli);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.AdimZemin(ViewModel.TutarGecerli), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Border_Background(obj84, firca, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_AdimYazi_2447070758(int phase)
        {
            if (TryGet_ViewModel_TutarGecerli(out bool tutarGecerli))
            {
                Microsoft.UI.Xaml.Media.Brush firca = X.AdimYazi(tutarGecerli);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.AdimYazi(ViewModel.TutarGecerli), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Foreground(obj85, firca, null);
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_IconElement_Foreground(obj86, firca, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_TersBoolToVis_2447070758(int phase)
        {
            if (TryGet_ViewModel_TutarGecerli(out bool tutarGecerli))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.TersBoolToVis(tutarGecerli);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.TersBoolToVis(ViewModel.TutarGecerli), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj85, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_BoolToVis_2447070758(int phase)
        {
            if (TryGet_ViewModel_TutarGecerli(out bool tutarGecerli))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.BoolToVis(tutarGecerli);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.BoolToVis(ViewModel.TutarGecerli), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj86, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_BoolToVis_1522264011(int phase)
        {
            if (TryGet_ViewModel_HesapSecili(out bool hesapSecili))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.BoolToVis(hesapSecili);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.BoolToVis(ViewModel.HesapSecili), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj87, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_BoolToVis_2773927811(int phase)
        {
            if (TryGet_ViewModel_HesapSecilebilir(out bool hesapSecilebilir))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.BoolToVis(hesapSecilebilir);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.BoolToVis(ViewModel.HesapSecilebilir), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj88, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_MetinToVis_2949376891(int phase)
        {
            if (TryGet_ViewModel_OdemeHesabiSeciciUnvan(out string seciciUnvan))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.MetinToVis(seciciUnvan);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.MetinToVis(ViewModel.OdemeHesabiSeciciUnvan), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj89, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_BakiyeTutarBrush_823555509(int phase)
        {
            if (TryGet_ViewModel_OdemeCariDurum(out global::ValbeLia.Core.Models.BakiyeDurumu cariDurum))
            {
                Microsoft.UI.Xaml.Media.Brush firca = X.BakiyeTutarBrush(cariDurum);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.BakiyeTutarBrush(ViewModel.OdemeCariDurum), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Foreground(obj98, firca, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_MetinToVis_1932326562(int phase)
        {
            if (TryGet_ViewModel_OdemeCariUnvan(out string cariUnvan))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.MetinToVis(cariUnvan);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.MetinToVis(ViewModel.OdemeCariUnvan), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj101, gorunurluk);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_AdimZemin_2971425532(int phase)
        {
            if (TryGet_ViewModel_HesapAdimiTamam(out bool hesapAdimiTamam))
            {
                Microsoft.UI.Xaml.Media.Brush firca = X.AdimZemin(hesapAdimiTamam);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.AdimZemin(ViewModel.HesapAdimiTamam), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_Border_Background(obj102, firca, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_AdimYazi_2971425532(int phase)
        {
            if (TryGet_ViewModel_HesapAdimiTamam(out bool hesapAdimiTamam))
            {
                Microsoft.UI.Xaml.Media.Brush firca = X.AdimYazi(hesapAdimiTamam);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.AdimYazi(ViewModel.HesapAdimiTamam), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Foreground(obj103, firca, null);
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_IconElement_Foreground(obj104, firca, null);
                }
            }
        }

        private void Invoke_ValbeLia_Desktop_X_M_TersBoolToVis_2971425532(int phase)
        {
            if (TryGet_ViewModel_HesapAdimiTamam(out bool hesapAdimiTamam))
            {
                global::Microsoft.UI.Xaml.Visibility gorunurluk = X.TersBoolToVis(hesapAdimiTamam);
                if ((phase & GuncellemeMaskesi) != 0)
                {
                    // {x:Bind X.TersBoolToVis(ViewModel.HesapAdimiTamam), Mode=OneWay}
                    KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj103, gorunurluk);
                }
            }
        }
    }
}
