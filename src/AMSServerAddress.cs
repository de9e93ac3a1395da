using System;
using System.ServiceModel;
using EltaTo.Storage;
 
namespace EltaTo.AMS.ClientTools
{
/////////////////////////////////////////////////////////////////////////////////////////
    //===AMSServerAddress
    [System.Runtime.Serialization.DataContractAttribute(Name="AMSServerAddress", Namespace="http://www.alvotor.com/ams/2012")]
    public class AMSServerAddress
    {
        #region PROPERTIES
        //===MetaProperties
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IPAddress
        {
            get { return _ipAddress; }
            // Null is stored as "", so IPAddress never returns null and callers can test it with
            // string.IsNullOrEmpty alone.
            private set
            {
                if (value == null) { _ipAddress = "";
    return; }
                _ipAddress = value;
            }
        }
        string _ipAddress = "";

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Port
        {
            get { return _port; }
            private set
            {
                // A negative value is clamped, so -5 becomes 0; values above the valid port range
                // are kept unchanged.
                if (value < 0) { _port = 0; return; }
                _port = value;
            }
        }
        int _port;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName
        {
            get { return _userName; }
            private set
            {
                if (value == null) { _userName = "";
    return; }
                _userName = value;
            }
        }
        string _userName = "";

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Password
        {
            get { return _password; }
            private set
            {
                if (value == null) { _password = "";
    return; }
                _password = value;
            }
        }
        string _password = "";

        #endregion

        //===Constructors
        public AMSServerAddress(string ipAddress = "", int port = 0, string userName = "", string password = "")
        {
            // Assigning through the setters applies their normalization, so new
            // AMSServerAddress(null, -1) holds "" and 0.
            IPAddress = ipAddress;
            Port = port;
            UserName = userName;
            Password = password;
        }

/////////////////////////////////////////////////////////////////////////////////////////

        #region SERVICE ENDPOINT URLs GENERATORS

        public EndpointAddress SvcEP_SignIn() { return SvcEP_SignIn(IPAddress, Port); }
        /// <summary>
        /// Each instance form passes the current IPAddress and Port to the static overload of the
        /// same name.
        /// </summary>
        public EndpointAddress SvcEP_Browser() { return SvcEP_Browser(IPAddress, Port); }
        public EndpointAddress SvcEP_VBrowser() { return SvcEP_VBrowser(IPAddress, Port); }
        public EndpointAddress SvcEP_VEditor() { return SvcEP_VEditor(IPAddress, Port); }
        public EndpointAddress SvcEP_MiscData() { return SvcEP_MiscData(IPAddress, Port); }
        public EndpointAddress SvcEP_Storage() { return SvcEP_Storage(IPAddress, Port); }
        public EndpointAddress SvcEP_Identify() { return SvcEP_Identify(IPAddress, Port); }
        public EndpointAddress SvcEP_License() { return SvcEP_License(IPAddress, Port); }
        public static EndpointAddress SvcEP_SignIn(string ipAddress, int port)
        {
            return new EndpointAddress("http://" + ipAddress + ":" + port.ToString() + "/ams/cybevan/management/signin/");
        }
        public static EndpointAddress SvcEP_Browser(string ipAddress, int port)
        {
            return new EndpointAddress("http://" + ipAddress + ":" + port.ToString() + "/ams/cybevan/management/browser/");
        }
        public static EndpointAddress SvcEP_VBrowser(string ipAddress, int port)
        {
            return new EndpointAddress("http://" + ipAddress + ":" + port.ToString() + "/ams/cybevan/management/vbrowser/");
        }
        public static EndpointAddress SvcEP_VEditor(string ipAddress, int port)
        {
            return new EndpointAddress("http://" + ipAddress + ":" + port.ToString() + "/ams/cybevan/management/veditor/");
        }
        public static EndpointAddress SvcEP_MiscData(string ipAddress, int port)
        {
            return new EndpointAddress("http://" + ipAddress + ":" + port.ToString() + "/ams/cybevan/management/data/");
        }
        public static EndpointAddress SvcEP_Storage(string ipAddress, int port)
        {
            return new EndpointAddress("http://" + ipAddress + ":" + port.ToString() + "/ams/cybevan/management/storage/");
        }
        public static EndpointAddress SvcEP_Identify(string ipAddress, int port)
        {
            return new EndpointAddress("http://" + ipAddress + ":" + port.ToString() + "/ams/cybevan/management/identify/");
        }
        public static EndpointAddress SvcEP_License(string ipAddress, int port)
        {
            // Unlike the other endpoints, this path has no cybevan/management segment.
            return new EndpointAddress("http://" + ipAddress + ":" + port.ToString() + "/ams/licenseagent/license/");
        }

        #endregion

        #region HELPERS

        // NOTE: we assume this location is accessible from this machine (no UNC path)
        // We convert to UNC path accesible from all client machines
        public string UNCPath(StorageLocation storageLocation)
        {
            // A null location yields an empty path rather than an exception.
            if (storageLocation == null) {
                return "";
            }

            string result = "";
            // Kinds other than the two handled below leave result as "", so an empty string is
            // returned for them.
            switch (storageLocation.Kind) 
            {   
                case LocationKind.LocalNetwork:
                    // A local-network path needs the server host; without it no path can be
                    // formed.
                    if (string.IsNullOrEmpty(IPAddress)) {
                        return "";
                    }
                    // With host "srv" and share "Media" this gives "//srv/Media" before the
                    // separators are replaced.
                    result = "//" + IPAddress + "/" + storageLocation.ShareName();
                    break;

                case LocationKind.InternetFTP:
                   // Address and Folder are joined with no separator between them, so Folder
                   // supplies its own leading '/'.
                   result = "//" + storageLocation.Address + storageLocation.Folder;
                    break;
            }

            // charge a more UNC compatible path separator
            char sep = System.IO.Path.DirectorySeparatorChar;
            // Every '/' becomes the platform separator; on Windows "//srv/Media" becomes
            // "\\srv\Media", the UNC form.
            result = result.Replace('/', sep);

            return result;
        }

        #endregion

        #region WCF_HELPER

        public static System.ServiceModel.BasicHttpBinding Binding()
        {
            // NOTE: we put these parameters very high to allow sending large amount of data, for example many programs at once
            BasicHttpBinding binding = new BasicHttpBinding() { MessageEncoding = WSMessageEncoding.Text };
            // The received-message size, the array length and the string content length are all
            // capped at 1,000,000, so a reply larger than that is rejected.
            binding.MaxReceivedMessageSize = 1000000;
            binding.ReaderQuotas.MaxArrayLength = 1000000;
            binding.ReaderQuotas.MaxStringContentLength = 1000000;

            // A new binding is created on every call, so a caller that changes its settings does
            // not affect the bindings other callers receive.
            return binding;
        }

        #endregion
    }
}
