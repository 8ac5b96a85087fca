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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName="setUserEntitlementReq", WrapperNamespace="http://webservice.esd.example/", IsWrapped=true)]
    public partial class setUserEntitlementRequest {
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string adminLoginId;
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string adminPassword;
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string loginIdForEntitlement;
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("releaseList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public releaseInfo[] releaseList;
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=4)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string domainForEntitlement;
        public setUserEntitlementRequest() {
        }
        public setUserEntitlementRequest(string adminLoginId, string adminPassword, string loginIdForEntitlement, releaseInfo[] releaseList, string domainForEntitlement) {
            this.adminLoginId = adminLoginId;
            this.adminPassword = adminPassword;
            this.loginIdForEntitlement = loginIdForEntitlement;
            this.releaseList = releaseList;
            this.domainForEntitlement = domainForEntitlement;
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName="setUserEntitlementRes", WrapperNamespace="http://webservice.esd.example/", IsWrapped=true)]
    public partial class setUserEntitlementResponse {
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool success;
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errCode;
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string message;
        public setUserEntitlementResponse() {
        }
        public setUserEntitlementResponse(bool success, string errCode, string message) {
            this.success = success;
            this.errCode = errCode;
            this.message = message;
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName="getUserEntitlementForAdminReq", WrapperNamespace="http://webservice.esd.example/", IsWrapped=true)]
    public partial class getUserEntitlementForAdminRequest {
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string adminLoginId;
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string adminPassword;
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string loginIdForEntitlement;
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string domainForEntitlement;
        public getUserEntitlementForAdminRequest() {
        }
        public getUserEntitlementForAdminRequest(string adminLoginId, string adminPassword, string loginIdForEntitlement, string domainForEntitlement) {
            this.adminLoginId = adminLoginId;
            this.adminPassword = adminPassword;
            this.loginIdForEntitlement = loginIdForEntitlement;
            this.domainForEntitlement = domainForEntitlement;
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName="getUserEntitlementReq", WrapperNamespace="http://webservice.esd.example/", IsWrapped=true)]
    public partial class getUserEntitlementRequest {
        [MessageBodyMemberAttribute(Namespace="http://webservice.esd.example/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string authenticationToken;
        public getUserEntitlementRequest() {
        }
        public getUserEntitlementRequest(string authenticationToken) {
            this.authenticationToken = authenticationToken;
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://webservice.esd.example/", ConfigurationName="ESDBackupService.ESDEntitlementServiceAPI")]
    public interface ESDEntitlementServiceAPI {
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        downloadManager.ESDBackupService.createAppSessionResponse createAppSession(downloadManager.ESDBackupService.createAppSessionRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<downloadManager.ESDBackupService.createAppSessionResponse> createAppSessionAsync(downloadManager.ESDBackupService.createAppSessionRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        downloadManager.ESDBackupService.setUserEntitlementResponse setUserEntitlement(downloadManager.ESDBackupService.setUserEntitlementRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<downloadManager.ESDBackupService.setUserEntitlementResponse> setUserEntitlementAsync(downloadManager.ESDBackupService.setUserEntitlementRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        downloadManager.ESDBackupService.removeUserEntitlementResponse removeUserEntitlement(downloadManager.ESDBackupService.removeUserEntitlementRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<downloadManager.ESDBackupService.removeUserEntitlementResponse> removeUserEntitlementAsync(downloadManager.ESDBackupService.removeUserEntitlementRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        downloadManager.ESDBackupService.getUserEntitlementForAdminResponse getUserEntitlementForAdmin(downloadManager.ESDBackupService.getUserEntitlementForAdminRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<downloadManager.ESDBackupService.getUserEntitlementForAdminResponse> getUserEntitlementForAdminAsync(downloadManager.ESDBackupService.getUserEntitlementForAdminRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        downloadManager.ESDBackupService.getUserEntitlementResponse getUserEntitlement(downloadManager.ESDBackupService.getUserEntitlementRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<downloadManager.ESDBackupService.getUserEntitlementResponse> getUserEntitlementAsync(downloadManager.ESDBackupService.getUserEntitlementRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        downloadManager.ESDBackupService.getURLEncryptionResponse getURLEncryption(downloadManager.ESDBackupService.getURLEncryptionRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<downloadManager.ESDBackupService.getURLEncryptionResponse> getURLEncryptionAsync(downloadManager.ESDBackupService.getURLEncryptionRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        downloadManager.ESDBackupService.getURLForStaticFilesResponse getURLForStaticFiles(downloadManager.ESDBackupService.getURLForStaticFilesRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<downloadManager.ESDBackupService.getURLForStaticFilesResponse> getURLForStaticFilesAsync(downloadManager.ESDBackupService.getURLForStaticFilesRequest request);
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ESDEntitlementServiceAPIChannel : downloadManager.ESDBackupService.ESDEntitlementServiceAPI, System.ServiceModel.IClientChannel {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ESDEntitlementServiceAPIClient : System.ServiceModel.ClientBase<ESDEntitlementServiceAPI>, ESDEntitlementServiceAPI {
        public ESDEntitlementServiceAPIClient() {
        }
        public ESDEntitlementServiceAPIClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        public ESDEntitlementServiceAPIClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public ESDEntitlementServiceAPIClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public ESDEntitlementServiceAPIClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        downloadManager.ESDBackupService.createAppSessionResponse downloadManager.ESDBackupService.ESDEntitlementServiceAPI.createAppSession(downloadManager.ESDBackupService.createAppSessionRequest request) {
            return base.Channel.createAppSession(request);
        }
        public bool createAppSession(string loginId, string password, out string errCode, out string message, out string authenticationToken) {
            downloadManager.ESDBackupService.createAppSessionRequest inValue = new downloadManager.ESDBackupService.createAppSessionRequest();
            inValue.loginId = loginId;
            inValue.password = password;
            downloadManager.ESDBackupService.createAppSessionResponse retVal = ((downloadManager.ESDBackupService.ESDEntitlementServiceAPI)(this)).createAppSession(inValue);
            errCode = retVal.errCode;
            message = retVal.message;
            authenticationToken = retVal.authenticationToken;
            return retVal.success;
        }
        public System.Threading.Tasks.Task<downloadManager.ESDBackupService.createAppSessionResponse> createAppSessionAsync(downloadManager.ESDBackupService.createAppSessionRequest request) {
            return base.Channel.createAppSessionAsync(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        downloadManager.ESDBackupService.setUserEntitlementResponse downloadManager.ESDBackupService.ESDEntitlementServiceAPI.setUserEntitlement(downloadManager.ESDBackupService.setUserEntitlementRequest request) {
            return base.Channel.setUserEntitlement(request);
        }
        public bool setUserEntitlement(string adminLoginId, string adminPassword, string loginIdForEntitlement, releaseInfo[] releaseList, string domainForEntitlement, out string message, out string errCode) {
            downloadManager.ESDBackupService.setUserEntitlementRequest inValue = new downloadManager.ESDBackupService.setUserEntitlementRequest();
            inValue.adminLoginId = adminLoginId;
            inValue.adminPassword = adminPassword;
            inValue.loginIdForEntitlement = loginIdForEntitlement;
            inValue.releaseList = releaseList;
            inValue.domainForEntitlement = domainForEntitlement;
            downloadManager.ESDBackupService.setUserEntitlementResponse retVal = ((downloadManager.ESDBackupService.ESDEntitlementServiceAPI)(this)).setUserEntitlement(inValue);
            message = retVal.message;
            errCode = retVal.errCode;
            return retVal.success;
        }
        public System.Threading.Tasks.Task<downloadManager.ESDBackupService.setUserEntitlementResponse> setUserEntitlementAsync(downloadManager.ESDBackupService.setUserEntitlementRequest request) {
            return base.Channel.setUserEntitlementAsync(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        downloadManager.ESDBackupService.removeUserEntitlementResponse downloadManager.ESDBackupService.ESDEntitlementServiceAPI.removeUserEntitlement(downloadManager.ESDBackupService.removeUserEntitlementRequest request) {
            return base.Channel.removeUserEntitlement(request);
        }
        public bool removeUserEntitlement(string adminLoginId, string adminPassword, string loginIdForEntitlement, releaseInfo[] releaseList, out string message, out string errCode) {
            downloadManager.ESDBackupService.removeUserEntitlementRequest inValue = new downloadManager.ESDBackupService.removeUserEntitlementRequest();
            inValue.adminLoginId = adminLoginId;
            inValue.adminPassword = adminPassword;
            inValue.loginIdForEntitlement = loginIdForEntitlement;
            inValue.releaseList = releaseList;
            downloadManager.ESDBackupService.removeUserEntitlementResponse retVal = ((downloadManager.ESDBackupService.ESDEntitlementServiceAPI)(this)).removeUserEntitlement(inValue);
            message = retVal.message;
            errCode = retVal.errCode;
            return retVal.success;
        }
        public System.Threading.Tasks.Task<downloadManager.ESDBackupService.removeUserEntitlementResponse> removeUserEntitlementAsync(downloadManager.ESDBackupService.removeUserEntitlementRequest request) {
            return base.Channel.removeUserEntitlementAsync(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        downloadManager.ESDBackupService.getUserEntitlementForAdminResponse downloadManager.ESDBackupService.ESDEntitlementServiceAPI.getUserEntitlementForAdmin(downloadManager.ESDBackupService.getUserEntitlementForAdminRequest request) {
            return base.Channel.getUserEntitlementForAdmin(request);
        }
        public bool getUserEntitlementForAdmin(string adminLoginId, string adminPassword, string loginIdForEntitlement, string domainForEntitlement, out string message, out string errCode, out releaseInfo[] releaseList) {
            downloadManager.ESDBackupService.getUserEntitlementForAdminRequest inValue = new downloadManager.ESDBackupService.getUserEntitlementForAdminRequest();
            inValue.adminLoginId = adminLoginId;
            inValue.adminPassword = adminPassword;
            inValue.loginIdForEntitlement = loginIdForEntitlement;
            inValue.domainForEntitlement = domainForEntitlement;
            downloadManager.ESDBackupService.getUserEntitlementForAdminResponse retVal = ((downloadManager.ESDBackupService.ESDEntitlementServiceAPI)(this)).getUserEntitlementForAdmin(inValue);
            message = retVal.message;
            errCode = retVal.errCode;
            releaseList = retVal.releaseList;
            return retVal.success;
        }
        public System.Threading.Tasks.Task<downloadManager.ESDBackupService.getUserEntitlementForAdminResponse> getUserEntitlementForAdminAsync(downloadManager.ESDBackupService.getUserEntitlementForAdminRequest request) {
            return base.Channel.getUserEntitlementForAdminAsync(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        downloadManager.ESDBackupService.getUserEntitlementResponse downloadManager.ESDBackupService.ESDEntitlementServiceAPI.getUserEntitlement(downloadManager.ESDBackupService.getUserEntitlementRequest request) {
            return base.Channel.getUserEntitlement(request);
        }
        public bool getUserEntitlement(string authenticationToken, out string errCode, out string message, out releaseInfo[] releaseList) {
            downloadManager.ESDBackupService.getUserEntitlementRequest inValue = new downloadManager.ESDBackupService.getUserEntitlementRequest();
            inValue.authenticationToken = authenticationToken;
            downloadManager.ESDBackupService.getUserEntitlementResponse retVal = ((downloadManager.ESDBackupService.ESDEntitlementServiceAPI)(this)).getUserEntitlement(inValue);
            errCode = retVal.errCode;
            message = retVal.message;
            releaseList = retVal.releaseList;
            return retVal.success;
        }
        public System.Threading.Tasks.Task<downloadManager.ESDBackupService.getUserEntitlementResponse> getUserEntitlementAsync(downloadManager.ESDBackupService.getUserEntitlementRequest request) {
            return base.Channel.getUserEntitlementAsync(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        downloadManager.ESDBackupService.getURLEncryptionResponse downloadManager.ESDBackupService.ESDEntitlementServiceAPI.getURLEncryption(downloadManager.ESDBackupService.getURLEncryptionRequest request) {
            return base.Channel.getURLEncryption(request);
        }
        public bool getURLEncryption(string authenticationToken, ref URLInfo[] urlList, out string errCode, out string message) {
            downloadManager.ESDBackupService.getURLEncryptionRequest inValue = new downloadManager.ESDBackupService.getURLEncryptionRequest();
            inValue.authenticationToken = authenticationToken;
            inValue.urlList = urlList;
            downloadManager.ESDBackupService.getURLEncryptionResponse retVal = ((downloadManager.ESDBackupService.ESDEntitlementServiceAPI)(this)).getURLEncryption(inValue);
            errCode = retVal.errCode;
            message = retVal.message;
            urlList = retVal.urlList;
            return retVal.success;
        }
        public System.Threading.Tasks.Task<downloadManager.ESDBackupService.getURLEncryptionResponse> getURLEncryptionAsync(downloadManager.ESDBackupService.getURLEncryptionRequest request) {
            return base.Channel.getURLEncryptionAsync(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        downloadManager.ESDBackupService.getURLForStaticFilesResponse downloadManager.ESDBackupService.ESDEntitlementServiceAPI.getURLForStaticFiles(downloadManager.ESDBackupService.getURLForStaticFilesRequest request) {
            return base.Channel.getURLForStaticFiles(request);
        }
        public bool getURLForStaticFiles(string authenticationToken, ref URLInfo[] urlList, out string errCode, out string message) {
            downloadManager.ESDBackupService.getURLForStaticFilesRequest inValue = new downloadManager.ESDBackupService.getURLForStaticFilesRequest();
            inValue.authenticationToken = authenticationToken;
            inValue.urlList = urlList;
            downloadManager.ESDBackupService.getURLForStaticFilesResponse retVal = ((downloadManager.ESDBackupService.ESDEntitlementServiceAPI)(this)).getURLForStaticFiles(inValue);
            errCode = retVal.errCode;
            message = retVal.message;
            urlList = retVal.urlList;
            return retVal.success;
        }
        public System.Threading.Tasks.Task<downloadManager.ESDBackupService.getURLForStaticFilesResponse> getURLForStaticFilesAsync(downloadManager.ESDBackupService.getURLForStaticFilesRequest request) {
            return base.Channel.getURLForStaticFilesAsync(request);
        }
    }
}
