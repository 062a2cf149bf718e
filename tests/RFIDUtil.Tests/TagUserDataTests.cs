/*
 * Checks that ToString lists only the values that are set, splits SetInformation into halves, and
 * prints 1/1 when SetInformation is unset.
 */
using Xunit;
using ZALRIZA.Library.RFIDUtil;

namespace ZALRIZA.Library.RFIDUtil.Tests
{
    public class TagUserDataTests
    {
        [Fact]
        public void ToStringDumpsSetValuesAndSplitsSetInformation()
        {
            TagUserData data = new TagUserData { UID = "E004", SetInformation = "0102" };
            string dump = data.ToString();
            Assert.StartsWith("TagUserData:", dump);
            Assert.Contains("&UID=E004", dump);
            Assert.Contains("&SetInformation=01/02", dump);
            Assert.DoesNotContain("&Title=", dump);
            Assert.Contains("&SetInformation=1/1", new TagUserData().ToString());
        }
    }
}
