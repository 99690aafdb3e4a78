using System.Xml.Serialization;

namespace BackupClient.Oem.target
{
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlType(AnonymousType=true, Namespace="http://schemas.microsoft.com/developer/msbuild/2003")]
    public class ProjectPropertyGroup {
        
        private string outputPathField;
        
        private string baseIntermediateOutputPathField;
        
        private string intermediateOutputPathField;
        
        private string oEM_PrefixField;
        
        private string oEM_ProductNameField;
        
        private string oEM_MfgShortField;
        
        private string oEM_MfgLongField;
        
        private string oEM_BuildNumberField;
        
        private string oEM_RevisionNumberField;
        
        private string conditionField;
        
        public string OutputPath {
            get {
                return this.outputPathField;
            }
            set {
                this.outputPathField = value;
            }
        }
        
        public string BaseIntermediateOutputPath {
            get {
                return this.baseIntermediateOutputPathField;
            }
            set {
                this.baseIntermediateOutputPathField = value;
            }
        }
        
        public string IntermediateOutputPath {
            get {
                return this.intermediateOutputPathField;
            }
            set {
                this.intermediateOutputPathField = value;
            }
        }
        
        public string OEM_Prefix {
            get {
                return this.oEM_PrefixField;
            }
            set {
                this.oEM_PrefixField = value;
            }
        }
        
        public string OEM_ProductName {
            get {
                return this.oEM_ProductNameField;
            }
            set {
                this.oEM_ProductNameField = value;
            }
        }
        
        public string OEM_MfgShort {
            get {
                return this.oEM_MfgShortField;
            }
            set {
                this.oEM_MfgShortField = value;
            }
        }
        
        public string OEM_MfgLong {
            get {
                return this.oEM_MfgLongField;
            }
            set {
                this.oEM_MfgLongField = value;
            }
        }
        
        public string OEM_BuildNumber {
            get {
                return this.oEM_BuildNumberField;
            }
            set {
                this.oEM_BuildNumberField = value;
            }
        }
        
        public string OEM_RevisionNumber {
            get {
                return this.oEM_RevisionNumberField;
            }
            set {
                this.oEM_RevisionNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Condition {
            get {
                return this.conditionField;
            }
            set {
                this.conditionField = value;
            }
        }
    }
}
