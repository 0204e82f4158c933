namespace IXVEVO.DeveloperSettings.Abstractions
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public  class DevSettings
    {

        private bool debugOutputField;

        private DevSettingsLogging loggingField;

        private DevSettingsMisc miscField;

        private DevSettingsServers serversField;

        private bool skipOWSCompleteCheck;

        public DevSettings()
        {
            this.DebugOutput = false;
            this.Logging = new DevSettingsLogging();
            this.Misc = new DevSettingsMisc();
            this.Servers = new DevSettingsServers();
            this.SkipOWSCompleteCheck = false;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool DebugOutput
        {
            get
            {
                return this.debugOutputField;
            }
            set
            {
                this.debugOutputField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DevSettingsLogging Logging
        {
            get
            {
                return this.loggingField;
            }
            set
            {
                this.loggingField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        public DevSettingsMisc Misc
        {
            get
            {
                return this.miscField;
            }
            set
            {
                this.miscField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        public DevSettingsServers Servers
        {
            get
            {
                return this.serversField;
            }
            set
            {
                this.serversField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool SkipOWSCompleteCheck
        {
            get
            {
                return this.skipOWSCompleteCheck;
            }
            set
            {
                this.skipOWSCompleteCheck = value;
            }
        }
    }
}
