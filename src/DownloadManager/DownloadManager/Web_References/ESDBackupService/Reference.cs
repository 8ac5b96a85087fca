namespace downloadManager.ESDBackupService {
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.ServiceModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.esd.example/")]
    [System.SerializableAttribute()]
    public partial class releaseInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string releaseNameField;
        
        private string releaseTypeField;
        
        private string platFormField;
        
        private string messageField;
        
        private string errCodeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string releaseName {
            get {
                return this.releaseNameField;
            }
            set {
                this.releaseNameField = value;
				
					this.RaisePropertyChanged("releaseName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string releaseType {
            get {
                return this.releaseTypeField;
            }
            set {
                this.releaseTypeField = value;
				
					this.RaisePropertyChanged("releaseType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string platForm {
            get {
                return this.platFormField;
            }
            set {
                this.platFormField = value;
				
					this.RaisePropertyChanged("platForm");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
				
					this.RaisePropertyChanged("message");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string errCode {
            get {
                return this.errCodeField;
            }
            set {
                this.errCodeField = value;
				
					this.RaisePropertyChanged("errCode");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected  void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null)) {
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.esd.example/")]
    [System.SerializableAttribute()]
    public partial class paramInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string paramNameField;
        
        private string paramValueField;
        
        private bool hashedField;
        
        private bool hashedFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string paramName {
            get {
                return this.paramNameField;
            }
            set {
                this.paramNameField = value;
				
					this.RaisePropertyChanged("paramName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string paramValue {
            get {
                return this.paramValueField;
            }
            set {
                this.paramValueField = value;
				
					this.RaisePropertyChanged("paramValue");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public bool hashed {
            get {
                return this.hashedField;
            }
            set {
                this.hashedField = value;
				
					this.RaisePropertyChanged("hashed");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hashedSpecified {
            get {
                return this.hashedFieldSpecified;
            }
            set {
                this.hashedFieldSpecified = value;
				
					this.RaisePropertyChanged("hashedSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected  void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null)) {
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.esd.example/")]
    [System.SerializableAttribute()]
    public partial class URLInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string urlField;
        
        private string timeToLiveField;
        
        private string encrpytedUrlField;
        
        private string messageField;
        
        private string errCodeField;
        
        private paramInfo[] paramListField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
				
					this.RaisePropertyChanged("url");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string timeToLive {
            get {
                return this.timeToLiveField;
            }
            set {
                this.timeToLiveField = value;
				
					this.RaisePropertyChanged("timeToLive");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string encrpytedUrl {
            get {
                return this.encrpytedUrlField;
            }
            set {
                this.encrpytedUrlField = value;
				
					this.RaisePropertyChanged("encrpytedUrl");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
				
					this.RaisePropertyChanged("message");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string errCode {
            get {
                return this.errCodeField;
            }
            set {
                this.errCodeField = value;
				
					this.RaisePropertyChanged("errCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("paramList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public paramInfo[] paramList {
            get {
                return this.paramListField;
            }
            set {
                this.paramListField = value;
				
					this.RaisePropertyChanged("paramList");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected  void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null)) {
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName="removeEntitlementReq", WrapperNamespace="http://webservice.esd.example/", IsWrapped=true)]
    public partial class removeUserEntitlementRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=0)]
        public string adminLoginId;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=1)]
        public string adminPassword;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=2)]
        public string loginIdForEntitlement;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("releaseList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=3)]
        public releaseInfo[] releaseList;
        
        /// <remarks/>
        public removeUserEntitlementRequest() {
        }
        
        /// <remarks/>
        public removeUserEntitlementRequest(string adminLoginId, string adminPassword, string loginIdForEntitlement, releaseInfo[] releaseList) {
            this.adminLoginId = adminLoginId;
            this.adminPassword = adminPassword;
            this.loginIdForEntitlement = loginIdForEntitlement;
            this.releaseList = releaseList;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName="removeEntitlementRes", WrapperNamespace="http://webservice.esd.example/", IsWrapped=true)]
    public partial class removeUserEntitlementResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=0)]
        public bool success;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=1)]
        public string message;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=2)]
        public string errCode;
        
        /// <remarks/>
        public removeUserEntitlementResponse() {
        }
        
        /// <remarks/>
        public removeUserEntitlementResponse(bool success, string message, string errCode) {
            this.success = success;
            this.message = message;
            this.errCode = errCode;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName="getEntitlementForAdminRes", WrapperNamespace="http://webservice.esd.example/", IsWrapped=true)]
    public partial class getUserEntitlementForAdminResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=0)]
        public bool success;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=1)]
        public string message;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=2)]
        public string errCode;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("releaseList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=3)]
        public releaseInfo[] releaseList;
        
        /// <remarks/>
        public getUserEntitlementForAdminResponse() {
        }
        
        /// <remarks/>
        public getUserEntitlementForAdminResponse(bool success, string message, string errCode, releaseInfo[] releaseList) {
            this.success = success;
            this.message = message;
            this.errCode = errCode;
            this.releaseList = releaseList;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName="getUserEntitlementRes", WrapperNamespace="http://webservice.esd.example/", IsWrapped=true)]
    public partial class getUserEntitlementResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=0)]
        public bool success;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=1)]
        public string errCode;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=2)]
        public string message;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("releaseList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=3)]
        public releaseInfo[] releaseList;
        
        /// <remarks/>
        public getUserEntitlementResponse() {
        }
        
        /// <remarks/>
        public getUserEntitlementResponse(bool success, string errCode, string message, releaseInfo[] releaseList) {
            this.success = success;
            this.errCode = errCode;
            this.message = message;
            this.releaseList = releaseList;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName="getURLEncryptionReq", WrapperNamespace="http://webservice.esd.example/", IsWrapped=true)]
    public partial class getURLEncryptionRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=0)]
        public string authenticationToken;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("urlList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=1)]
        public URLInfo[] urlList;
        
        /// <remarks/>
        public getURLEncryptionRequest() {
        }
        
        /// <remarks/>
        public getURLEncryptionRequest(string authenticationToken, URLInfo[] urlList) {
            this.authenticationToken = authenticationToken;
            this.urlList = urlList;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName="getURLEncryptionRes", WrapperNamespace="http://webservice.esd.example/", IsWrapped=true)]
    public partial class getURLEncryptionResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=0)]
        public bool success;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=1)]
        public string errCode;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=2)]
        public string message;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("urlList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=3)]
        public URLInfo[] urlList;
        
        /// <remarks/>
        public getURLEncryptionResponse() {
        }
        
        /// <remarks/>
        public getURLEncryptionResponse(bool success, string errCode, string message, URLInfo[] urlList) {
            this.success = success;
            this.errCode = errCode;
            this.message = message;
            this.urlList = urlList;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName="getURLForStaticFilesReq", WrapperNamespace="http://webservice.esd.example/", IsWrapped=true)]
    public partial class getURLForStaticFilesRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=0)]
        public string authenticationToken;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("urlList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=1)]
        public URLInfo[] urlList;
        
        /// <remarks/>
        public getURLForStaticFilesRequest() {
        }
        
        /// <remarks/>
        public getURLForStaticFilesRequest(string authenticationToken, URLInfo[] urlList) {
            this.authenticationToken = authenticationToken;
            this.urlList = urlList;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName="getURLForStaticFilesRes", WrapperNamespace="http://webservice.esd.example/", IsWrapped=true)]
    public partial class getURLForStaticFilesResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=0)]
        public bool success;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=1)]
        public string errCode;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=2)]
        public string message;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("urlList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=3)]
        public URLInfo[] urlList;
        
        /// <remarks/>
        public getURLForStaticFilesResponse() {
        }
        
        /// <remarks/>
        public getURLForStaticFilesResponse(bool success, string errCode, string message, URLInfo[] urlList) {
            this.success = success;
            this.errCode = errCode;
            this.message = message;
            this.urlList = urlList;
        }
    }
}
