/*
 * Converts text to and from a compact bit code with three modes: upper-case letters and lower-case
 * letters at 5 bits a character, and digits at 4 bits a character. '-' has a code in every mode,
 * ':' in the upper-case and digit modes, and '/' in the lower-case mode. Encode walks the text and
 * emits a lock code, or a one-character shift code, when a character's class differs from the
 * current mode. It then appends the character's code and returns the bits packed as upper-case
 * hex. Decode runs the same state machine backwards, but over a string of '0' and '1' characters,
 * not hex.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ZALRIZA.Library.RFIDUtil
{
    /// <summary>
    /// Holds only constants and static methods, so calls share no state.
    /// </summary>
    internal sealed class ISILUtil
    {
        /// <summary>
        /// Control codes of the two letter modes, and the only 5-bit codes there that start with
        /// 111. The same lock code moves upper-case to lower-case and back. A shift code changes
        /// the mode for one character only.
        /// </summary>
        const string ALock = "11100";
        const string AShift = "11101";
        const string NLock = "11110";
        const string NShift = "11111";
        /// <summary>
        /// Control codes of the digit mode, 4 bits wide, and the only digit-mode codes that start
        /// with 11.
        /// </summary>
        const string NULock = "1100";
        const string NUShift = "1101";
        const string NLLock = "1110";
        const string NLShift = "1111";

        /// <summary>
        /// pre is the mode that reads the next code, and cur is the mode in force afterwards.
        /// Returns null for fewer than 5 bits. Otherwise it reads codes until fewer bits are left
        /// than the current mode's code width.
        /// </summary>
        public static string Decode(string value)
        {
            if (value.Length < 5) return null;
            string str = string.Empty;
            string pre = "UC", cur = "UC";
            string curValue;
            string charValue;
            byte[] buff1 = new byte[1];
            while (true)
            {
                charValue = string.Empty;
                switch (pre)
                {
                    case "UC":
                    case "UCT":
                        curValue = value.Substring(0, 5);
                        value = value.Remove(0, 5);
                        if (curValue == "00000")
                        {
                            charValue = "-";
                            break;
                        }
                        if (curValue == "11011") { charValue = ":"; break; }
                        if (!curValue.StartsWith("111"))
                        {
                            // Putting 010 in front gives 0x40 plus the code, so 00001 is 'A' and
                            // 11010 is 'Z'.
                            buff1[0] = Convert.ToByte("010" + curValue, 2);
                            charValue = System.Text.Encoding.Default.GetString(buff1);
                            break;
                        }
                        // Only the four control codes get this far, so exactly one of these tests
                        // sets the mode.
                        if (curValue == ALock) cur = "LC";
                        if (curValue == AShift) cur = "LCT";
                        if (curValue == NLock) cur = "NU";
                        if (curValue == NShift) cur = "NUT";
                        break;
                    case "LC":
                    case "LCT":
                        curValue = value.Substring(0, 5);
                        value = value.Remove(0, 5);
                        if (curValue == "00000") { charValue = "-"; break; }
                        if (curValue == "11011") charValue = "/";
                        else if (!curValue.StartsWith("111"))
                        {
                            // Putting 011 in front gives 0x60 plus the code, so 00001 is 'a'.
                            buff1[0] = Convert.ToByte("011" + curValue, 2);
                            charValue = System.Text.Encoding.Default.GetString(buff1);
                        }
                        else if (curValue == ALock) cur = "UC";
                        else if (curValue == AShift) cur = "UCT";
                        else if (curValue == NLock) cur = "NU";
                        else if (curValue == NShift) cur = "NUT";
                        break;
                    case "NU":
                    case "NUT":
                        // Digit mode reads 4 bits. 0000-1001 become '0'-'9' by adding 0x30, 1010
                        // and 1011 are '-' and ':', and 11xx are controls.
                        curValue = value.Substring(0, 4);
                        value = value.Remove(0, 4);
                        if (curValue == "1010") charValue = "-";
                        else if (curValue == "1011") charValue = ":";
                        else if (!curValue.StartsWith("11"))
                        {
                            buff1[0] = Convert.ToByte("0011" + curValue, 2);
                            charValue = System.Text.Encoding.Default.GetString(buff1);
                        }
                        else if (curValue == NULock) cur = "UC";
                        else if (curValue == NUShift) cur = "UCT";
                        else if (curValue == NLLock) cur = "LC";
                        else if (curValue == NLShift) cur = "LCT";
                        break;
                }
                str += charValue;
                // A new shift mode is swapped into pre for the next code only, while cur keeps the
                // mode to return to. E.g. in upper-case mode, 11101 sets cur to LCT, and the swap
                // makes pre LCT and cur UC. The next code then decodes as lower-case, and because
                // UC has no T, pre is reset to UC.
                if (cur.EndsWith("T") && cur != pre)
                {
                    string temp = cur;
                    cur = pre;
                    pre = temp;
                }
                else
                    pre = cur;
                // Bits that cannot form a whole code, such as the 1s Encode pads with, are
                // ignored.
                if ((pre == "UC" || pre == "UCT" || pre == "LC" || pre == "LCT") && value.Length > 4)
                    continue;
                if ((pre == "NU" || pre == "NUT") && value.Length >= 4)
                    continue;
                break;
            }
            return str;
        }

        /// <summary>
        /// 'Ab' traces as follows. 'A' stays in upper-case mode and gives 00001. 'b' is lower-case
        /// and its comparison character 'A' is not, so shift 11101 and then 00010 follow. The 15
        /// bits 000011110100010 become 0F, then 0100010 is padded with a 1 to give 45, so the
        /// result is '0F45'.
        /// </summary>
        public static string Encode(string text)
        {
            string hexStr = "";
            string binStr = "";
            string curCtrl = "UC", nextCtrl = curCtrl;
            char cur, next;
            string charCtrl = curCtrl;
            for (int i = 0; i < text.Length; i++)
            {
                cur = text[i];
                // The last character compares against the one before it, and a one-character text
                // against itself.
                next = (i < text.Length - 1) ? text[i + 1] : text[Math.Max(i - 1, 0)];
                charCtrl = curCtrl;
                // A character that matches the locked mode keeps it; otherwise the next character
                // decides, locking if it is of the same class and shifting if not. A character in
                // none of the three classes sets nothing, so nextCtrl keeps what the previous
                // character chose.
                if (curCtrl == "UC")
                {
                    if (isUpperCase(cur)) nextCtrl = "UC";
                    else if (isLowerCase(cur)) nextCtrl = (isLowerCase(next)) ? "LC" : "LCT";
                    else if (isNumber(cur)) nextCtrl = (isNumber(next)) ? "NU" : "NUT";
                }
                else if (curCtrl == "LC")
                {
                    if (isLowerCase(cur)) nextCtrl = "LC";
                    else if (isUpperCase(cur)) nextCtrl = (isUpperCase(next)) ? "UC" : "UCT";
                    else if (isNumber(cur)) nextCtrl = (isNumber(next)) ? "NU" : "NUT";
                }
                else if (curCtrl == "NU")
                {
                    if (isNumber(cur)) nextCtrl = "NU";
                    else if (isUpperCase(cur)) nextCtrl = (isUpperCase(next)) ? "UC" : "UCT";
                    else if (isLowerCase(cur)) nextCtrl = (isLowerCase(next)) ? "LC" : "LCT";
                }

                // A shift leaves curCtrl unchanged, so only this character uses the shift mode and
                // the next one is judged against the locked mode again.
                if (nextCtrl != curCtrl)
                {
                    binStr += ControlToISILString(curCtrl, nextCtrl);

                    charCtrl = nextCtrl;
                    if (!nextCtrl.EndsWith("T")) curCtrl = nextCtrl;
                }
                binStr += CharToISILString(charCtrl, cur);

            }
            // Packs the bits 8 at a time into two hex digits, padding a short final group with 1s.
            while (binStr.Length > 0)
            {
                if (binStr.Length < 8)
                    binStr = binStr.PadRight(8, '1');
                hexStr += Convert.ToInt32(binStr.Substring(0, 8), 2).ToString("X2");
                binStr = binStr.Substring(8);
            }
            return hexStr;
        }

        /// <summary>
        /// '-' and ':' count as upper-case because upper-case mode has codes for them. '-' belongs
        /// to all three classes, so it never forces a mode change.
        /// </summary>
        private static bool isUpperCase(char c)
        {
            byte b = (byte)c;
            if ((b >= 65 && b <= 90) || b == hyphen || b == colon) return true;
            return false;
        }

        /// <summary>
        /// Includes '-' and '/', the two extra codes of lower-case mode.
        /// </summary>
        private static bool isLowerCase(char c)
        {
            byte b = (byte)c;
            if ((b >= 97 && b <= 122) || b == hyphen || b == slash) return true;
            return false;
        }

        /// <summary>
        /// Includes '-' and ':', which digit mode writes as 1010 and 1011.
        /// </summary>
        private static bool isNumber(char c)
        {
            byte b = (byte)c;
            if ((b >= 48 && b <= 57) || b == hyphen || b == colon) return true;
            return false;
        }

        private static string CharToISILString(string ctrl, char c)
        {
            if (ctrl == "UC" || ctrl == "UCT") return UCToString(c);
            if (ctrl == "LC" || ctrl == "LCT") return LCToString(c);
            return NumToString(c);
        }

        /// <summary>
        /// Leaving a letter mode uses the 5-bit codes and leaving digit mode the 4-bit ones. A pair
        /// not listed, such as two equal modes, gives an empty string.
        /// </summary>
        private static string ControlToISILString(string curctrl, string nextctrl)
        {
            if (curctrl == "UC")
            {
                if (nextctrl == "LC") return ALock;
                if (nextctrl == "LCT") return AShift;
                if (nextctrl == "NU") return NLock;
                if (nextctrl == "NUT") return NShift;
            }
            else if (curctrl == "LC")
            {
                if (nextctrl == "UC") return ALock;
                if (nextctrl == "UCT") return AShift;
                if (nextctrl == "NU") return NLock;
                if (nextctrl == "NUT") return NShift;
            }
            else if (curctrl == "NU")
            {
                if (nextctrl == "UC") return NULock;
                if (nextctrl == "UCT") return NUShift;
                if (nextctrl == "LC") return NLLock;
                if (nextctrl == "LCT") return NLShift;
            }
            return string.Empty;
        }

        /// <summary>
        /// Character codes of the punctuation that gets special codes in each mode.
        /// </summary>
        const byte hyphen = 0x2D;
        const byte colon = 0x3A;
        const byte slash = 0x2F;
        /// <summary>
        /// Upper-case letters 65-90 print as seven binary digits beginning 10, so dropping two
        /// leaves the 5-bit code: 'C' is 67 = 1000011, giving 00011.
        /// </summary>
        private static string UCToString(char c)
        {
            byte b = (byte)c;
            if (b == hyphen) return "00000";
            if (b == colon) return "11011";

            return Convert.ToString(b, 2).Substring(2);

        }

        /// <summary>
        /// Lower-case letters 97-122 print as seven digits beginning 11, and dropping two leaves 5
        /// bits: 'b' is 98 = 1100010, giving 00010.
        /// </summary>
        private static string LCToString(char c)
        {
            byte b = (byte)c;
            if (b == hyphen) return "00000";
            if (b == slash) return "11011";

            return Convert.ToString(b, 2).Substring(2);
        }

        /// <summary>
        /// Digits 48-57 print as six binary digits beginning 11, so dropping two leaves 4 bits: '7'
        /// is 55 = 110111, giving 0111.
        /// </summary>
        private static string NumToString(char c)
        {
            byte b = (byte)c;
            if (b == hyphen) return "1010";
            if (b == colon) return "1011";

            return Convert.ToString(b, 2).Substring(2);
        }
    }
}
