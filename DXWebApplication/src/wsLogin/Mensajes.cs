#pragma warning disable 1591

namespace DXWebApplication.wsLogin {
    
    // Message contracts of the sign-in service that the interface WSEasyLoginSoap names. Only
    // Authenticate is called by this application, so only its request and response carry members.
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Authenticate", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AuthenticateRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string usuario;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string clave;
        
        public AuthenticateRequest() {
        }
        
        public AuthenticateRequest(string usuario, string clave) {
            this.usuario = usuario;
            this.clave = clave;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AuthenticateResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AuthenticateResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool AuthenticateResult;
        
        public AuthenticateResponse() {
        }
        
        public AuthenticateResponse(bool AuthenticateResult) {
            this.AuthenticateResult = AuthenticateResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
    public partial class DSLogin {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ADSIAuthenticate", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ADSIAuthenticateRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ADSIAuthenticateResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ADSIAuthenticateResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ADSIChangePassword", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ADSIChangePasswordRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ADSIChangePasswordResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ADSIChangePasswordResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ADSIDeleteUser", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ADSIDeleteUserRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ADSIDeleteUserResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ADSIDeleteUserResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="AuthenticateByAlias", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AuthenticateByAliasRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="AuthenticateByAliasResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AuthenticateByAliasResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ChangePasswordExpired", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ChangePasswordExpiredRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ChangePasswordExpiredResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ChangePasswordExpiredResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ChangePasswordUpdateUserData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ChangePasswordUpdateUserDataRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ChangePasswordUpdateUserDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ChangePasswordUpdateUserDataResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ControlAccesoMultiple", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ControlAccesoMultipleRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="ControlAccesoMultipleResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ControlAccesoMultipleResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="DesbloquearUsuario", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DesbloquearUsuarioRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="DesbloquearUsuarioResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class DesbloquearUsuarioResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCredentialsFromIni", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetCredentialsFromIniRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCredentialsFromIniResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetCredentialsFromIniResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GrabarPreguntasUsuario", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GrabarPreguntasUsuarioRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GrabarPreguntasUsuarioResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GrabarPreguntasUsuarioResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitarNuevaClave", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SolicitarNuevaClaveRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitarNuevaClaveResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SolicitarNuevaClaveResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateUserData_SaveQuestions", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateUserData_SaveQuestionsRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateUserData_SaveQuestionsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UpdateUserData_SaveQuestionsResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="getPreguntasByMissingPassword", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getPreguntasByMissingPasswordRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="getPreguntasByMissingPasswordResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getPreguntasByMissingPasswordResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="getPreguntas", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getPreguntasRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="getPreguntasResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getPreguntasResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="getPreguntasToUnlock", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getPreguntasToUnlockRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="getPreguntasToUnlockResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getPreguntasToUnlockResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="getUserByAlias", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getUserByAliasRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="getUserByAliasResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getUserByAliasResponse {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="getUserByNombreCorto", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getUserByNombreCortoRequest {
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="getUserByNombreCortoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getUserByNombreCortoResponse {
    }
    
}
