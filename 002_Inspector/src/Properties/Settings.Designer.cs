namespace Inspector.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.6.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DebugMarkTypes {
            get {
                return ((string)(this["DebugMarkTypes"]));
            }
            set {
                this["DebugMarkTypes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowFormattingSymbols {
            get {
                return ((bool)(this["ShowFormattingSymbols"]));
            }
            set {
                this["ShowFormattingSymbols"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DebugDrawRuler {
            get {
                return ((bool)(this["DebugDrawRuler"]));
            }
            set {
                this["DebugDrawRuler"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DebugFillMarkedSpace {
            get {
                return ((bool)(this["DebugFillMarkedSpace"]));
            }
            set {
                this["DebugFillMarkedSpace"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DebugDrawTextFragments {
            get {
                return ((bool)(this["DebugDrawTextFragments"]));
            }
            set {
                this["DebugDrawTextFragments"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DebugDrawDocumentGrids {
            get {
                return ((bool)(this["DebugDrawDocumentGrids"]));
            }
            set {
                this["DebugDrawDocumentGrids"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DebugClippingEnabled {
            get {
                return ((bool)(this["DebugClippingEnabled"]));
            }
            set {
                this["DebugClippingEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DebugBreakOnFail {
            get {
                return ((bool)(this["DebugBreakOnFail"]));
            }
            set {
                this["DebugBreakOnFail"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool KeepOnSamePage {
            get {
                return ((bool)(this["KeepOnSamePage"]));
            }
            set {
                this["KeepOnSamePage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DebugShowBlankPages {
            get {
                return ((bool)(this["DebugShowBlankPages"]));
            }
            set {
                this["DebugShowBlankPages"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RenderMarginMarks {
            get {
                return ((bool)(this["RenderMarginMarks"]));
            }
            set {
                this["RenderMarginMarks"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DebugClippingOutlines {
            get {
                return ((bool)(this["DebugClippingOutlines"]));
            }
            set {
                this["DebugClippingOutlines"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DrawSignatures {
            get {
                return ((bool)(this["DrawSignatures"]));
            }
            set {
                this["DrawSignatures"] = value;
            }
        }
    }
}
