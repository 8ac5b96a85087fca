namespace downloadManager.ESDRegService {
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="createAppSessionReq", WrapperNamespace="http://webservice.esd.minelix.com/", IsWrapped=true)]
    public partial class createAppSessionRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string loginId;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string password;
        public createAppSessionRequest() {
        }
        public createAppSessionRequest(string loginId, string password) {
            this.loginId = loginId;
            this.password = password;
        }
    }
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="createAppSessionRes", WrapperNamespace="http://webservice.esd.minelix.com/", IsWrapped=true)]
    public partial class createAppSessionResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool success;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errCode;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string message;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string authenticationToken;
        public createAppSessionResponse() {
        }
        public createAppSessionResponse(bool success, string errCode, string message, string authenticationToken) {
            this.success = success;
            this.errCode = errCode;
            this.message = message;
            this.authenticationToken = authenticationToken;
        }
    }
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="setUserEntitlementReq", WrapperNamespace="http://webservice.esd.minelix.com/", IsWrapped=true)]
    public partial class setUserEntitlementRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string adminLoginId;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string adminPassword;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string loginIdForEntitlement;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("releaseList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public releaseInfo[] releaseList;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=4)]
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
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="setUserEntitlementRes", WrapperNamespace="http://webservice.esd.minelix.com/", IsWrapped=true)]
    public partial class setUserEntitlementResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool success;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errCode;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=2)]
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
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="removeUserEntitlementReq", WrapperNamespace="http://webservice.esd.minelix.com/", IsWrapped=true)]
    public partial class removeUserEntitlementRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string adminLoginId;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string adminPassword;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string loginIdForEntitlement;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("releaseList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public releaseInfo[] releaseList;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=4)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string domainForEntitlement;
        public removeUserEntitlementRequest() {
        }
        public removeUserEntitlementRequest(string adminLoginId, string adminPassword, string loginIdForEntitlement, releaseInfo[] releaseList, string domainForEntitlement) {
            this.adminLoginId = adminLoginId;
            this.adminPassword = adminPassword;
            this.loginIdForEntitlement = loginIdForEntitlement;
            this.releaseList = releaseList;
            this.domainForEntitlement = domainForEntitlement;
        }
    }
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="removeUserEntitlementRes", WrapperNamespace="http://webservice.esd.minelix.com/", IsWrapped=true)]
    public partial class removeUserEntitlementResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool success;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errCode;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string message;
        public removeUserEntitlementResponse() {
        }
        public removeUserEntitlementResponse(bool success, string errCode, string message) {
            this.success = success;
            this.errCode = errCode;
            this.message = message;
        }
    }
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getUserEntitlementForAdminReq", WrapperNamespace="http://webservice.esd.minelix.com/", IsWrapped=true)]
    public partial class getUserEntitlementForAdminRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string adminLoginId;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string adminPassword;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string loginIdForEntitlement;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=3)]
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
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getUserEntitlementForAdminRes", WrapperNamespace="http://webservice.esd.minelix.com/", IsWrapped=true)]
    public partial class getUserEntitlementForAdminResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool success;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errCode;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string message;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("releaseList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public releaseInfo[] releaseList;
        public getUserEntitlementForAdminResponse() {
        }
        public getUserEntitlementForAdminResponse(bool success, string errCode, string message, releaseInfo[] releaseList) {
            this.success = success;
            this.errCode = errCode;
            this.message = message;
            this.releaseList = releaseList;
        }
    }
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getUserEntitlementReq", WrapperNamespace="http://webservice.esd.minelix.com/", IsWrapped=true)]
    public partial class getUserEntitlementRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string authenticationToken;
        public getUserEntitlementRequest() {
        }
        public getUserEntitlementRequest(string authenticationToken) {
            this.authenticationToken = authenticationToken;
        }
    }
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getUserEntitlementRes", WrapperNamespace="http://webservice.esd.minelix.com/", IsWrapped=true)]
    public partial class getUserEntitlementResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool success;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errCode;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string message;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("releaseList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public releaseInfo[] releaseList;
        public getUserEntitlementResponse() {
        }
        public getUserEntitlementResponse(bool success, string errCode, string message, releaseInfo[] releaseList) {
            this.success = success;
            this.errCode = errCode;
            this.message = message;
            this.releaseList = releaseList;
        }
    }
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getURLEncryptionReq", WrapperNamespace="http://webservice.esd.minelix.com/", IsWrapped=true)]
    public partial class getURLEncryptionRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string authenticationToken;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("urlList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public URLInfo[] urlList;
        public getURLEncryptionRequest() {
        }
        public getURLEncryptionRequest(string authenticationToken, URLInfo[] urlList) {
            this.authenticationToken = authenticationToken;
            this.urlList = urlList;
        }
    }
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getURLEncryptionRes", WrapperNamespace="http://webservice.esd.minelix.com/", IsWrapped=true)]
    public partial class getURLEncryptionResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool success;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errCode;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string message;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("urlList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public URLInfo[] urlList;
        public getURLEncryptionResponse() {
        }
        public getURLEncryptionResponse(bool success, string errCode, string message, URLInfo[] urlList) {
            this.success = success;
            this.errCode = errCode;
            this.message = message;
            this.urlList = urlList;
        }
    }
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getURLForStaticFilesReq", WrapperNamespace="http://webservice.esd.minelix.com/", IsWrapped=true)]
    public partial class getURLForStaticFilesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string authenticationToken;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("urlList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public URLInfo[] urlList;
        public getURLForStaticFilesRequest() {
        }
        public getURLForStaticFilesRequest(string authenticationToken, URLInfo[] urlList) {
            this.authenticationToken = authenticationToken;
            this.urlList = urlList;
        }
    }
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getURLForStaticFilesRes", WrapperNamespace="http://webservice.esd.minelix.com/", IsWrapped=true)]
    public partial class getURLForStaticFilesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool success;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errCode;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string message;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webservice.esd.minelix.com/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("urlList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public URLInfo[] urlList;
        public getURLForStaticFilesResponse() {
        }
        public getURLForStaticFilesResponse(bool success, string errCode, string message, URLInfo[] urlList) {
            this.success = success;
            this.errCode = errCode;
            this.message = message;
            this.urlList = urlList;
        }
    }
    [System.Diagnostics.DebuggerStepThrough()]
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
        downloadManager.ESDRegService.createAppSessionResponse downloadManager.ESDRegService.ESDEntitlementServiceAPI.createAppSession(downloadManager.ESDRegService.createAppSessionRequest request) {
            return base.Channel.createAppSession(request);
        }
        public bool createAppSession(string loginId, string password, out string errCode, out string message, out string authenticationToken) {
            downloadManager.ESDRegService.createAppSessionRequest inValue = new downloadManager.ESDRegService.createAppSessionRequest();
            inValue.loginId = loginId;
            inValue.password = password;
            downloadManager.ESDRegService.createAppSessionResponse retVal = ((downloadManager.ESDRegService.ESDEntitlementServiceAPI)(this)).createAppSession(inValue);
            errCode = retVal.errCode;
            message = retVal.message;
            authenticationToken = retVal.authenticationToken;
            return retVal.success;
        }
        public System.Threading.Tasks.Task<downloadManager.ESDRegService.createAppSessionResponse> createAppSessionAsync(downloadManager.ESDRegService.createAppSessionRequest request) {
            return base.Channel.createAppSessionAsync(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        downloadManager.ESDRegService.setUserEntitlementResponse downloadManager.ESDRegService.ESDEntitlementServiceAPI.setUserEntitlement(downloadManager.ESDRegService.setUserEntitlementRequest request) {
            return base.Channel.setUserEntitlement(request);
        }
        public bool setUserEntitlement(string adminLoginId, string adminPassword, string loginIdForEntitlement, releaseInfo[] releaseList, string domainForEntitlement, out string message, out string errCode) {
            downloadManager.ESDRegService.setUserEntitlementRequest inValue = new downloadManager.ESDRegService.setUserEntitlementRequest();
            inValue.adminLoginId = adminLoginId;
            inValue.adminPassword = adminPassword;
            inValue.loginIdForEntitlement = loginIdForEntitlement;
            inValue.releaseList = releaseList;
            inValue.domainForEntitlement = domainForEntitlement;
            downloadManager.ESDRegService.setUserEntitlementResponse retVal = ((downloadManager.ESDRegService.ESDEntitlementServiceAPI)(this)).setUserEntitlement(inValue);
            message = retVal.message;
            errCode = retVal.errCode;
            return retVal.success;
        }
        public System.Threading.Tasks.Task<downloadManager.ESDRegService.setUserEntitlementResponse> setUserEntitlementAsync(downloadManager.ESDRegService.setUserEntitlementRequest request) {
            return base.Channel.setUserEntitlementAsync(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        downloadManager.ESDRegService.removeUserEntitlementResponse downloadManager.ESDRegService.ESDEntitlementServiceAPI.removeUserEntitlement(downloadManager.ESDRegService.removeUserEntitlementRequest request) {
            return base.Channel.removeUserEntitlement(request);
        }
        public bool removeUserEntitlement(string adminLoginId, string adminPassword, string loginIdForEntitlement, releaseInfo[] releaseList, string domainForEntitlement, out string message, out string errCode) {
            downloadManager.ESDRegService.removeUserEntitlementRequest inValue = new downloadManager.ESDRegService.removeUserEntitlementRequest();
            inValue.adminLoginId = adminLoginId;
            inValue.adminPassword = adminPassword;
            inValue.loginIdForEntitlement = loginIdForEntitlement;
            inValue.releaseList = releaseList;
            inValue.domainForEntitlement = domainForEntitlement;
            downloadManager.ESDRegService.removeUserEntitlementResponse retVal = ((downloadManager.ESDRegService.ESDEntitlementServiceAPI)(this)).removeUserEntitlement(inValue);
            message = retVal.message;
            errCode = retVal.errCode;
            return retVal.success;
        }
        public System.Threading.Tasks.Task<downloadManager.ESDRegService.removeUserEntitlementResponse> removeUserEntitlementAsync(downloadManager.ESDRegService.removeUserEntitlementRequest request) {
            return base.Channel.removeUserEntitlementAsync(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        downloadManager.ESDRegService.getUserEntitlementForAdminResponse downloadManager.ESDRegService.ESDEntitlementServiceAPI.getUserEntitlementForAdmin(downloadManager.ESDRegService.getUserEntitlementForAdminRequest request) {
            return base.Channel.getUserEntitlementForAdmin(request);
        }
        public bool getUserEntitlementForAdmin(string adminLoginId, string adminPassword, string loginIdForEntitlement, string domainForEntitlement, out string message, out string errCode, out releaseInfo[] releaseList) {
            downloadManager.ESDRegService.getUserEntitlementForAdminRequest inValue = new downloadManager.ESDRegService.getUserEntitlementForAdminRequest();
            inValue.adminLoginId = adminLoginId;
            inValue.adminPassword = adminPassword;
            inValue.loginIdForEntitlement = loginIdForEntitlement;
            inValue.domainForEntitlement = domainForEntitlement;
            downloadManager.ESDRegService.getUserEntitlementForAdminResponse retVal = ((downloadManager.ESDRegService.ESDEntitlementServiceAPI)(this)).getUserEntitlementForAdmin(inValue);
            message = retVal.message;
            errCode = retVal.errCode;
            releaseList = retVal.releaseList;
            return retVal.success;
        }
        public System.Threading.Tasks.Task<downloadManager.ESDRegService.getUserEntitlementForAdminResponse> getUserEntitlementForAdminAsync(downloadManager.ESDRegService.getUserEntitlementForAdminRequest request) {
            return base.Channel.getUserEntitlementForAdminAsync(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        downloadManager.ESDRegService.getUserEntitlementResponse downloadManager.ESDRegService.ESDEntitlementServiceAPI.getUserEntitlement(downloadManager.ESDRegService.getUserEntitlementRequest request) {
            return base.Channel.getUserEntitlement(request);
        }
        public bool getUserEntitlement(string authenticationToken, out string errCode, out string message, out releaseInfo[] releaseList) {
            downloadManager.ESDRegService.getUserEntitlementRequest inValue = new downloadManager.ESDRegService.getUserEntitlementRequest();
            inValue.authenticationToken = authenticationToken;
            downloadManager.ESDRegService.getUserEntitlementResponse retVal = ((downloadManager.ESDRegService.ESDEntitlementServiceAPI)(this)).getUserEntitlement(inValue);
            errCode = retVal.errCode;
            message = retVal.message;
            releaseList = retVal.releaseList;
            return retVal.success;
        }
        public System.Threading.Tasks.Task<downloadManager.ESDRegService.getUserEntitlementResponse> getUserEntitlementAsync(downloadManager.ESDRegService.getUserEntitlementRequest request) {
            return base.Channel.getUserEntitlementAsync(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        downloadManager.ESDRegService.getURLEncryptionResponse downloadManager.ESDRegService.ESDEntitlementServiceAPI.getURLEncryption(downloadManager.ESDRegService.getURLEncryptionRequest request) {
            return base.Channel.getURLEncryption(request);
        }
        public bool getURLEncryption(string authenticationToken, ref URLInfo[] urlList, out string errCode, out string message) {
            downloadManager.ESDRegService.getURLEncryptionRequest inValue = new downloadManager.ESDRegService.getURLEncryptionRequest();
            inValue.authenticationToken = authenticationToken;
            inValue.urlList = urlList;
            downloadManager.ESDRegService.getURLEncryptionResponse retVal = ((downloadManager.ESDRegService.ESDEntitlementServiceAPI)(this)).getURLEncryption(inValue);
            errCode = retVal.errCode;
            message = retVal.message;
            urlList = retVal.urlList;
            return retVal.success;
        }
        public System.Threading.Tasks.Task<downloadManager.ESDRegService.getURLEncryptionResponse> getURLEncryptionAsync(downloadManager.ESDRegService.getURLEncryptionRequest request) {
            return base.Channel.getURLEncryptionAsync(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        downloadManager.ESDRegService.getURLForStaticFilesResponse downloadManager.ESDRegService.ESDEntitlementServiceAPI.getURLForStaticFiles(downloadManager.ESDRegService.getURLForStaticFilesRequest request) {
            return base.Channel.getURLForStaticFiles(request);
        }
        public bool getURLForStaticFiles(string authenticationToken, ref URLInfo[] urlList, out string errCode, out string message) {
            downloadManager.ESDRegService.getURLForStaticFilesRequest inValue = new downloadManager.ESDRegService.getURLForStaticFilesRequest();
            inValue.authenticationToken = authenticationToken;
            inValue.urlList = urlList;
            downloadManager.ESDRegService.getURLForStaticFilesResponse retVal = ((downloadManager.ESDRegService.ESDEntitlementServiceAPI)(this)).getURLForStaticFiles(inValue);
            errCode = retVal.errCode;
            message = retVal.message;
            urlList = retVal.urlList;
            return retVal.success;
        }
        public System.Threading.Tasks.Task<downloadManager.ESDRegService.getURLForStaticFilesResponse> getURLForStaticFilesAsync(downloadManager.ESDRegService.getURLForStaticFilesRequest request) {
            return base.Channel.getURLForStaticFilesAsync(request);
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.esd.minelix.com/")]
    [System.SerializableAttribute()]
    public partial class releaseInfo : object, System.ComponentModel.INotifyPropertyChanged {
        private string releaseNameField;
        private string releaseTypeField;
        private string platFormField;
        private string messageField;
        private string errCodeField;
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
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.esd.minelix.com/")]
    [System.SerializableAttribute()]
    public partial class paramInfo : object, System.ComponentModel.INotifyPropertyChanged {
        private string paramNameField;
        private string paramValueField;
        private bool hashedField;
        private bool hashedSpecifiedField;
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
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hashedSpecified {
            get {
                return this.hashedSpecifiedField;
            }
            set {
                this.hashedSpecifiedField = value;
                this.RaisePropertyChanged("hashedSpecified");
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.esd.minelix.com/")]
    [System.SerializableAttribute()]
    public partial class URLInfo : object, System.ComponentModel.INotifyPropertyChanged {
        private string urlField;
        private string timeToLiveField;
        private string encrpytedUrlField;
        private string messageField;
        private string errCodeField;
        private paramInfo[] paramListField;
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
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://webservice.esd.minelix.com/", ConfigurationName="ESDRegService.ESDEntitlementServiceAPI")]
    public interface ESDEntitlementServiceAPI {
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        downloadManager.ESDRegService.createAppSessionResponse createAppSession(downloadManager.ESDRegService.createAppSessionRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<downloadManager.ESDRegService.createAppSessionResponse> createAppSessionAsync(downloadManager.ESDRegService.createAppSessionRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        downloadManager.ESDRegService.setUserEntitlementResponse setUserEntitlement(downloadManager.ESDRegService.setUserEntitlementRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<downloadManager.ESDRegService.setUserEntitlementResponse> setUserEntitlementAsync(downloadManager.ESDRegService.setUserEntitlementRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        downloadManager.ESDRegService.removeUserEntitlementResponse removeUserEntitlement(downloadManager.ESDRegService.removeUserEntitlementRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<downloadManager.ESDRegService.removeUserEntitlementResponse> removeUserEntitlementAsync(downloadManager.ESDRegService.removeUserEntitlementRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        downloadManager.ESDRegService.getUserEntitlementForAdminResponse getUserEntitlementForAdmin(downloadManager.ESDRegService.getUserEntitlementForAdminRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<downloadManager.ESDRegService.getUserEntitlementForAdminResponse> getUserEntitlementForAdminAsync(downloadManager.ESDRegService.getUserEntitlementForAdminRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        downloadManager.ESDRegService.getUserEntitlementResponse getUserEntitlement(downloadManager.ESDRegService.getUserEntitlementRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<downloadManager.ESDRegService.getUserEntitlementResponse> getUserEntitlementAsync(downloadManager.ESDRegService.getUserEntitlementRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        downloadManager.ESDRegService.getURLEncryptionResponse getURLEncryption(downloadManager.ESDRegService.getURLEncryptionRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<downloadManager.ESDRegService.getURLEncryptionResponse> getURLEncryptionAsync(downloadManager.ESDRegService.getURLEncryptionRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        downloadManager.ESDRegService.getURLForStaticFilesResponse getURLForStaticFiles(downloadManager.ESDRegService.getURLForStaticFilesRequest request);
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<downloadManager.ESDRegService.getURLForStaticFilesResponse> getURLForStaticFilesAsync(downloadManager.ESDRegService.getURLForStaticFilesRequest request);
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ESDEntitlementServiceAPIChannel : downloadManager.ESDRegService.ESDEntitlementServiceAPI, System.ServiceModel.IClientChannel {
    }
}
