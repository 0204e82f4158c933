namespace IXVEVO.DeveloperSettings.Abstractions
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DevSettingsLogging
    {

        private bool enabledField;

        private int maxLogLevelField;

        private bool oobeLoggingField;

        public DevSettingsLogging()
        {
            this.Enabled = false;
            this.MaxLogLevel = 10;
            this.OobeLogging = true;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Enabled
        {
            get
            {
                return this.enabledField;
            }
            set
            {
                this.enabledField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int MaxLogLevel
        {
            get
            {
                return this.maxLogLevelField;
            }
            set
            {
                this.maxLogLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool OobeLogging
        {
            get
            {
                return this.oobeLoggingField;
            }
            set
            {
                this.oobeLoggingField = value;
            }
        }
    }
}
