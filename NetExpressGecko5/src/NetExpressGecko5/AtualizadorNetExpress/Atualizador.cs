namespace NetExpressGecko5.AtualizadorNetExpress
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.6.1087.0")]
    [Serializable]
    [XmlType(Namespace = "http://webservice.bravetix.com.br/")]
    public class IOException : INotifyPropertyChanged
    {
        #region Fields

        private string messageField;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IOException"/> class. 
        /// </summary>
        public IOException()
        {
        }

        #endregion

        #region Public Events

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Public Properties

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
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

        #endregion

        #region Methods

        /// <summary>
        /// The raise property changed.
        /// </summary>
        /// <param name="propertyName">
        /// The property name.
        /// </param>
        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.6.1087.0")]
    [Serializable]
    [XmlType(Namespace = "http://webservice.bravetix.com.br/")]
    public class ParseException : INotifyPropertyChanged
    {
        #region Fields

        private int errorTypeField;

        private bool errorTypeFieldSpecified;

        private string messageField;

        private int positionField;

        private bool positionFieldSpecified;

        private object unexpectedObjectField;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ParseException"/> class. 
        /// </summary>
        public ParseException()
        {
        }

        #endregion

        #region Public Events

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Public Properties

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public int errorType
        {
            get
            {
                return this.errorTypeField;
            }

            set
            {
                this.errorTypeField = value;
                this.RaisePropertyChanged("errorType");
            }
        }

        [XmlIgnore]
        public bool errorTypeSpecified
        {
            get
            {
                return this.errorTypeFieldSpecified;
            }

            set
            {
                this.errorTypeFieldSpecified = value;
                this.RaisePropertyChanged("errorTypeSpecified");
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 3)]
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

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public int position
        {
            get
            {
                return this.positionField;
            }

            set
            {
                this.positionField = value;
                this.RaisePropertyChanged("position");
            }
        }

        [XmlIgnore]
        public bool positionSpecified
        {
            get
            {
                return this.positionFieldSpecified;
            }

            set
            {
                this.positionFieldSpecified = value;
                this.RaisePropertyChanged("positionSpecified");
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public object unexpectedObject
        {
            get
            {
                return this.unexpectedObjectField;
            }

            set
            {
                this.unexpectedObjectField = value;
                this.RaisePropertyChanged("unexpectedObject");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The raise property changed.
        /// </summary>
        /// <param name="propertyName">
        /// The property name.
        /// </param>
        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

    [DebuggerStepThrough]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [MessageContract(WrapperName = "down" + "loadZipado", WrapperNamespace = "http://webservice.bravetix.com.br/", IsWrapped = true)]
    public class downloadZipado
    {
        #region Fields

        [MessageBodyMember(Namespace = "http://webservice.bravetix.com.br/", Order = 0)]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string versaoClienteAtual;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="downloadZipado"/> class. 
        /// </summary>
        public downloadZipado()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="downloadZipado"/> class.
        /// </summary>
        /// <param name="versaoClienteAtual">
        /// The versao cliente atual.
        /// </param>
        public downloadZipado(string versaoClienteAtual)
        {
            this.versaoClienteAtual = versaoClienteAtual;
        }

        #endregion
    }

    [DebuggerStepThrough]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [MessageContract(WrapperName = "downl" + "oadZipadoResponse", WrapperNamespace = "http://webservice.bravetix.com.br/", IsWrapped = true)]
    public class downloadZipadoResponse
    {
        #region Fields

        [MessageBodyMember(Namespace = "http://webservice.bravetix.com.br/", Order = 0)]
        [XmlElement(DataType = "base64Binary", Form = XmlSchemaForm.Unqualified)]
        public byte[] @return;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="downloadZipadoResponse"/> class. 
        /// </summary>
        public downloadZipadoResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="downloadZipadoResponse"/> class.
        /// </summary>
        /// <param name="return">
        /// The return.
        /// </param>
        public downloadZipadoResponse(byte[] @return)
        {
            this.@return = @return;
        }

        #endregion
    }

    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "in" + "fo" + "Atualizacao" + "NE", WrapperNamespace = "http://webservice.bravetix.com.br/", IsWrapped = true)]
    [DebuggerStepThrough]
    public class infoAtualizacaoNE
    {
        #region Fields

        [MessageBodyMember(Namespace = "http://webservice.bravetix.com.br/", Order = 0)]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string infoClientNE;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="infoAtualizacaoNE"/> class. 
        /// </summary>
        public infoAtualizacaoNE()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="infoAtualizacaoNE"/> class.
        /// </summary>
        /// <param name="infoClientNE">
        /// The info client ne.
        /// </param>
        public infoAtualizacaoNE(string infoClientNE)
        {
            this.infoClientNE = infoClientNE;
        }

        #endregion
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [MessageContract(WrapperName = "in" + "fo" + "Atualizacao" + "NEResponse", WrapperNamespace = "http://webservice.bravetix.com.br/", IsWrapped = true)]
    [DebuggerStepThrough]
    public class infoAtualizacaoNEResponse
    {
        #region Fields

        [MessageBodyMember(Namespace = "http://webservice.bravetix.com.br/", Order = 0)]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string @return;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="infoAtualizacaoNEResponse"/> class. 
        /// </summary>
        public infoAtualizacaoNEResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="infoAtualizacaoNEResponse"/> class.
        /// </summary>
        /// <param name="return">
        /// The return.
        /// </param>
        public infoAtualizacaoNEResponse(string @return)
        {
            this.@return = @return;
        }

        #endregion
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [MessageContract(WrapperName = "ret" + "orna" + "HashCo" + "nformeVersao", WrapperNamespace = "http://webservice.bravetix.com.br/", IsWrapped = true)]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class retornaHashConformeVersao
    {
        #region Fields

        [MessageBodyMember(Namespace = "http://webservice.bravetix.com.br/", Order = 0)]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string versaoCliente;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="retornaHashConformeVersao"/> class. 
        /// </summary>
        public retornaHashConformeVersao()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="retornaHashConformeVersao"/> class.
        /// </summary>
        /// <param name="versaoCliente">
        /// The versao cliente.
        /// </param>
        public retornaHashConformeVersao(string versaoCliente)
        {
            this.versaoCliente = versaoCliente;
        }

        #endregion
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [MessageContract(WrapperName = "ret" + "orna" + "HashCo" + "nformeVersaoResponse", WrapperNamespace = "http://webservice.bravetix.com.br/", IsWrapped = true)]
    [DebuggerStepThrough]
    public class retornaHashConformeVersaoResponse
    {
        #region Fields

        [MessageBodyMember(Namespace = "http://webservice.bravetix.com.br/", Order = 0)]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string @return;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="retornaHashConformeVersaoResponse"/> class. 
        /// </summary>
        public retornaHashConformeVersaoResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="retornaHashConformeVersaoResponse"/> class.
        /// </summary>
        /// <param name="return">
        /// The return.
        /// </param>
        public retornaHashConformeVersaoResponse(string @return)
        {
            this.@return = @return;
        }

        #endregion
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "ve" + "rsaoAtual" + "NE", WrapperNamespace = "http://webservice.bravetix.com.br/", IsWrapped = true)]
    public class versaoAtualNE
    {
        #region Fields

        [MessageBodyMember(Namespace = "http://webservice.bravetix.com.br/", Order = 0)]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string versaoCliente;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="versaoAtualNE"/> class. 
        /// </summary>
        public versaoAtualNE()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="versaoAtualNE"/> class.
        /// </summary>
        /// <param name="versaoCliente">
        /// The versao cliente.
        /// </param>
        public versaoAtualNE(string versaoCliente)
        {
            this.versaoCliente = versaoCliente;
        }

        #endregion
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "ve" + "rsaoAtual" + "NEResponse", WrapperNamespace = "http://webservice.bravetix.com.br/", IsWrapped = true)]
    public class versaoAtualNEResponse
    {
        #region Fields

        [MessageBodyMember(Namespace = "http://webservice.bravetix.com.br/", Order = 0)]
        [XmlElement(DataType = "base64Binary", Form = XmlSchemaForm.Unqualified)]
        public byte[] @return;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="versaoAtualNEResponse"/> class. 
        /// </summary>
        public versaoAtualNEResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="versaoAtualNEResponse"/> class.
        /// </summary>
        /// <param name="return">
        /// The return.
        /// </param>
        public versaoAtualNEResponse(byte[] @return)
        {
            this.@return = @return;
        }

        #endregion
    }
}
