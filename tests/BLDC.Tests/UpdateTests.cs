using BLDC_CTRL2.Update;
using System.IO;
using System.Threading.Tasks;
using UpdateServer;
using Xunit;

namespace BLDC.Tests
{
    public class UpdateTests
    {
        /// <summary>
        /// The update check asks the server that App.config's ApiUrl names (the stand-in on
        /// loopback here) for BLDC_TOOL's record.
        /// </summary>
        [Fact]
        public async Task UpdateCheckReadsTheServersRecord()
        {
            var updateManagement = new UpdateManagement(new HttpRestClient());
            string data = Path.Combine(Path.GetDirectoryName(typeof(SoftwareServer).Assembly.Location), "software.json");
            // With a null files folder only the version API answers; any other path gets 404.
            var server = new SoftwareServer("http://127.0.0.1:5081/", data, null);
            server.Start();
            try
            {
                var found = await updateManagement.GetSoftwareVersionAsync("BLDC_TOOL");
                Assert.True(found.Status);
                Assert.Equal("BLDC_TOOL", found.Result.Name);
                Assert.Equal("1.0.0.0", found.Result.Version);

                var unknown = await updateManagement.GetSoftwareVersionAsync("NO_SUCH_TOOL");
                Assert.False(unknown.Status);
                // The server sends a null Result when no record has the name.
                Assert.Null(unknown.Result);
            }
            finally
            {
                server.Stop();
            }

            // Nothing listens any more, so the call reports Status false instead of throwing.
            var unreachable = await updateManagement.GetSoftwareVersionAsync("BLDC_TOOL");
            Assert.False(unreachable.Status);
        }
    }
}
