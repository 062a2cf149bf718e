/*
 * Checks ISO28560 against a fixed hex string and round-trips many element mixes through Encoding
 * and then Decoding. Every decoding check runs under both second-argument values, "00" and "01".
 * The two values are also compared on a hex string cut short: "00" keeps what it read, while "01"
 * throws. The Decode helper hides the ref parameter by filling and returning a fresh TagUserData
 * each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZALRIZA.Library.RFIDUtil;

namespace ZALRIZA.Library.RFIDUtil.Tests
{
    public class ISO28560Tests
    {
        /// <summary>
        /// This is the exact output of Encoding for item ID "123456789" and owner "CN-110000-L"
        /// with a null second argument, as the first test asserts.
        /// </summary>
        const string Encoded = "1104075BCD1502018003081B81E110000AC67F";
        /// <summary>
        /// These are the first 20 hex digits of Encoded, so the item ID is complete but the owner
        /// institution value is missing.
        /// </summary>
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
            // This follows the same rule as the round-trip test: each element ID of 3 or more,
            // followed by one space.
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
            // ThrowsAny passes for any exception type, derived ones included.
            Assert.ThrowsAny<Exception>(() => Decode(CutInsideHeader, "01"));
        }

        /// <summary>
        /// Each row alternates element ID and value, collected through params object[]; the
        /// trailing notes name the encoding case each row reaches.
        /// </summary>
        [Theory]
        [InlineData(1, "123456")]                                           // no ID above 2: empty bitmap
        [InlineData(1, "12345", 7, "ABC")]                                  // bitmap 08, one hex digit unpadded
        [InlineData(1, "12345", 11, "XYZ")]                                 // bitmap 0080, a leading zero byte
        [InlineData(1, "12", 14, "Müller")]                                 // octets above 126
        [InlineData(1, "12", 3, "CN-1:2")]                                  // ISIL ':' in digit mode
        [InlineData(1, "12", 3, "A")]                                       // ISIL of one character
        [InlineData(1, "A1B2-C3", 6, "SHELF")]                              // 5-bit upper case
        [InlineData(1, "0123456789", 3, "US-DLC")]                          // packed digits wider than 32 bits
        [InlineData(1, "12345678901234567890", 3, "US-DLC", 17, "T")]       // packed digits wider than 64 bits
        [InlineData(1, "123", 3, "US-DLC", 6, "", 17, "Title")]             // empty packed digits
        [InlineData(1, "12", 6, "２０２４", 17, "图书馆的书")]                 // non-ASCII text and digits
        [InlineData(1, "12", 5, "20")]                                      // Type Of Usage read as hex
        public void DecodingGivesBackWhatEncodingWrote(params object[] idsAndValues)
        {
            // SortedList keeps the IDs in ascending order, and Add would throw on a repeated ID in
            // a row.
            SortedList<int, string> elements = new SortedList<int, string>();
            for (int i = 0; i < idsAndValues.Length; i += 2)
                elements.Add((int)idsAndValues[i], (string)idsAndValues[i + 1]);
            string hex = ISO28560.Encoding(elements, null);
            foreach (string dsf in new[] { "00", "01" })
            {
                TagUserData data = Decode(hex, dsf);
                // The expected string is built from the sorted keys, e.g. IDs 1, 3, 17 give "3 17
                // ".
                Assert.Equal(string.Concat(elements.Keys.Where(id => id >= 3).Select(id => id + " ")), data.ContentParameter);
                foreach (KeyValuePair<int, string> element in elements)
                    Assert.Equal(element.Value, (string)typeof(TagUserData).GetProperty(((OIDElement)element.Key).ToString()).GetValue(data));
            }
        }
    }
}
