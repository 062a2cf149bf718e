/*
 * Encodes three element values into one hex string with ISO28560.Encoding and decodes that string
 * twice, once with "00" and once with "01" as the second argument, printing each TagUserData. It
 * then reads codelists.xml from the application directory into an ONIXCodeTable with XmlSerializer
 * and prints every code list followed by its codes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using ZALRIZA.Library.RFIDUtil;

namespace Example
{
    class Program
    {
        static void Main()
        {
            // Element values keyed by element ID; element 3 is written in ISIL 5-bit compaction.
            SortedList<int, string> elements = new SortedList<int, string>
            {
                { (int)OIDElement.PrimaryItemIdentifier, "123456789" },
                { (int)OIDElement.OwnerInstitution, "CN-110000-L" },
                { (int)OIDElement.Title, "THE RFID BOOK" }
            };
            string hex = ISO28560.Encoding(elements, new List<int> { (int)OIDElement.PrimaryItemIdentifier });
            Console.WriteLine("Encoded: " + hex);

            foreach (string dsf in new[] { "00", "01" })
            {
                // A new TagUserData on each pass keeps values read under "00" from showing up in
                // the "01" result, since Decoding fills the object it is handed by ref.
                TagUserData data = new TagUserData();
                ISO28560.Decoding(hex, dsf, ref data);
                Console.WriteLine("Decoded with " + dsf + ": " + data);
            }

            // AppContext.BaseDirectory points at the folder of the built program, so the file is
            // found there whatever the working directory is.
            string path = Path.Combine(AppContext.BaseDirectory, "codelists.xml");
            // A missing file makes the StreamReader constructor throw; the using block closes the
            // reader after the loop.
            using (StreamReader reader = new StreamReader(path))
            {
                ONIXCodeTable table = (ONIXCodeTable)new XmlSerializer(typeof(ONIXCodeTable)).Deserialize(reader);
                foreach (CodeList list in table.CodeLists)
                {
                    Console.WriteLine("Code list " + list.CodeListNumber + ": " + list.CodeListDescription);
                    foreach (Code code in list.Codes)
                        Console.WriteLine("  " + code.CodeValue + " " + code.CodeDescription);
                }
            }
        }
    }
}
