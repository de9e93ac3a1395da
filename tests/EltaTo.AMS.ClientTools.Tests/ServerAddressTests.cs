/*
 * Checks what AMSServerAddress builds from a host and port: a service URI per endpoint, the shared
 * binding's receive limit, and UNC paths to storage locations. Management endpoints sit under
 * /ams/cybevan/management/, the license one under /ams/licenseagent/. UNCPath uses the server host
 * for a LocalNetwork share and the location's own address for FTP. It gives an empty string for an
 * Internal location, a default address or a null location.
 */
using System.IO;
using EltaTo.Storage;
using Xunit;

namespace EltaTo.AMS.ClientTools.Tests
{
    public class ServerAddressTests
    {
        [Fact]
        public void EndpointsBindingAndUncPathOfEachLocationKind()
        {
            // The user name and password appear in none of the URIs.
            AMSServerAddress address = new AMSServerAddress("mediahost", 8002, "user", "word");
            Assert.Equal("http://mediahost:8002/ams/cybevan/management/signin/", address.SvcEP_SignIn().Uri.ToString());
            Assert.Equal("http://mediahost:8002/ams/cybevan/management/browser/", address.SvcEP_Browser().Uri.ToString());
            Assert.Equal("http://mediahost:8002/ams/cybevan/management/vbrowser/", address.SvcEP_VBrowser().Uri.ToString());
            Assert.Equal("http://mediahost:8002/ams/cybevan/management/veditor/", address.SvcEP_VEditor().Uri.ToString());
            Assert.Equal("http://mediahost:8002/ams/cybevan/management/data/", address.SvcEP_MiscData().Uri.ToString());
            Assert.Equal("http://mediahost:8002/ams/cybevan/management/storage/", address.SvcEP_Storage().Uri.ToString());
            Assert.Equal("http://mediahost:8002/ams/cybevan/management/identify/", address.SvcEP_Identify().Uri.ToString());
            Assert.Equal("http://mediahost:8002/ams/licenseagent/license/", address.SvcEP_License().Uri.ToString());
            Assert.Equal(1000000, AMSServerAddress.Binding().MaxReceivedMessageSize);

            string sep = Path.DirectorySeparatorChar.ToString();
            StorageLocation share = new StorageLocation { Kind = LocationKind.LocalNetwork, Folder = "/srv/media/Movies/" };
            // Folder "/srv/media/Movies/" keeps only its last segment despite the trailing slash,
            // giving \\mediahost\Movies on Windows.
            Assert.Equal(sep + sep + "mediahost" + sep + "Movies", address.UNCPath(share));
            StorageLocation ftp = new StorageLocation { Kind = LocationKind.InternetFTP, Address = "ftp.example", Folder = "/video" };
            Assert.Equal(sep + sep + "ftp.example" + sep + "video", address.UNCPath(ftp));
            Assert.Equal("", address.UNCPath(new StorageLocation { Kind = LocationKind.Internal, Folder = "/srv" }));
            Assert.Equal("", new AMSServerAddress().UNCPath(share));
            Assert.Equal("", address.UNCPath(null));
        }
    }
}
