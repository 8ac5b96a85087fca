namespace downloadManager.ESDBackupService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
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
}
