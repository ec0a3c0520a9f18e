#pragma warning disable 1591

namespace ValbeLia.Desktop.Views
{
    public sealed partial class KartOdemePage : 
        global::Microsoft.UI.Xaml.Controls.Page, 
        global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class KartOdemePage_obj17_Bindings :
            global::Microsoft.UI.Xaml.IDataTemplateExtension,
            global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent,
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            global::ValbeLia.Desktop.Views.KartOdemePage.IKartOdemePage_Bindings
        {
        
            
            [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "generated code.") ]
            private void Update_(global::ValbeLia.Desktop.ViewModels.KartOdemeSatir obj, int phase)
            {
                this.bindingsTracking.UpdateChildListeners_(obj);
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                    {
                        this.Update_MakbuzVarMi((global::System.Boolean)obj.MakbuzVarMi, phase);
                    }
                    if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                    {
                        this.Update_PdfIndiriliyor((global::System.Boolean)obj.PdfIndiriliyor, phase);
                    }
                    if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                    {
                        this.Update_Tutar((global::System.String)obj.Tutar, phase);
                        this.Update_Tarih((global::System.String)obj.Tarih, phase);
                        this.Update_AltBilgi((global::System.String)obj.AltBilgi, phase);
                        this.Update_Aciklama((global::System.String)obj.Aciklama, phase);
                    }
                }
                this.Update_ValbeLia_Desktop_X_M_BoolToVis_3475956075(phase);
                this.Update_ValbeLia_Desktop_X_M_BoolToVis_2531879224(phase);
                this.Update_ValbeLia_Desktop_X_M_TersBoolToVis_2531879224(phase);
                this.Update_ValbeLia_Desktop_X_M_MetinToVis_3909076260(phase);
                this.Update_ValbeLia_Desktop_X_M_MetinToVis_295145901(phase);
                this.CompleteUpdate(phase);
            }
        
            private void Update_MakbuzVarMi(global::System.Boolean obj, int phase)
            {
                this.Update_ValbeLia_Desktop_X_M_BoolToVis_3475956075(phase);
            }
        
            private void Update_ValbeLia_Desktop_X_M_BoolToVis_3475956075(int phase)
            {
                if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                {
                    PendingFunctionBindings["ValbeLia_Desktop_X_M_BoolToVis_3475956075"] = Invoke_ValbeLia_Desktop_X_M_BoolToVis_3475956075;
                }
            }
        
            private void Update_PdfIndiriliyor(global::System.Boolean obj, int phase)
            {
                this.Update_ValbeLia_Desktop_X_M_BoolToVis_2531879224(phase);
                this.Update_ValbeLia_Desktop_X_M_TersBoolToVis_2531879224(phase);
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    global::ValbeLia.Desktop.Views.KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_ProgressRing_IsActive(obj19, obj);
                }
            }
        
            private void Update_ValbeLia_Desktop_X_M_BoolToVis_2531879224(int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    PendingFunctionBindings["ValbeLia_Desktop_X_M_BoolToVis_2531879224"] = Invoke_ValbeLia_Desktop_X_M_BoolToVis_2531879224;
                }
            }
        
            private void Update_ValbeLia_Desktop_X_M_TersBoolToVis_2531879224(int phase)
            {
                if ((phase & (NOT_PHASED | DATA_CHANGED | (1 << 0))) != 0)
                {
                    PendingFunctionBindings["ValbeLia_Desktop_X_M_TersBoolToVis_2531879224"] = Invoke_ValbeLia_Desktop_X_M_TersBoolToVis_2531879224;
                }
            }
        
            private void Update_Tutar(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                {
                    global::ValbeLia.Desktop.Views.KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj21, obj, null);
                }
            }
        
            private void Update_Tarih(global::System.String obj, int phase)
            {
                if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                {
                    global::ValbeLia.Desktop.Views.KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj22, obj, null);
                }
            }
        
            private void Update_AltBilgi(global::System.String obj, int phase)
            {
                if (obj != null)
                {
                    this.Update_ValbeLia_Desktop_X_M_MetinToVis_3909076260(phase);
                }
                if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                {
                    global::ValbeLia.Desktop.Views.KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj23, obj, null);
                }
            }
        
            private void Update_ValbeLia_Desktop_X_M_MetinToVis_3909076260(int phase)
            {
                if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                {
                    PendingFunctionBindings["ValbeLia_Desktop_X_M_MetinToVis_3909076260"] = Invoke_ValbeLia_Desktop_X_M_MetinToVis_3909076260;
                }
            }
        
            private void Update_Aciklama(global::System.String obj, int phase)
            {
                if (obj != null)
                {
                    this.Update_ValbeLia_Desktop_X_M_MetinToVis_295145901(phase);
                }
                if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                {
                    global::ValbeLia.Desktop.Views.KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj24, obj, null);
                }
            }
        
            private void Update_ValbeLia_Desktop_X_M_MetinToVis_295145901(int phase)
            {
                if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                {
                    PendingFunctionBindings["ValbeLia_Desktop_X_M_MetinToVis_295145901"] = Invoke_ValbeLia_Desktop_X_M_MetinToVis_295145901;
                }
            }
        
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private class KartOdemePage_obj17_BindingsTracking
            {
                private global::System.WeakReference<KartOdemePage_obj17_Bindings> weakRefToBindingObj; 
        
                public KartOdemePage_obj17_BindingsTracking(KartOdemePage_obj17_Bindings obj)
                {
                    weakRefToBindingObj = new global::System.WeakReference<KartOdemePage_obj17_Bindings>(obj);
                }
        
                public KartOdemePage_obj17_Bindings TryGetBindingObject()
                {
                    KartOdemePage_obj17_Bindings bindingObject = null;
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
                    UpdateChildListeners_(null);
                }
        
                public void PropertyChanged_(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    KartOdemePage_obj17_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        global::System.String propName = e.PropertyName;
                        global::ValbeLia.Desktop.ViewModels.KartOdemeSatir sender_as_global_ValbeLia_Desktop_ViewModels_KartOdemeSatir = sender as global::ValbeLia.Desktop.ViewModels.KartOdemeSatir;
                        if (string.IsNullOrEmpty(propName))
                        {
                            if (sender_as_global_ValbeLia_Desktop_ViewModels_KartOdemeSatir != null)
                            {
                                bindings.Update_PdfIndiriliyor(sender_as_global_ValbeLia_Desktop_ViewModels_KartOdemeSatir.PdfIndiriliyor, DATA_CHANGED);
                            }
                        }
                        else if (propName == "PdfIndiriliyor")
                        {
                            if (sender_as_global_ValbeLia_Desktop_ViewModels_KartOdemeSatir != null)
                            {
                                bindings.Update_PdfIndiriliyor(sender_as_global_ValbeLia_Desktop_ViewModels_KartOdemeSatir.PdfIndiriliyor, DATA_CHANGED);
                            }
                        }
                        bindings.CompleteUpdate(DATA_CHANGED);
                    }
                }
        
                public void UpdateChildListeners_(global::ValbeLia.Desktop.ViewModels.KartOdemeSatir obj)
                {
                    KartOdemePage_obj17_Bindings bindings = TryGetBindingObject();
                    if (bindings != null)
                    {
                        if (bindings.dataRoot != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)bindings.dataRoot).PropertyChanged -= PropertyChanged_;
                        }
                        if (obj != null)
                        {
                            bindings.dataRoot = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += PropertyChanged_;
                        }
                    }
                }
            }
            private delegate void InvokeFunctionDelegate(int phase);
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::WinRT.WinRTRuntimeClassName("Microsoft.UI.Xaml.IDataTemplateExtension")]
        [global::WinRT.WinRTExposedType(typeof(global::WinRT.ValbeLia_DesktopVtableClasses.ValbeLia_Desktop_Views_KartOdemePage_KartOdemePage_obj92_BindingsWinRTTypeDetails))]
        private class KartOdemePage_obj92_Bindings :
            global::Microsoft.UI.Xaml.IDataTemplateExtension,
            global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent,
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            global::ValbeLia.Desktop.Views.KartOdemePage.IKartOdemePage_Bindings
        {
            private global::ValbeLia.Desktop.ViewModels.OdemeHesabiSatir dataRoot;
    
            private bool initialized = false;
            private const int NOT_PHASED = (1 << 31);
            private const int DATA_CHANGED = (1 << 30);
            private bool removedDataContextHandler = false;
    
            
            private global::System.WeakReference obj92;
            private global::Microsoft.UI.Xaml.Controls.FontIcon obj93;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj94;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj95;
            private global::Microsoft.UI.Xaml.Controls.Border obj96;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj97;
            private global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj92_Bindings.KartOdemePage_obj92_BindingsTracking bindingsTracking;

            private System.Collections.Generic.Dictionary<string, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj92_Bindings.InvokeFunctionDelegate> PendingFunctionBindings = new System.Collections.Generic.Dictionary<string, KartOdemePage.KartOdemePage_obj92_Bindings.InvokeFunctionDelegate>();
    
            public KartOdemePage_obj92_Bindings()
            {
                bindingsTracking = new global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj92_Bindings.KartOdemePage_obj92_BindingsTracking(this);
            }

            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                    case 92:
                        this.obj92 = new global::System.WeakReference((global::Microsoft.UI.Xaml.Controls.Grid)target);
                        break;
                    case 93:
                        this.obj93 = (global::Microsoft.UI.Xaml.Controls.FontIcon)target;
                        break;
                    case 94:
                        this.obj94 = (global::Microsoft.UI.Xaml.Controls.TextBlock)target;
                        break;
                    case 95:
                        this.obj95 = (global::Microsoft.UI.Xaml.Controls.TextBlock)target;
                        break;
                    case 96:
                        this.obj96 = (global::Microsoft.UI.Xaml.Controls.Border)target;
                        break;
                    case 97:
                        this.obj97 = (global::Microsoft.UI.Xaml.Controls.TextBlock)target;
                        break;
                    default:
                        break;
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                return null;
            }
    
            public void DataContextChangedHandler(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                bool doUpdate = SetDataRoot((global::ValbeLia.Desktop.ViewModels.OdemeHesabiSatir)args.NewValue);
                if (doUpdate)
                {
                    Update();    
                }
            }

            public bool ProcessBinding(uint phase)
            {
                return false;
            }

            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            {
                int nextPhase = -1;
                ProcessBindings(args.Item, args.ItemIndex, (int)args.Phase, out nextPhase);
                return nextPhase;
            }
    
            public void ResetTemplate()
            {
                this.Recycle();
            }
    
            public void ProcessBindings(global::System.Object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                if (phase == 0)
                {
                    nextPhase = -1;
                    SetDataRoot(item);
                    if (!this.removedDataContextHandler)
                    {
                        this.removedDataContextHandler = true;
                        global::Microsoft.UI.Xaml.Controls.Grid element_as_global_Microsoft_UI_Xaml_Controls_Grid = this.obj92.Target as global::Microsoft.UI.Xaml.Controls.Grid;
                        if (element_as_global_Microsoft_UI_Xaml_Controls_Grid != null)
                        {
                            element_as_global_Microsoft_UI_Xaml_Controls_Grid.DataContextChanged -= this.DataContextChangedHandler;
                        }
                    }
                    
                    this.initialized = true;
                }
                this.Update_(item as global::ValbeLia.Desktop.ViewModels.OdemeHesabiSatir, 1<<(int)phase);
            }
    
            public void Recycle()
            {
                bindingsTracking.ReleaseAllListeners();
            }
    
            public void Initialize()
            {
                if (!initialized)
                { 
                    Update();
                }
            }
            
            public void Update()
            { 
                this.Update_(this.dataRoot, NOT_PHASED);
                initialized = true;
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

            public bool SetDataRoot(global::System.Object newDataRoot)
            {
                this.bindingsTracking.ReleaseAllListeners();
                if (newDataRoot != null)
                {
                    this.dataRoot = (global::ValbeLia.Desktop.ViewModels.OdemeHesabiSatir) newDataRoot;
                    
                    return true;
                }
                return false;
            }

            private bool TryGet_Secili(out global::System.Boolean val)
            {
                global::ValbeLia.Desktop.ViewModels.OdemeHesabiSatir data_;
                if (this.TryGet_(out data_) && data_ != null)
                {
                    val = data_.Secili;
                    return true;
                }
                val = default(global::System.Boolean);
                
                return false;
            }
            
            private bool TryGet_(out global::ValbeLia.Desktop.ViewModels.OdemeHesabiSatir val)
            {
                val = this.dataRoot;
                
                return true;
            }
            private bool TryGet_Durum(out global::ValbeLia.Core.Models.BakiyeDurumu val)
            {
                global::ValbeLia.Desktop.ViewModels.OdemeHesabiSatir data_;
                if (this.TryGet_(out data_) && data_ != null)
                {
                    val = data_.Durum;
                    return true;
                }
                val = default(global::ValbeLia.Core.Models.BakiyeDurumu);
                
                return false;
            }
            private bool TryGet_GrMi(out global::System.Boolean val)
            {
                global::ValbeLia.Desktop.ViewModels.OdemeHesabiSatir data_;
                if (this.TryGet_(out data_) && data_ != null)
                {
                    val = data_.GrMi;
                    return true;
                }
                val = default(global::System.Boolean);
                
                return false;
            }
    
            private void Invoke_ValbeLia_Desktop_X_M_BoolToVis_4272265273(int phase)
            {
                global::System.Boolean bindingResult;
                
                if (!TryGet_Secili(out bindingResult)) 
                { 
                    return;
                }
                
                global::Microsoft.UI.Xaml.Visibility obj = X.BoolToVis(bindingResult);
                
                if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                {
                    global::ValbeLia.Desktop.Views.KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj93, obj);
                }
            }
    
    
            private void Invoke_ValbeLia_Desktop_X_M_BakiyeTutarBrush_271016919(int phase)
            {
                global::ValbeLia.Core.Models.BakiyeDurumu bindingResult;
                
                if (!TryGet_Durum(out bindingResult)) 
                { 
                    return;
                }
                
                global::Microsoft.UI.Xaml.Media.Brush obj = X.BakiyeTutarBrush(bindingResult);
                
                if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                {
                    global::ValbeLia.Desktop.Views.KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Foreground(obj94, obj, null);
                }
            }
    
    
            private void Invoke_ValbeLia_Desktop_X_M_BoolToVis_641434629(int phase)
            {
                global::System.Boolean bindingResult;
                
                if (!TryGet_GrMi(out bindingResult)) 
                { 
                    return;
                }
                
                global::Microsoft.UI.Xaml.Visibility obj = X.BoolToVis(bindingResult);
                
                if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                {
                    global::ValbeLia.Desktop.Views.KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_UIElement_Visibility(obj96, obj);
                }
            }
    
            private void CompleteUpdate(int phase)
            {
                System.Collections.Generic.Dictionary<string, global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj92_Bindings.InvokeFunctionDelegate> pendingBindings = PendingFunctionBindings;
                PendingFunctionBindings = new System.Collections.Generic.Dictionary<string, KartOdemePage.KartOdemePage_obj92_Bindings.InvokeFunctionDelegate>();
        
                foreach(var pendingBinding in pendingBindings.Values)
                {
                    pendingBinding(phase);
                }
            }
            
            private void Update_(global::ValbeLia.Desktop.ViewModels.OdemeHesabiSatir obj, int phase)
            {
                
                if (obj != null)
                {
                    if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                    {
                        this.Update_Secili((global::System.Boolean)obj.Secili, phase);
                        this.Update_Bakiye((global::System.String)obj.Bakiye, phase);
                        this.Update_Durum((global::ValbeLia.Core.Models.BakiyeDurumu)obj.Durum, phase);
                        this.Update_DurumMetni((global::System.String)obj.DurumMetni, phase);
                        this.Update_GrMi((global::System.Boolean)obj.GrMi, phase);
                        this.Update_Kod((global::System.String)obj.Kod, phase);
                    }
                }
                this.Update_ValbeLia_Desktop_X_M_BoolToVis_4272265273(phase);
                this.Update_ValbeLia_Desktop_X_M_BakiyeTutarBrush_271016919(phase);
                this.Update_ValbeLia_Desktop_X_M_BoolToVis_641434629(phase);
                this.CompleteUpdate(phase);
            }

            private void Update_Secili(global::System.Boolean obj, int phase)
            {
        
                this.Update_ValbeLia_Desktop_X_M_BoolToVis_4272265273(phase);
            }
            
            private void Update_ValbeLia_Desktop_X_M_BoolToVis_4272265273(int phase)
            {
                
                
                
                if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                {
                    PendingFunctionBindings["ValbeLia_Desktop_X_M_BoolToVis_4272265273"] = Invoke_ValbeLia_Desktop_X_M_BoolToVis_4272265273;
                }
            }
            private void Update_Bakiye(global::System.String obj, int phase)
            {
        
                if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                {
                    global::ValbeLia.Desktop.Views.KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj94, obj, null);
                }
            }
            private void Update_Durum(global::ValbeLia.Core.Models.BakiyeDurumu obj, int phase)
            {
        
        
                
                this.Update_ValbeLia_Desktop_X_M_BakiyeTutarBrush_271016919(phase);
            }
            
            private void Update_ValbeLia_Desktop_X_M_BakiyeTutarBrush_271016919(int phase)
            {
                
                
                
                if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                {
                    PendingFunctionBindings["ValbeLia_Desktop_X_M_BakiyeTutarBrush_271016919"] = Invoke_ValbeLia_Desktop_X_M_BakiyeTutarBrush_271016919;
                }
            }
            private void Update_DurumMetni(global::System.String obj, int phase)
            {
        
                if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                {
                    global::ValbeLia.Desktop.Views.KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj95, obj, null);
                }
            }
            private void Update_GrMi(global::System.Boolean obj, int phase)
            {
        
        
                
                this.Update_ValbeLia_Desktop_X_M_BoolToVis_641434629(phase);
            }
            
            private void Update_ValbeLia_Desktop_X_M_BoolToVis_641434629(int phase)
            {
                
                
                
                if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                {
                    PendingFunctionBindings["ValbeLia_Desktop_X_M_BoolToVis_641434629"] = Invoke_ValbeLia_Desktop_X_M_BoolToVis_641434629;
                }
            }
            private void Update_Kod(global::System.String obj, int phase)
            {
        
                if ((phase & (NOT_PHASED | (1 << 0))) != 0)
                {
                    global::ValbeLia.Desktop.Views.KartOdemePage.XamlBindingSetters.Set_Microsoft_UI_Xaml_Controls_TextBlock_Text(obj97, obj, null);
                }
            }
    
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private class KartOdemePage_obj92_BindingsTracking
            {
                private global::System.WeakReference<KartOdemePage_obj92_Bindings> weakRefToBindingObj; 

                public KartOdemePage_obj92_BindingsTracking(KartOdemePage_obj92_Bindings obj)
                {
                    weakRefToBindingObj = new global::System.WeakReference<KartOdemePage_obj92_Bindings>(obj);
                }
                public KartOdemePage_obj92_Bindings TryGetBindingObject()
                {
                    KartOdemePage_obj92_Bindings bindingObject = null;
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
                }
    
            }
            private delegate void InvokeFunctionDelegate(int phase); 
        }
        /// <summary>
        /// KartOdemePage_obj1_Bindings. 
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2604")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::WinRT.WinRTRuntimeClassName("Microsoft.UI.Xaml.Markup.IComponentConnector")]
        [global::WinRT.WinRTExposedType(typeof(global::WinRT.ValbeLia_DesktopVtableClasses.ValbeLia_Desktop_Views_KartOdemePage_KartOdemePage_obj1_BindingsWinRTTypeDetails))]
        private partial class KartOdemePage_obj1_Bindings :
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            IKartOdemePage_Bindings
        {
            private global::ValbeLia.Desktop.Views.KartOdemePage dataRoot;
    
            private bool initialized = false;
            private const int NOT_PHASED = (1 << 31);
            private const int DATA_CHANGED = (1 << 30);
            
            private global::ValbeLia.Desktop.Controls.BayatVeriSeridi obj10;
            private global::Microsoft.UI.Xaml.Controls.ProgressRing obj11;
            private global::Microsoft.UI.Xaml.Controls.StackPanel obj12;
            private global::Microsoft.UI.Xaml.Controls.StackPanel obj13;
            private global::Microsoft.UI.Xaml.Controls.StackPanel obj14;
            private global::Microsoft.UI.Xaml.Controls.ListView obj15;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj25;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj26;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj27;
            private global::Microsoft.UI.Xaml.Controls.Button obj28;
            private global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton obj29;
            private global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton obj30;
            private global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton obj31;
            private global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton obj32;
            private global::Microsoft.UI.Xaml.Controls.StackPanel obj33;
            private global::Microsoft.UI.Xaml.Controls.ProgressRing obj34;
            private global::Microsoft.UI.Xaml.Controls.Grid obj35;
            private global::Microsoft.UI.Xaml.Controls.Border obj37;
            private global::Microsoft.UI.Xaml.Controls.Button obj38;
            private global::Microsoft.UI.Xaml.Controls.Border obj39;
            private global::Microsoft.UI.Xaml.Controls.FontIcon obj40;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj41;
            private global::Microsoft.UI.Xaml.Controls.Image obj42;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj43;
            private global::Microsoft.UI.Xaml.Controls.Grid obj44;
            private global::Microsoft.UI.Xaml.Controls.Grid obj45;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj46;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj47;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj48;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj49;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj50;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj51;
            private global::Microsoft.UI.Xaml.Controls.Image obj52;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj53;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj54;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj55;
            private global::Microsoft.UI.Xaml.Controls.Image obj56;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj57;
            private global::Microsoft.UI.Xaml.Controls.StackPanel obj58;
            private global::Microsoft.UI.Xaml.Controls.Border obj59;
            private global::Microsoft.UI.Xaml.Controls.Border obj60;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj61;
            private global::Microsoft.UI.Xaml.Controls.InfoBar obj62;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj63;
            private global::Microsoft.UI.Xaml.Controls.ItemsControl obj64;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj65;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj66;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj67;
            private global::Microsoft.UI.Xaml.Controls.StackPanel obj68;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj69;
            private global::Microsoft.UI.Xaml.Controls.PasswordBox obj70;
            private global::Microsoft.UI.Xaml.Controls.Border obj71;
            private global::Microsoft.UI.Xaml.Controls.TextBox obj72;
            private global::Microsoft.UI.Xaml.Controls.Border obj73;
            private global::Microsoft.UI.Xaml.Controls.TextBox obj74;
            private global::Microsoft.UI.Xaml.Controls.Border obj75;
            private global::Microsoft.UI.Xaml.Controls.Border obj76;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj77;
            private global::Microsoft.UI.Xaml.Controls.FontIcon obj78;
            private global::Microsoft.UI.Xaml.Controls.TextBox obj79;
            private global::Microsoft.UI.Xaml.Controls.Border obj80;
            private global::Microsoft.UI.Xaml.Controls.Button obj81;
            private global::Microsoft.UI.Xaml.Controls.TextBox obj82;
            private global::Microsoft.UI.Xaml.Controls.Border obj83;
            private global::Microsoft.UI.Xaml.Controls.Border obj84;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj85;
            private global::Microsoft.UI.Xaml.Controls.FontIcon obj86;
            private global::Microsoft.UI.Xaml.Controls.StackPanel obj87;
            private global::Microsoft.UI.Xaml.Controls.DropDownButton obj88;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj89;
            private global::Microsoft.UI.Xaml.Controls.ListView obj90;
            
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj98;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj99;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj100;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj101;
            private global::Microsoft.UI.Xaml.Controls.Border obj102;
            private global::Microsoft.UI.Xaml.Controls.TextBlock obj103;
            private global::Microsoft.UI.Xaml.Controls.FontIcon obj104;
            private global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.KartOdemePage_obj1_BindingsTracking bindingsTracking;

            private System.Collections.Generic.Dictionary<string, KartOdemePage_obj1_Bindings.InvokeFunctionDelegate> PendingFunctionBindings = new System.Collections.Generic.Dictionary<string, KartOdemePage_obj1_Bindings.InvokeFunctionDelegate>();
    
            public KartOdemePage_obj1_Bindings()
            {
                bindingsTracking = new global::ValbeLia.Desktop.Views.KartOdemePage.KartOdemePage_obj1_Bindings.KartOdemePage_obj1_BindingsTracking(this);
            }
        }
    }
}

#pragma warning restore 1591
