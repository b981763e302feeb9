namespace DataDynamics.Licensing.com.datadynamics.licensing
{
	using System.Diagnostics;
	using System.Web.Services;
	using System.ComponentModel;
	using System.Web.Services.Protocols;
	using System;
	using System.Xml.Serialization;

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="LicenseServiceSoap", Namespace="http://schemas.datadynamics.example/licensing/2007/04/licenseservice")]
	public partial class LicenseService : System.Web.Services.Protocols.SoapHttpClientProtocol {  
    /// <remarks/>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.datadynamics.example/licensing/2007/04/licenseservice/GetDeveloperLicen" +
        "se", RequestNamespace="http://schemas.datadynamics.example/licensing/2007/04/licenseservice", ResponseNamespace="http://schemas.datadynamics.example/licensing/2007/04/licenseservice", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public WebServiceErrorCode GetDeveloperLicense(string userData, out string license) {
        object[] results = this.Invoke("GetDeveloperLicense", new object[] {
                    userData});
        license = ((string)(results[1]));
        return ((WebServiceErrorCode)(results[0]));
    }

    /// <remarks/>
    public System.IAsyncResult BeginGetDeveloperLicense(string userData, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetDeveloperLicense", new object[] {
                    userData}, callback, asyncState);
    }

    /// <remarks/>
    public WebServiceErrorCode EndGetDeveloperLicense(System.IAsyncResult asyncResult, out string license) {
        object[] results = this.EndInvoke(asyncResult);
        license = ((string)(results[1]));
        return ((WebServiceErrorCode)(results[0]));
    }

    /// <remarks/>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.datadynamics.example/licensing/2007/04/licenseservice/GetWebServerLicens" +
        "e", RequestNamespace="http://schemas.datadynamics.example/licensing/2007/04/licenseservice", ResponseNamespace="http://schemas.datadynamics.example/licensing/2007/04/licenseservice", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public WebServiceErrorCode GetWebServerLicense(string userData, out string license) {
        object[] results = this.Invoke("GetWebServerLicense", new object[] {
                    userData});
        license = ((string)(results[1]));
        return ((WebServiceErrorCode)(results[0]));
    }

    /// <remarks/>
    public System.IAsyncResult BeginGetWebServerLicense(string userData, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("GetWebServerLicense", new object[] {
                    userData}, callback, asyncState);
    }

    /// <remarks/>
    public WebServiceErrorCode EndGetWebServerLicense(System.IAsyncResult asyncResult, out string license) {
        object[] results = this.EndInvoke(asyncResult);
        license = ((string)(results[1]));
        return ((WebServiceErrorCode)(results[0]));
    }
}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlType(Namespace="http://schemas.datadynamics.example/licensing/2007/04/licenseservice")]
	public enum WebServiceErrorCode {
		
		/// <remarks/>
		Success,
		
		/// <remarks/>
		DatabaseError,
		
		/// <remarks/>
		InvalidUser,
		
		/// <remarks/>
		InvalidSerial,
		
		/// <remarks/>
		NoMoreLicenses,
		
		/// <remarks/>
		ErrorDuringInvocation,
		
		/// <remarks/>
		InternalWebServiceError,
		
		/// <remarks/>
		LicenseCreationError,
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
	public delegate void GetDeveloperLicenseCompletedEventHandler(object sender, GetDeveloperLicenseCompletedEventArgs e);

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
	public partial class GetDeveloperLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {  
    /// <remarks/>
public WebServiceErrorCode Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((WebServiceErrorCode)(this.results[0]));
        }
    }

    /// <remarks/>
public string license {
        get {
            this.RaiseExceptionIfNecessary();
            return ((string)(this.results[1]));
        }
    }
}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
	public delegate void GetWebServerLicenseCompletedEventHandler(object sender, GetWebServerLicenseCompletedEventArgs e);

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
	public partial class GetWebServerLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {  
    /// <remarks/>
public WebServiceErrorCode Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((WebServiceErrorCode)(this.results[0]));
        }
    }

    /// <remarks/>
public string license {
        get {
            this.RaiseExceptionIfNecessary();
            return ((string)(this.results[1]));
        }
    }
}
}
