/*
 * Converts tag user data between a hex string and the fields of TagUserData, one element at a
 * time. The decoders turn the hex into one 8-digit binary string per octet and walk it. Each
 * element has a header octet (an offset flag bit, a 3-bit character type and a 4-bit identifier,
 * where 15 means an extra identifier octet follows), then an optional padding-count octet, a
 * length octet and that many value octets. The walk ends at identifier 0 or the end of the data.
 * Encoding writes the same layout from a sorted id-to-text map, choosing the character type from
 * the text, and adds a bitmap element of the present ids after the primary item identifier.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace ZALRIZA.Library.RFIDUtil
{
    public class ISO28560
    {

        /// <summary>
        /// Only "01" selects the second walker; "00" and any other code, null included, go to the
        /// first. The first swallows errors, while the second lets them reach the caller.
        /// </summary>
        public static void Decoding(string stringBuffer, string dsf, ref TagUserData userData)
        {
            switch (dsf)
            {
                case "00":
                    ISO15960_2Decoding(stringBuffer, ref userData);
                    break;

                case "01":
                    ISO15960_3Decoding(stringBuffer, ref userData);
                    break;

                default:
                    ISO15960_2Decoding(stringBuffer, ref userData);
                    break;
            }
        }

        /// <summary>
        /// lockList may be null, in which case no element gets a padding-count octet.
        /// </summary>
        public static string Encoding(SortedList<int, string> tagUserData, List<int> lockList)
        {
            return ISO15960_2Encoding(tagUserData, lockList);
        }

        /// <summary>
        /// Any exception ends decoding quietly: fields already set keep their new values and the
        /// rest keep whatever they held.
        /// </summary>
        private static void ISO15960_2Decoding(string stringBuffer, ref TagUserData tagUserData)
        {
            try
            {
                // One 8-character binary string per octet, e.g. hex '0A' becomes '00001010'.
                string[] dataStringArray = HexString2BinString(stringBuffer);

                int index = 0;
                while (index < dataStringArray.Length)
                {
                    // Header octet layout: bit 0 is the offset flag, bits 1-3 the character type
                    // and bits 4-7 the identifier. E.g. 0x11 = 00010001 gives flag 0, type 001 and
                    // identifier 1.
                    char lockFlag = dataStringArray[index][0];
                    string charType = dataStringArray[index].Substring(1, 3);
                    int elementIdentifier = Convert.ToInt32(dataStringArray[index].Substring(4), 2);
                    //00000000表示元素串结束，可以跳出循环;
                    if (elementIdentifier == 0) break;
                    //如果元素标识符不在1-14之中，它就代表着<元素标识符编码>,占8bit;
                    if (elementIdentifier == 15)
                    {
                        // Identifier 15 escapes to the next octet, whose value is added: 15
                        // followed by 0x05 gives 20, matching the encoder's 1111 plus id - 15.
                        index++;
                        elementIdentifier += Convert.ToInt32(dataStringArray[index], 2);
                    }
                    index++;
                    int lockedAttributeOffset = 0;
                    if (lockFlag == '1')//如果格式控制为1,说明有Optional Locked Attribute Octet，该字段占8个bit
                        lockedAttributeOffset = Convert.ToInt32(dataStringArray[index++], 2);
                    // The length counts value octets only. The padding octets counted by the
                    // offset octet come after the value and are skipped below.
                    int lengthOfElementValue = Convert.ToInt32(dataStringArray[index], 2);
                    index++;//索引到下一个要处理的内容;
                    //获得元素值;
                    StringBuilder value = new StringBuilder();
                    int i = 0;
                    // A length that runs past the end takes only the octets that remain, so a
                    // truncated buffer yields a shorter value rather than failing here.
                    while (i < lengthOfElementValue && index + i < dataStringArray.Length)
                    {
                        value.Append(dataStringArray[index + i++]);
                    }
                    // Skips the value and its padding, e.g. length 5 with offset 2 moves on by 7
                    // octets.
                    index = index + lengthOfElementValue + lockedAttributeOffset;
                    string realValue = string.Empty;
                    if (elementIdentifier == (int)OIDElement.ContentParameter) // 对于元素值(Content Parameter)
                    {
                        // Each bit names one element number, the first bit standing for 3.
                        // '10100000' gives '3 5 ' with a trailing space, which matches the bitmap
                        // the encoder writes after the primary item identifier.
                        int bitmapElementID = 3;
                        string str = value.ToString();
                        for (int i1 = 0; i1 < str.Length; i1++)
                        {
                            if (str[i1] == '1')
                                realValue = realValue + bitmapElementID + " ";
                            bitmapElementID++;
                        }
                    }
                    else if (elementIdentifier == (int)OIDElement.TypeOfUsage) // 对于元素(Type Of Usage)
                    {
                        // Read as a binary number and written as lower-case hex, left-padded to
                        // one digit per 4 bits, so the one-octet value 00000001 gives '01'. A
                        // value wider than 64 bits throws.
                        realValue = string.Format("{0:x}", Convert.ToInt64(value.ToString(), 2)).PadLeft(value.Length / 4, '0');
                    }
                    else
                    {
                        switch (charType)
                        {
                            case "000"://5bit compaction字符集;
                                // The ISIL decoder receives the bits as a '0'/'1' string, not as
                                // hex.
                                realValue = ISILUtil.Decode(value.ToString());
                                break;

                            case "001":
                                // Plain unsigned integer. Values wider than 64 bits throw and end
                                // decoding.
                                realValue = Convert.ToUInt64(value.ToString(), 2).ToString();
                                break;

                            case "010":
                                // Every 4 bits become one hex digit, and the trailing 'f' that the
                                // encoder adds for an odd digit count is dropped. The octets 0x12
                                // 0x3F give '123f' and then '123'.
                                realValue = Regex.Replace(value.ToString(), "[01]{4}", nibble => Convert.ToInt32(nibble.Value, 2).ToString("x"));
                                realValue = realValue.TrimEnd('f');
                                break;

                            case "011":// 6BIT CHARACTER SET;
                                {
                                    List<string> str = new List<string>();
                                    string tempValue = value.ToString();
                                    // Takes 5 bits at a time and puts 010 in front, so each code
                                    // maps to 0x40 plus the code and 00001 is 'A'. Stops when
                                    // fewer than 5 bits are left or exactly 00000 remains.
                                    while (!tempValue.Equals("00000") && tempValue.Length >= 5)
                                    {
                                        string curValue = "010" + tempValue.Substring(0, 5);
                                        str.Add(string.Format("{0:x}", Convert.ToInt64(curValue, 2)));
                                        tempValue = tempValue.Remove(0, 5);
                                    }
                                    byte[] buff5 = new byte[str.Count];
                                    int t = 0;
                                    str.ForEach(val =>
                                    {
                                        byte valbyte = Convert.ToByte(val, 16);
                                        // Keeps only bytes 65-95, which drops the 0x40 produced by
                                        // the encoder's zero padding. 'AB' is sent as 0x08 0x80
                                        // and read as 'A', 'B' and one 0x40 that is discarded.
                                        if (valbyte > 64 && valbyte < 96)
                                            buff5[t++] = valbyte;
                                    });
                                    realValue = System.Text.Encoding.Default.GetString(buff5, 0, t);
                                    break;
                                }
                            case "100":// 10BIT CHARACTER SET;
                                {
                                    List<string> str = new List<string>();
                                    string tempValue = value.ToString();
                                    // Takes 6 bits at a time. A leading 1 gets 00 (0x20-0x3F) and
                                    // a leading 0 gets 01 (0x40-0x5F), restoring the two top bits
                                    // the encoder dropped. Stops when fewer than 6 bits are left
                                    // or exactly 100000 remains, which is the encoder's pad after
                                    // a two-bit remainder.
                                    while (!tempValue.Equals("100000") && tempValue.Length >= 6)
                                    {
                                        string curValue = tempValue.Substring(0, 6);
                                        if (curValue.StartsWith("1"))
                                            curValue = "00" + curValue;
                                        else
                                            curValue = "01" + curValue;
                                        str.Add(string.Format("{0:x}", Convert.ToInt64(curValue, 2)));
                                        tempValue = tempValue.Remove(0, 6);
                                    }
                                    byte[] buff6 = new byte[str.Count];
                                    int t = 0;
                                    str.ForEach(val => buff6[t++] = Convert.ToByte(val, 16));
                                    realValue = System.Text.Encoding.Default.GetString(buff6);
                                    break;
                                }
                            case "101":// 7BIT CHARACTER SET;
                                {
                                    List<string> str = new List<string>();
                                    string tempValue = value.ToString();
                                    // Takes 7 bits at a time behind a 0 bit. Stops when fewer than
                                    // 7 bits are left or at exactly 1111111, the encoder's pad of
                                    // 1s when the last octet has 7 spare bits.
                                    while (!tempValue.Equals("1111111") && tempValue.Length >= 7)
                                    {
                                        string curValue = "0" + tempValue.Substring(0, 7);
                                        str.Add(string.Format("{0:x}", Convert.ToInt64(curValue, 2)));
                                        tempValue = tempValue.Remove(0, 7);
                                    }
                                    byte[] buff7 = new byte[str.Count];
                                    int t = 0;
                                    str.ForEach(val => buff7[t++] = Convert.ToByte(val, 16));
                                    realValue = System.Text.Encoding.ASCII.GetString(buff7);
                                    break;
                                }
                            case "110":
                                {
                                    string hexValue = "";
                                    string tempValue = value.ToString();
                                    // Each whole octet becomes two lower-case hex digits, which
                                    // hexStr2Str turns back into bytes and reads as UTF-8. Bits
                                    // past the last whole octet are dropped.
                                    while (tempValue.Length >= 8)
                                    {
                                        string curValue = tempValue.Substring(0, 8);
                                        hexValue += string.Format("{0:x2}", Convert.ToInt64(curValue, 2));
                                        tempValue = tempValue.Remove(0, 8);
                                    }
                                    realValue = hexStr2Str(hexValue);
                                    break;
                                }
                        }
                    }
                    // An identifier with no case here is read and skipped without storing
                    // anything.
                    switch ((OIDElement)elementIdentifier)
                    {
                        case OIDElement.PrimaryItemIdentifier: tagUserData.PrimaryItemIdentifier = realValue; break;
                        case OIDElement.ContentParameter: tagUserData.ContentParameter = realValue; break;
                        case OIDElement.OwnerInstitution: tagUserData.OwnerInstitution = realValue; break;
                        case OIDElement.SetInformation: tagUserData.SetInformation = realValue; break;
                        case OIDElement.TypeOfUsage: tagUserData.TypeOfUsage = realValue; break;
                        case OIDElement.ShelfLocation: tagUserData.ShelfLocation = realValue; break;
                        case OIDElement.ONIXMediaformat: tagUserData.ONIXMediaformat = realValue; break;
                        case OIDElement.MarcMediaformat: tagUserData.MarcMediaformat = realValue; break;
                        case OIDElement.SupplierIdentifier: tagUserData.SupplierIdentifier = realValue; break;
                        case OIDElement.OrderNumber: tagUserData.OrderNumber = realValue; break;
                        case OIDElement.ILLBorrowingInstitution: tagUserData.ILLBorrowingInstitution = realValue; break;
                        case OIDElement.ILLBorrowingTransactionNumber: tagUserData.ILLBorrowingTransactionNumber = realValue; break;
                        case OIDElement.GS1ProductIdentifier: tagUserData.GS1ProductIdentifier = realValue; break;
                        case OIDElement.LocalDataA: tagUserData.LocalDataA = realValue; break;
                        case OIDElement.LocalDataB: tagUserData.LocalDataB = realValue; break;
                        case OIDElement.LocalDataC: tagUserData.LocalDataC = realValue; break;
                        case OIDElement.Title: tagUserData.Title = realValue; break;
                        case OIDElement.ProductIdentifier: tagUserData.ProductIdentifier = realValue; break;
                        case OIDElement.MediaFormat: tagUserData.MediaFormat = realValue; break;
                        case OIDElement.SupplyChainStage: tagUserData.SupplyChainStage = realValue; break;
                        case OIDElement.SupplierInvoiceNumber: tagUserData.SupplierInvoiceNumber = realValue; break;
                        case OIDElement.AlternativeItemIdentifier: tagUserData.AlternativeItemIdentifier = realValue; break;
                        case OIDElement.AlternativeOwnerLibraryIdentifier: tagUserData.AlternativeOwnerLibraryIdentifier = realValue; break;
                        case OIDElement.SubsidiaryOfAnOwnerLibrary: tagUserData.SubsidiaryOfAnOwnerLibrary = realValue; break;
                        case OIDElement.AlternativeILLBorrowingInstitution: tagUserData.AlternativeILLBorrowingInstitution = realValue; break;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same walk as the first decoder, but without a try/catch, so a malformed buffer throws to
        /// the caller. It also parses Type Of Usage with Convert.ToInt32, so a value wider than 31
        /// bits throws.
        /// </summary>
        private static void ISO15960_3Decoding(string stringBuffer, ref TagUserData tagUserData)
        {

            string[] datastringArray = HexString2BinString(stringBuffer);
            int i = 0;
            while (i < datastringArray.Length)
            {
                //取得各元素的信息;
                char lockFlag = datastringArray[i][0];
                string charType = datastringArray[i].Substring(1, 3);
                int elementIdentifier = Convert.ToInt32(datastringArray[i].Substring(4), 2);
                //00000000表示元素串结束，可以跳出循环;
                if (elementIdentifier == 0) break;
                //如果元素标识符不在1-14之中，它就代表着<元素标识符编码>,占8bit;
                if (elementIdentifier == 15)
                {
                    i++;
                    elementIdentifier += Convert.ToInt32(datastringArray[i], 2);
                }
                i++;
                int lockedAttributeOffset = 0;
                //如果格式控制为1,说明有Optional Locked Attribute Octet，该字段占8个bit;
                if (lockFlag == '1')
                    lockedAttributeOffset = Convert.ToInt32(datastringArray[i++], 2);
                int lengthOfElementValue = Convert.ToInt32(datastringArray[i], 2);
                i++;//索引到下一个要处理的内容;
                //获得元素值;
                StringBuilder value = new StringBuilder();
                int m = 0;
                while (m < lengthOfElementValue && i + m < datastringArray.Length)
                {
                    value.Append(datastringArray[i + m++]);
                }
                // Skips the value and its padding octets, as the first walker does.
                i = i + lengthOfElementValue + lockedAttributeOffset;

                string realValue = string.Empty;
                //对于元素值(Content Parameter),有自己的解析方法;
                if (elementIdentifier == (int)OIDElement.ContentParameter)
                {
                    int bitmapElementID = 3;
                    string str = value.ToString();
                    for (int j = 0; j < str.Length; j++)
                    {
                        if (str[j] == '1')
                            realValue = realValue + bitmapElementID + " ";
                        bitmapElementID++;
                    }
                }//对于元素(Type Of Usage)
                else if (elementIdentifier == (int)OIDElement.TypeOfUsage)
                {
                    // No left padding here, so the one-octet value 00000001 gives '1' rather than
                    // '01'.
                    realValue = string.Format("{0:x}", Convert.ToInt32(value.ToString(), 2));
                }
                else
                {
                    switch (charType)
                    {
                        case "000"://5bit compaction字符集;
                            realValue = ISILUtil.Decode(value.ToString());
                            break;
                        case "001":
                            realValue = (Convert.ToUInt64(value.ToString(), 2)).ToString();
                            break;
                        case "010":
                            realValue = Regex.Replace(value.ToString(), "[01]{4}", nibble => Convert.ToInt32(nibble.Value, 2).ToString("x"));
                            realValue = realValue.TrimEnd('f');
                            break;
                        case "011":// 6BIT CHARACTER SET;
                            {
                                List<string> str = new List<string>();
                                string tempValue = value.ToString();
                                while (!tempValue.Equals("00000") && tempValue.Length >= 5)
                                {
                                    string curValue = "010" + tempValue.Substring(0, 5);
                                    str.Add(string.Format("{0:x}", Convert.ToInt32(curValue, 2)));
                                    tempValue = tempValue.Remove(0, 5);
                                }
                                byte[] buff5 = new byte[str.Count];
                                int t = 0;
                                str.ForEach(val =>
                                {
                                    byte valbyte = Convert.ToByte(val, 16);
                                    if (valbyte > 64 && valbyte < 96)
                                        buff5[t++] = valbyte;
                                });
                                realValue = System.Text.Encoding.Default.GetString(buff5, 0, t);
                                break;
                            }
                        case "100":// 10BIT CHARACTER SET;
                            {
                                List<string> str = new List<string>();
                                string tempValue = value.ToString();
                                while (!tempValue.Equals("100000") && tempValue.Length >= 6)
                                {
                                    string curValue = tempValue.Substring(0, 6);
                                    if (curValue.StartsWith("1"))
                                        curValue = "00" + curValue;
                                    else
                                        curValue = "01" + curValue;
                                    str.Add(string.Format("{0:x}", Convert.ToInt32(curValue, 2)));
                                    tempValue = tempValue.Remove(0, 6);
                                }
                                byte[] buff6 = new byte[str.Count];
                                int t = 0;
                                str.ForEach(val => buff6[t++] = Convert.ToByte(val, 16));
                                realValue = System.Text.Encoding.Default.GetString(buff6);
                                break;
                            }
                        case "101":// 7BIT CHARACTER SET;
                            {
                                List<string> str = new List<string>();
                                string tempValue = value.ToString();
                                while (!tempValue.Equals("1111111") && tempValue.Length >= 7)
                                {
                                    string curValue = "0" + tempValue.Substring(0, 7);
                                    str.Add(string.Format("{0:x}", Convert.ToInt32(curValue, 2)));
                                    tempValue = tempValue.Remove(0, 7);
                                }
                                byte[] buff7 = new byte[str.Count];
                                int t = 0;
                                str.ForEach(val => buff7[t++] = Convert.ToByte(val, 16));
                                // Uses the default encoding, where the first walker reads this
                                // type as ASCII.
                                realValue = System.Text.Encoding.Default.GetString(buff7);
                                break;
                            }
                        case "110":// 8BIT CHARACTER SET;
                            {
                                List<string> str = new List<string>();
                                string tempValue = value.ToString();
                                while (tempValue.Length >= 8)
                                {
                                    string curValue = tempValue.Substring(0, 8);
                                    str.Add(string.Format("{0:x}", Convert.ToInt32(curValue, 2)));
                                    tempValue = tempValue.Remove(0, 8);
                                }
                                byte[] buff8 = new byte[str.Count];
                                int t = 0;
                                str.ForEach(val => buff8[t++] = Convert.ToByte(val, 16));
                                // Octets go straight into bytes and are read as UTF-8, without the
                                // hex round trip through hexStr2Str.
                                realValue = System.Text.Encoding.UTF8.GetString(buff8);
                                break;
                            }
                    }
                }
                //根据元素IDENTIFIER保存解析的元素内容;
                switch ((OIDElement)elementIdentifier)
                {
                    case OIDElement.PrimaryItemIdentifier: tagUserData.PrimaryItemIdentifier = realValue; break;
                    case OIDElement.ContentParameter: tagUserData.ContentParameter = realValue; break;
                    case OIDElement.OwnerInstitution: tagUserData.OwnerInstitution = realValue; break;
                    case OIDElement.SetInformation: tagUserData.SetInformation = realValue; break;
                    case OIDElement.TypeOfUsage: tagUserData.TypeOfUsage = realValue; break;
                    case OIDElement.ShelfLocation: tagUserData.ShelfLocation = realValue; break;
                    case OIDElement.ONIXMediaformat: tagUserData.ONIXMediaformat = realValue; break;
                    case OIDElement.MarcMediaformat: tagUserData.MarcMediaformat = realValue; break;
                    case OIDElement.SupplierIdentifier: tagUserData.SupplierIdentifier = realValue; break;
                    case OIDElement.OrderNumber: tagUserData.OrderNumber = realValue; break;
                    case OIDElement.ILLBorrowingInstitution: tagUserData.ILLBorrowingInstitution = realValue; break;
                    case OIDElement.ILLBorrowingTransactionNumber: tagUserData.ILLBorrowingTransactionNumber = realValue; break;
                    case OIDElement.GS1ProductIdentifier: tagUserData.GS1ProductIdentifier = realValue; break;
                    case OIDElement.LocalDataA: tagUserData.LocalDataA = realValue; break;
                    case OIDElement.LocalDataB: tagUserData.LocalDataB = realValue; break;
                    case OIDElement.LocalDataC: tagUserData.LocalDataC = realValue; break;
                    case OIDElement.Title: tagUserData.Title = realValue; break;
                    case OIDElement.ProductIdentifier: tagUserData.ProductIdentifier = realValue; break;
                    case OIDElement.MediaFormat: tagUserData.MediaFormat = realValue; break;
                    case OIDElement.SupplyChainStage: tagUserData.SupplyChainStage = realValue; break;
                    case OIDElement.SupplierInvoiceNumber: tagUserData.SupplierInvoiceNumber = realValue; break;
                    case OIDElement.AlternativeItemIdentifier: tagUserData.AlternativeItemIdentifier = realValue; break;
                    case OIDElement.AlternativeOwnerLibraryIdentifier: tagUserData.AlternativeOwnerLibraryIdentifier = realValue; break;
                    case OIDElement.SubsidiaryOfAnOwnerLibrary: tagUserData.SubsidiaryOfAnOwnerLibrary = realValue; break;
                    case OIDElement.AlternativeILLBorrowingInstitution: tagUserData.AlternativeILLBorrowingInstitution = realValue; break;
                }
            }
        }

        /// <summary>
        /// Needs at least one entry, because the largest key is read from Keys[Count - 1], the last
        /// since SortedList keeps keys ascending. Elements are written in ascending id order as
        /// upper-case hex. Each has a header of one octet (two for ids of 15 and up), an optional
        /// padding-count octet, a length octet and the value.
        /// </summary>
        private static string ISO15960_2Encoding(SortedList<int, string> tagUserData, List<int> lockList)
        {
            string userData = string.Empty;
            string value = string.Empty;
            string numOnlyPattern = @"^[0-9]*$";
            int elementID = 0;
            string elementValue = "";
            string elementValueLength = "";
            char lockFlag = '0';
            string offset = "00";
            string charType = "";
            string elementIDBits = "";
            string variableLengthOctet = ""; //0x02 + count + set

            // Builds the bitmap: one bit per id from 3 up to the largest key, 1 where that key
            // exists. Keys {1, 3, 5} give '101', padded to '10100000' and written as 'A0'. A
            // largest key below 3 gives an empty bitmap.
            for (int i = tagUserData.Keys[tagUserData.Count - 1], j = 3; j < i + 1; j++)
            {
                if (tagUserData.Keys.Contains(j))
                    variableLengthOctet += "1";
                else
                    variableLengthOctet += "0";
            }
            if (variableLengthOctet.Length % 8 != 0)
                variableLengthOctet = variableLengthOctet.PadRight(8 * (variableLengthOctet.Length / 8 + 1), '0');
            // Parsed as a 32-bit int, so the bitmap is limited to 32 bits, meaning IDs up to 34. It
            // is written as two hex digits a byte, keeping leading zeros; an empty bitmap stays empty.
            variableLengthOctet = variableLengthOctet.Length == 0 ? "" : string.Format("{0:X}", Convert.ToInt32(variableLengthOctet, 2)).PadLeft(variableLengthOctet.Length / 4, '0');


            foreach (KeyValuePair<int, string> kvp in tagUserData)
            {
                elementID = kvp.Key;
                elementValue = kvp.Value;

                value = "";
                lockFlag = '0';
                // Ids below 15 fit the header's 4 bits. Larger ones use 1111 plus an extra octet
                // holding id - 15, so 20 becomes 1111 followed by 00000101.
                if (elementID < 15)
                {
                    elementIDBits = Convert.ToString(elementID, 2).PadLeft(4, '0');
                }
                else
                {
                    elementIDBits = "1111" + Convert.ToString(elementID - 15, 2).PadLeft(8, '0');
                }

                if (elementID == (int)OIDElement.OwnerInstitution)// 3 has to be 5-bit ISIL character
                {
                    charType = "000";
                    value = ISILUtil.Encode(elementValue);
                }
                else if (Regex.IsMatch(elementValue, numOnlyPattern))
                {
                    // Integer form only for 2-19 digits with no leading zero and a value above 10.
                    // The leading-zero rule keeps zeros that an integer would lose. Type Of Usage
                    // is read back as hex digits, so it and everything else numeric, including an
                    // empty string, is packed as digits.
                    if (elementID != (int)OIDElement.TypeOfUsage && !elementValue.StartsWith("0") && elementValue.Length < 20 && elementValue.Length > 1 && ulong.Parse(elementValue) > 10)
                    {
                        // E.g. '1234' is 0x4D2 and goes out as '04D2', two octets.
                        charType = "001";
                        string hexValue = string.Format("{0:X}", Convert.ToUInt64(elementValue));
                        if (hexValue.Length % 2 == 1)
                            value += "0" + hexValue;
                        else
                            value += hexValue;
                    }
                    else
                    {
                        // Each decimal digit is written as one hex nibble, with F padding an odd
                        // count: '123' becomes '123F', two octets.
                        charType = "010";
                        value += elementValue;
                        if (elementValue.Length % 2 == 1)
                            value += "F";
                    }
                }
                else
                {
                    bool upperFlag = false, numSignFlag = false, non7bitFlag = false, non8BitFlag = false;
                    // Each char is classified by its whole value, so non-ASCII characters fall
                    // in the last class. The checks run in order: 65-95 only, then 32-95, then
                    // 0-126, then anything above. The widest class that appears decides the
                    // character type.
                    foreach (char b in elementValue)
                    {
                        if (b >= 65 && b <= 95)//A-Z_65-90 a-z_97-122
                            upperFlag = true;
                        else if (b >= 32 && b <= 95)
                            numSignFlag = true;
                        else if (b >= 0 && b <= 126)
                            non7bitFlag = true;
                        else
                            non8BitFlag = true;
                    }
                    if (non8BitFlag)
                    {
                        charType = "110";
                        // The text is written as its UTF-8 bytes, two hex digits a byte.
                        foreach (byte chr in System.Text.Encoding.UTF8.GetBytes(elementValue))
                            value += string.Format("{0:X2}", chr);
                    }
                    else if (non7bitFlag)
                    {
                        // 7 bits per character, packed together and padded with 1s to a whole
                        // octet. One character leaves 1 spare bit, so a single 1 is appended.
                        charType = "101";
                        string valueTemp = "";
                        foreach (char chr in elementValue)
                            valueTemp += Convert.ToString(chr, 2).PadLeft(7, '0');
                        while (valueTemp.Length > 0)
                        {
                            if (valueTemp.Length < 8)
                                valueTemp = valueTemp.PadRight(8, '1');

                            value += Convert.ToInt32(valueTemp.Substring(0, 8), 2).ToString("X2");
                            valueTemp = valueTemp.Substring(8);
                        }
                    }
                    else if (numSignFlag)
                    {
                        // Each character loses its top two bits, leaving 6. For 32-95 that is
                        // enough to rebuild it, since the decoder adds 00 or 01 back.
                        charType = "100";
                        string valueTemp = "";
                        foreach (char chr in elementValue)
                            valueTemp += (Convert.ToString(chr, 2).PadLeft(8, '0')).Substring(2);

                        while (valueTemp.Length > 0)
                        {
                            // A 2-bit remainder gets 100000, which the decoder treats as a stop. A
                            // 4- or 6-bit remainder gets 1000 or 10, fewer bits than one
                            // character, so the decoder stops on length.
                            if (valueTemp.Length < 8)
                            {
                                if (valueTemp.Length == 2)
                                    valueTemp += "100000";
                                else if (valueTemp.Length == 4)
                                    valueTemp += "1000";
                                else if (valueTemp.Length == 6)
                                    valueTemp += "10";
                            }
                            value += Convert.ToInt32(valueTemp.Substring(0, 8), 2).ToString("X2");
                            valueTemp = valueTemp.Substring(8);
                        }
                    }
                    else if (upperFlag)
                    {

                        // Only characters 65-95 get here. Their 7-bit binary begins with 10, so
                        // dropping it leaves 5 bits. The zero padding to a whole octet reads back
                        // as 0x40 codes, which the decoder discards.
                        charType = "011";
                        string valueTemp = "";
                        foreach (char chr in elementValue)
                            valueTemp += Convert.ToString(chr, 2).Substring(2);

                        while (valueTemp.Length > 0)
                        {
                            if (valueTemp.Length < 8)
                                valueTemp = valueTemp.PadRight(8, '0');
                            value += Convert.ToInt32(valueTemp.Substring(0, 8), 2).ToString("X2");
                            valueTemp = valueTemp.Substring(8);
                        }
                    }
                }
                // The length octet counts value octets before any padding, written as hex padded
                // to an even digit count.
                int length = value.Length / 2;//value length 单位是8bit //计算当前元素长度，碰到“需要locked的情况时，要重新计算；
                elementValueLength = string.Format("{0:X}", length);
                if (elementValueLength.Length % 2 == 1)
                    elementValueLength = "0" + elementValueLength;
                // Whole element size in octets. A 5-octet value with a one-octet header gives 5 +
                // 1 + 0 + 1 = 7.
                length = length + 1 + (elementIDBits.Length == 4 ? 0 : 1) + 1; //1为当前索引位置+后面的数据加起来的Byte,1为elementValueLength;

                // An id in lockList has its element padded to a multiple of 4 octets, with the
                // offset octet adding 1 and the padding the rest. Remainder 3 gives offset 00 and
                // no padding (7 + 1 = 8). Remainder 2 gives 01 plus one 00 octet, and remainder 1
                // gives 02 plus two. An element already aligned gets no offset octet and keeps
                // flag 0.
                if (lockList != null && lockList.Contains(elementID) && (length % 4) != 0)
                {
                    lockFlag = '1';
                    int offsetNum = length % 4;
                    if (offsetNum == 3) offset = "00";
                    if (offsetNum == 2) { offset = "01"; value += "00"; }
                    if (offsetNum == 1) { offset = "02"; value += "0000"; }
                    elementValueLength = offset + elementValueLength;
                }

                // Flag, type and id bits as hex, padded to an even digit count: flag 0, type 010,
                // id 0001 gives 00100001 = '21'. Id 20 with type 000 gives 'F05', padded to
                // '0F05'.
                string elementHeader = string.Format("{0:X}", Convert.ToInt32(lockFlag + charType + elementIDBits, 2));
                if (elementHeader.Length % 2 != 0) elementHeader = "0" + elementHeader;
                userData = userData + elementHeader + elementValueLength + value;

                //variable-length Header
                if (elementID == (int)OIDElement.PrimaryItemIdentifier)
                {
                    length = variableLengthOctet.Length / 2;
                    elementValueLength = string.Format("{0:X}", length);
                    if (elementValueLength.Length % 2 == 1)
                        elementValueLength = "0" + elementValueLength;
                    userData = userData + "02" + elementValueLength + variableLengthOctet;
                }
            }
            return userData;
        }

        private static string[] HexString2BinString(string hexString)
        {
            // The lookbehind on \G cuts after every second character, and (?!$) avoids an empty
            // last piece.
            string[] data = Regex.Split(hexString, @"(?<=\G.{2})(?!$)");
            for (int i = 0; i < data.Length; i++)
            {
                // Prints the octet in binary, then reuses int.Parse with {0:d8} to left-pad it to
                // 8 digits: '0A' gives 10, then '1010', then '00001010'.
                data[i] = string.Format("{0:d8}", int.Parse(Convert.ToString(Convert.ToInt32(data[i], 16), 2)));
            }
            return data;
        }

        /// <summary>
        /// Every two hex digits become one byte, and the bytes are read as UTF-8. A digit that is
        /// not hex makes IndexOf return -1, which corrupts that byte.
        /// </summary>
        private static string hexStr2Str(string hexStr)//将十六进制的字符串转换成正常字符串功能函数
        {
            string str = "0123456789abcdef";
            char[] hexs = hexStr.ToLower().ToCharArray();
            byte[] bytes = new byte[hexStr.Length / 2];
            int n;
            for (int i = 0; i < bytes.Length; i++)
            {
                n = str.IndexOf(hexs[2 * i]) * 16;
                n += str.IndexOf(hexs[2 * i + 1]);
                bytes[i] = (byte)(n & 0xff);
            }
            return System.Text.Encoding.UTF8.GetString(bytes);
        }
    }
}
