/*
 * XmlSerializer model of a code-table document: a root holding CodeList elements, each with a
 * number, description, issue and Code entries of value, description, notes and issue.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ZALRIZA.Library.RFIDUtil
{
    [XmlRoot("ONIXCodeTable")]
    public class ONIXCodeTable
    {
        /// <summary>
        /// XmlElement on a list puts each item directly under the parent, with no wrapping element.
        /// </summary>
        [XmlElement("CodeList")]
        public List<CodeList> CodeLists { get; set; }
    }

    public class CodeList
    {
        [XmlElement]
        public int CodeListNumber { get; set; }

        [XmlElement]
        public string CodeListDescription { get; set; }

        [XmlElement]
        public string IssueNumber { get; set; }

        [XmlElement("Code")]
        public List<Code> Codes { get; set; }
    }

    public class Code
    {
        [XmlElement]
        public string CodeValue { get; set; }

        [XmlElement]
        public string CodeDescription { get; set; }

        [XmlElement]
        public string CodeNotes { get; set; }

        [XmlElement]
        public string IssueNumber { get; set; }
    }

}
