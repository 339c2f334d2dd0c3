/*
 * Checks that each document in DocumentData's catalogue has its file under Resources\Documents of
 * the run's base directory; a failure names the missing file.
 */
using System;
using System.IO;
using LANVETEC.Model;
using Xunit;

namespace LANVETEC.Tests
{
    public class DocumentTests
    {
        [Fact]
        public void EveryDocumentUnitInformationListsShipsBesideTheProgram()
        {
            foreach (Document document in DocumentData.Instance.Documents.Values)
            {
                Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "Documents", document.Filename)), document.Filename);
            }
        }
    }
}
