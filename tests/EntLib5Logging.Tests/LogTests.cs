using System;
using System.IO;
using EntLib5Logging;
using Xunit;

namespace EntLib5Logging.Tests
{
    public class LogTests
    {
        /// <summary>
        /// Without a loggingConfiguration section LogLoader's default writer keeps only Error entries, in the
        /// "Enterprise Library Logging" isolated-storage repository.
        /// </summary>
        [Fact]
        public void DefaultWriterStoresErrorsAndDropsInformation()
        {
            string error = "error " + Guid.NewGuid();
            string info = "info " + Guid.NewGuid();

            Log.Error(new InvalidOperationException(error));
            Log.Info(info);

            string store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IsolatedStorage", "Enterprise Library Logging.log");
            string text = File.ReadAllText(store);
            Assert.Contains("System.InvalidOperationException: " + error, text);
            Assert.DoesNotContain(info, text);
        }
    }
}
