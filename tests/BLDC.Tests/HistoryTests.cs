using BLDC_CTRL2.ViewModels;
using Xunit;

namespace BLDC.Tests
{
    public class HistoryTests
    {
        /// <summary>
        /// About > History lists the shipped History.xml: version, date and text.
        /// </summary>
        [Fact]
        public void HistoryListsTheShippedVersions()
        {
            var history = new HistoryViewModel();
            Assert.NotEmpty(history.HistoryItems);
            Assert.Equal("1.0.0.0", history.HistoryItems[0].Version);
            Assert.False(string.IsNullOrEmpty(history.HistoryItems[0].Date));
            Assert.StartsWith("MF324", history.HistoryItems[0].Content);
        }
    }
}
