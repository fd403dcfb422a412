using BLDC_CTRL2.Common;
using System;
using System.IO;
using Xunit;

namespace BLDC.Tests
{
    public class ProjectNameTests
    {
        /// <summary>
        /// The start names the project after the lowest free MF324_FAN number in the project folder,
        /// and BLDC_PRJ1 where that folder doesn't exist.
        /// </summary>
        [Fact]
        public void ProjectNameTakesTheLowestFreeNumber()
        {
            var proxy = new CommonProxy();
            string folder = Path.Combine(Path.GetTempPath(), "bldc-" + Guid.NewGuid().ToString("N"));
            Assert.Equal("BLDC_PRJ1", proxy.GetProjectName(folder));
            try
            {
                Directory.CreateDirectory(folder);
                Assert.Equal("MF324_FAN1", proxy.GetProjectName(folder));
                Directory.CreateDirectory(Path.Combine(folder, "MF324_FAN1"));
                Directory.CreateDirectory(Path.Combine(folder, "MF324_FAN2"));
                Assert.Equal("MF324_FAN3", proxy.GetProjectName(folder));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
