namespace IXVEVO.DeveloperSettings.Abstractions
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DevSettingsServers
    {

        private owsServerTypes owsServerField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public owsServerTypes OwsServer
        {
            get
            {
                return this.owsServerField;
            }
            set
            {
                this.owsServerField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public enum owsServerTypes
    {        
        
        Undefined,
        
        Pie,
        
        Stage,
        
        Prod,

        main,

        mock,
    }
}
