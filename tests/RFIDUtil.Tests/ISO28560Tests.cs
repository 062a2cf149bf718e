using System;
using System.Collections.Generic;
using Xunit;
using ZALRIZA.Library.RFIDUtil;

namespace ZALRIZA.Library.RFIDUtil.Tests
{
    public class ISO28560Tests
    {
        const string Encoded = "1104075BCD1502018003081B81E110000AC67F";
        const string CutInsideHeader = "1104075BCD1502018003";

        static TagUserData Decode(string hex, string dsf)
        {
            TagUserData data = new TagUserData();
            ISO28560.Decoding(hex, dsf, ref data);
            return data;
        }

        [Fact]
        public void EncodingWritesPrimaryItemContentParameterAndIsil()
        {
            SortedList<int, string> elements = new SortedList<int, string>
            {
                { (int)OIDElement.PrimaryItemIdentifier, "123456789" },
                { (int)OIDElement.OwnerInstitution, "CN-110000-L" }
            };
            Assert.Equal(Encoded, ISO28560.Encoding(elements, null));
        }

        [Theory]
        [InlineData("00")]
        [InlineData("01")]
        public void DecodingReadsEachElement(string dsf)
        {
            TagUserData data = Decode(Encoded, dsf);
            Assert.Equal("123456789", data.PrimaryItemIdentifier);
            Assert.Equal("3 ", data.ContentParameter);
            Assert.Equal("CN-110000-L", data.OwnerInstitution);
        }

        [Fact]
        public void Layout00KeepsWhatItReadFromACutBuffer()
        {
            Assert.Equal("123456789", Decode(CutInsideHeader, "00").PrimaryItemIdentifier);
        }

        [Fact]
        public void Layout01ThrowsOnACutBuffer()
        {
            Assert.ThrowsAny<Exception>(() => Decode(CutInsideHeader, "01"));
        }
    }
}
