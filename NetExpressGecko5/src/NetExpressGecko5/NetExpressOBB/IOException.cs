namespace NetExpressGecko5.NetExpressOBB
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// XML-serialized fault detail type; only its message element is mapped, and setting it raises
    /// PropertyChanged.
    /// </summary>
    [Serializable, DebuggerStepThrough, GeneratedCode("System.Xml", "4.6.1087.0"), XmlType(Namespace="http://webservice.provider.example/"), DesignerCategory("code")]
    public class IOException : INotifyPropertyChanged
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
        /// Copies the handler to a local first so a subscriber removed between the null check and
        /// the call cannot cause a null dereference.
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
