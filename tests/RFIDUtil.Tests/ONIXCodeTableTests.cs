/*
 * Deserializes a small inline XML document with two code lists and checks that their numbers,
 * descriptions and codes come back in document order.
 */
using System.IO;
using System.Xml.Serialization;
using Xunit;
using ZALRIZA.Library.RFIDUtil;

namespace ZALRIZA.Library.RFIDUtil.Tests
{
    public class ONIXCodeTableTests
    {
        [Fact]
        public void XmlSerializerReadsCodeListsAndCodes()
        {
            // Nested element names must match what the ONIXCodeTable mapping expects, because
            // XmlSerializer skips unknown child elements without raising an error.
            const string xml =
                "<ONIXCodeTable>" +
                "<CodeList><CodeListNumber>7</CodeListNumber><CodeListDescription>Product form</CodeListDescription>" +
                "<Code><CodeValue>BB</CodeValue><CodeDescription>Hardback</CodeDescription></Code>" +
                "<Code><CodeValue>BC</CodeValue><CodeDescription>Paperback</CodeDescription></Code></CodeList>" +
                "<CodeList><CodeListNumber>9</CodeListNumber><CodeListDescription>Product classification</CodeListDescription>" +
                "<Code><CodeValue>01</CodeValue><CodeDescription>WCO Harmonized System</CodeDescription></Code></CodeList>" +
                "</ONIXCodeTable>";
            ONIXCodeTable table = (ONIXCodeTable)new XmlSerializer(typeof(ONIXCodeTable)).Deserialize(new StringReader(xml));

            Assert.Equal(2, table.CodeLists.Count);
            Assert.Equal(7, table.CodeLists[0].CodeListNumber);
            Assert.Equal("Product form", table.CodeLists[0].CodeListDescription);
            // ConvertAll reads the code values in list order, so this also checks that BB stays
            // before BC.
            Assert.Equal(new[] { "BB", "BC" }, table.CodeLists[0].Codes.ConvertAll(c => c.CodeValue));
            Assert.Equal("Paperback", table.CodeLists[0].Codes[1].CodeDescription);
            Assert.Equal(9, table.CodeLists[1].CodeListNumber);
            // The value "01" keeps its leading zero, showing that code values are read as text.
            Assert.Equal("01", table.CodeLists[1].Codes[0].CodeValue);
        }
    }
}
