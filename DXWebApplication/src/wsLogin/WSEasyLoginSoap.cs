#pragma warning disable 1591

namespace DXWebApplication.wsLogin {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="wsLogin.WSEasyLoginSoap")]
    public interface WSEasyLoginSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetParametroAccessPoint", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetParametroAccessPoint(string aplicacion, string entrada);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetParametroAccessPoint", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetParametroAccessPointAsync(string aplicacion, string entrada);
        
        // CODEGEN: Generating message contract since the wrapper name (GetCredentialsFromIni) of message GetCredentialsFromIniRequest does not match the default value (GetCredentialsFromIni)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetCredentialsFromIni", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.GetCredentialsFromIniResponse GetCredentialsFromIni(DXWebApplication.wsLogin.GetCredentialsFromIniRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetCredentialsFromIni", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.GetCredentialsFromIniResponse> GetCredentialsFromIniAsync(DXWebApplication.wsLogin.GetCredentialsFromIniRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (Authenticate) of message AuthenticateRequest does not match the default value (Authenticate)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Authenticate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.AuthenticateResponse Authenticate(DXWebApplication.wsLogin.AuthenticateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Authenticate", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.AuthenticateResponse> AuthenticateAsync(DXWebApplication.wsLogin.AuthenticateRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ADSIAuthenticate) of message ADSIAuthenticateRequest does not match the default value (ADSIAuthenticate)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ADSIAuthenticate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.ADSIAuthenticateResponse ADSIAuthenticate(DXWebApplication.wsLogin.ADSIAuthenticateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ADSIAuthenticate", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.ADSIAuthenticateResponse> ADSIAuthenticateAsync(DXWebApplication.wsLogin.ADSIAuthenticateRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ADSIChangePassword) of message ADSIChangePasswordRequest does not match the default value (ADSIChangePassword)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ADSIChangePassword", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.ADSIChangePasswordResponse ADSIChangePassword(DXWebApplication.wsLogin.ADSIChangePasswordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ADSIChangePassword", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.ADSIChangePasswordResponse> ADSIChangePasswordAsync(DXWebApplication.wsLogin.ADSIChangePasswordRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ADSIDeleteUser) of message ADSIDeleteUserRequest does not match the default value (ADSIDeleteUser)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ADSIDeleteUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.ADSIDeleteUserResponse ADSIDeleteUser(DXWebApplication.wsLogin.ADSIDeleteUserRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ADSIDeleteUser", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.ADSIDeleteUserResponse> ADSIDeleteUserAsync(DXWebApplication.wsLogin.ADSIDeleteUserRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (AuthenticateByAlias) of message AuthenticateByAliasRequest does not match the default value (AuthenticateByAlias)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AuthenticateByAlias", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.AuthenticateByAliasResponse AuthenticateByAlias(DXWebApplication.wsLogin.AuthenticateByAliasRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AuthenticateByAlias", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.AuthenticateByAliasResponse> AuthenticateByAliasAsync(DXWebApplication.wsLogin.AuthenticateByAliasRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ChangePasswordExpired) of message ChangePasswordExpiredRequest does not match the default value (ChangePasswordExpired)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ChangePasswordExpired", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.ChangePasswordExpiredResponse ChangePasswordExpired(DXWebApplication.wsLogin.ChangePasswordExpiredRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ChangePasswordExpired", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.ChangePasswordExpiredResponse> ChangePasswordExpiredAsync(DXWebApplication.wsLogin.ChangePasswordExpiredRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ChangeUserPassword", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool ChangeUserPassword(string strServidor, string UserName, string Password, string _ADPath, string _ADUser, string _ADPassword, string _prefijo, string _orgunit, string _cashGroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ChangeUserPassword", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> ChangeUserPasswordAsync(string strServidor, string UserName, string Password, string _ADPath, string _ADUser, string _ADPassword, string _prefijo, string _orgunit, string _cashGroup);
        
        // CODEGEN: Generating message contract since the wrapper name (ChangePasswordUpdateUserData) of message ChangePasswordUpdateUserDataRequest does not match the default value (ChangePasswordUpdateUserData)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ChangePasswordUpdateUserData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.ChangePasswordUpdateUserDataResponse ChangePasswordUpdateUserData(DXWebApplication.wsLogin.ChangePasswordUpdateUserDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ChangePasswordUpdateUserData", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.ChangePasswordUpdateUserDataResponse> ChangePasswordUpdateUserDataAsync(DXWebApplication.wsLogin.ChangePasswordUpdateUserDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/TieneCambioClave", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool TieneCambioClave(string nombrecorto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/TieneCambioClave", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> TieneCambioClaveAsync(string nombrecorto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetCambioClave", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void SetCambioClave(string nombrecorto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetCambioClave", ReplyAction="*")]
        System.Threading.Tasks.Task SetCambioClaveAsync(string nombrecorto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GeneraToken", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GeneraToken(string Aplicacion, string UserName, string IP);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GeneraToken", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GeneraTokenAsync(string Aplicacion, string UserName, string IP);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/VerificaToken", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string VerificaToken(string tokenencriptado, string Aplicacion, string IP);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/VerificaToken", ReplyAction="*")]
        System.Threading.Tasks.Task<string> VerificaTokenAsync(string tokenencriptado, string Aplicacion, string IP);
        
        // CODEGEN: Generating message contract since the wrapper name (getUserByNombreCorto) of message getUserByNombreCortoRequest does not match the default value (getUserByNombreCorto)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getUserByNombreCorto", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.getUserByNombreCortoResponse getUserByNombreCorto(DXWebApplication.wsLogin.getUserByNombreCortoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getUserByNombreCorto", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.getUserByNombreCortoResponse> getUserByNombreCortoAsync(DXWebApplication.wsLogin.getUserByNombreCortoRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (getUserByAlias) of message getUserByAliasRequest does not match the default value (getUserByAlias)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getUserByAlias", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.getUserByAliasResponse getUserByAlias(DXWebApplication.wsLogin.getUserByAliasRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getUserByAlias", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.getUserByAliasResponse> getUserByAliasAsync(DXWebApplication.wsLogin.getUserByAliasRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (getPreguntas) of message getPreguntasRequest does not match the default value (getPreguntas)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getPreguntas", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.getPreguntasResponse getPreguntas(DXWebApplication.wsLogin.getPreguntasRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getPreguntas", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.getPreguntasResponse> getPreguntasAsync(DXWebApplication.wsLogin.getPreguntasRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (getPreguntasToUnlock) of message getPreguntasToUnlockRequest does not match the default value (getPreguntasToUnlock)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getPreguntasToUnlock", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.getPreguntasToUnlockResponse getPreguntasToUnlock(DXWebApplication.wsLogin.getPreguntasToUnlockRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getPreguntasToUnlock", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.getPreguntasToUnlockResponse> getPreguntasToUnlockAsync(DXWebApplication.wsLogin.getPreguntasToUnlockRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (getPreguntasByMissingPassword) of message getPreguntasByMissingPasswordRequest does not match the default value (getPreguntasByMissingPassword)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getPreguntasByMissingPassword", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.getPreguntasByMissingPasswordResponse getPreguntasByMissingPassword(DXWebApplication.wsLogin.getPreguntasByMissingPasswordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getPreguntasByMissingPassword", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.getPreguntasByMissingPasswordResponse> getPreguntasByMissingPasswordAsync(DXWebApplication.wsLogin.getPreguntasByMissingPasswordRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GrabarPreguntasUsuario) of message GrabarPreguntasUsuarioRequest does not match the default value (GrabarPreguntasUsuario)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GrabarPreguntasUsuario", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.GrabarPreguntasUsuarioResponse GrabarPreguntasUsuario(DXWebApplication.wsLogin.GrabarPreguntasUsuarioRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GrabarPreguntasUsuario", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.GrabarPreguntasUsuarioResponse> GrabarPreguntasUsuarioAsync(DXWebApplication.wsLogin.GrabarPreguntasUsuarioRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (UpdateUserData_SaveQuestions) of message UpdateUserData_SaveQuestionsRequest does not match the default value (UpdateUserData_SaveQuestions)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdateUserData_SaveQuestions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.UpdateUserData_SaveQuestionsResponse UpdateUserData_SaveQuestions(DXWebApplication.wsLogin.UpdateUserData_SaveQuestionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdateUserData_SaveQuestions", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.UpdateUserData_SaveQuestionsResponse> UpdateUserData_SaveQuestionsAsync(DXWebApplication.wsLogin.UpdateUserData_SaveQuestionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/VerificarRespuestasUsuario", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string VerificarRespuestasUsuario(string NombreCorto, DXWebApplication.wsLogin.DSLogin dsLogin);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/VerificarRespuestasUsuario", ReplyAction="*")]
        System.Threading.Tasks.Task<string> VerificarRespuestasUsuarioAsync(string NombreCorto, DXWebApplication.wsLogin.DSLogin dsLogin);
        
        // CODEGEN: Generating message contract since the wrapper name (SolicitarNuevaClave) of message SolicitarNuevaClaveRequest does not match the default value (SolicitarNuevaClave)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SolicitarNuevaClave", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.SolicitarNuevaClaveResponse SolicitarNuevaClave(DXWebApplication.wsLogin.SolicitarNuevaClaveRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SolicitarNuevaClave", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.SolicitarNuevaClaveResponse> SolicitarNuevaClaveAsync(DXWebApplication.wsLogin.SolicitarNuevaClaveRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (DesbloquearUsuario) of message DesbloquearUsuarioRequest does not match the default value (DesbloquearUsuario)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DesbloquearUsuario", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.DesbloquearUsuarioResponse DesbloquearUsuario(DXWebApplication.wsLogin.DesbloquearUsuarioRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DesbloquearUsuario", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.DesbloquearUsuarioResponse> DesbloquearUsuarioAsync(DXWebApplication.wsLogin.DesbloquearUsuarioRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Unlock", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool Unlock(string NombreCorto, string _ADPath, string _ADUser, string _ADPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Unlock", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> UnlockAsync(string NombreCorto, string _ADPath, string _ADUser, string _ADPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdateUserData", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string UpdateUserData(string NombreCorto, string Alias, string Email, string Celular);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UpdateUserData", ReplyAction="*")]
        System.Threading.Tasks.Task<string> UpdateUserDataAsync(string NombreCorto, string Alias, string Email, string Celular);
        
        // CODEGEN: Generating message contract since the wrapper name (ControlAccesoMultiple) of message ControlAccesoMultipleRequest does not match the default value (ControlAccesoMultiple)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ControlAccesoMultiple", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DXWebApplication.wsLogin.ControlAccesoMultipleResponse ControlAccesoMultiple(DXWebApplication.wsLogin.ControlAccesoMultipleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ControlAccesoMultiple", ReplyAction="*")]
        System.Threading.Tasks.Task<DXWebApplication.wsLogin.ControlAccesoMultipleResponse> ControlAccesoMultipleAsync(DXWebApplication.wsLogin.ControlAccesoMultipleRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RegistrarLogoff", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void RegistrarLogoff(string nombreAplicacion, string nombreCorto, string direccionIP);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RegistrarLogoff", ReplyAction="*")]
        System.Threading.Tasks.Task RegistrarLogoffAsync(string nombreAplicacion, string nombreCorto, string direccionIP);
    }
}

#pragma warning restore 1591
