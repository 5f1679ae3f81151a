namespace NetExpressGecko5.NetExpressOBB
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// XML-serialized fault detail type carrying just a message; setting it raises PropertyChanged.
    /// </summary>
    [Serializable, DebuggerStepThrough, GeneratedCode("System.Xml", "4.6.1087.0"), XmlType(Namespace="http://webservice.provider.example/"), DesignerCategory("code")]
    public class InterruptedException : INotifyPropertyChanged
    {
        private string messageField;

        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string message
        {
            get
            {
                return this.messageField;
            }
            set
            {
                this.messageField = value;
                this.RaisePropertyChanged("message");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Local copy of the event guards against the handler list becoming null after the check.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
