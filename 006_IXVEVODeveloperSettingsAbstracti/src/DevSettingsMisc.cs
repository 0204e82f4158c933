namespace IXVEVO.DeveloperSettings.Abstractions
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DevSettingsMisc
    {

        private bool testModeField;

        private bool isOfficeModeOnField;

        private bool phoneModeField;

        private bool prototypeModeField;

        private bool mnsTestServerModeField;

        private bool arsTestServerModeField;

        private bool awcByBleOnlyModeField;

        private MiscFeature[] miscFeatures;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool TestMode
        {
            get
            {
                return this.testModeField;
            }
            set
            {
                this.testModeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsOfficeModeOn
        {
            get
            {
                return this.isOfficeModeOnField;
            }
            set
            {
                this.isOfficeModeOnField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool PhoneMode
        {
            get
            {
                return this.phoneModeField;
            }
            set
            {
                this.phoneModeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool PrototypeMode
        {
            get
            {
                return this.prototypeModeField;
            }
            set
            {
                this.prototypeModeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool MnsTestServerMode
        {
            get
            {
                return this.mnsTestServerModeField;
            }
            set
            {
                this.mnsTestServerModeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ArsTestServerMode
        {
            get
            {
                return this.arsTestServerModeField;
            }
            set
            {
                this.arsTestServerModeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool AwcByBleOnlyMode
        {
            get
            {
                return this.awcByBleOnlyModeField;
            }
            set
            {
                this.awcByBleOnlyModeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MiscFeature[] MiscFeatures
        {
            get
            {
                return this.miscFeatures;
            }
            set
            {
                this.miscFeatures = value;
            }
        }
    }
}
