/*
 * Appends and checks an integrity block at the end of driver XML text. GenerateSignature
 * normalises line endings, hashes the text with MD5, scrambles the hex digest with Encode and
 * wraps it with AddTag before appending it. CalculateSignature cuts the text at the start tag
 * through StripSignature and hashes what remains, so the digest of signed output can be computed
 * again.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace FENTATIA.DataAccess.DriverEditorEngine.Engine
{
    public static class DriverSignature
    {
        private const int _signatureLength = 77;
        private const int _XorKey = 30475;
        private const string _startTag = "<!-- <signature>";
        private const string _endTag = "</signature> -->";

        public static string GenerateSignature(string driverXmldata)
        {
            driverXmldata = driverXmldata.Replace("\r\n", "\n");
            // This newline is part of the hashed text and stays in front of the start tag, so
            // StripSignature on the output returns exactly the text hashed here.
            driverXmldata += "\n";
            string signature = CalculateMd5(driverXmldata);
            signature = Encode(signature);
            signature = AddTag(signature);
            driverXmldata = driverXmldata + signature;

            return driverXmldata;
        }

        public static string CalculateSignature(string data)
        {
            var strippedData = StripSignature(data);
            return CalculateMd5(strippedData);
        }

        public static string CalculateMd5(string data)
        {
            MD5 md5Hash = MD5.Create();

            byte[] bytes = Encoding.UTF8.GetBytes(data);
            byte[] hashBytes = md5Hash.ComputeHash(bytes);

            var sBuilder = new StringBuilder();

            for (int i = 0; i < hashBytes.Length; i++)
            {
                sBuilder.Append(hashBytes[i].ToString("X2"));
            }

            // X2 gives two hex digits per byte and ToLower makes the 32-character digest lower
            // case, e.g. byte 0xAB becomes "ab".
            return sBuilder.ToString().ToLower();
        }

        public static bool CheckSignature(string driverXmldata)
        {
            // Only the start tag is looked for; the end tag and the content between the tags are
            // not checked.
            return driverXmldata.Contains(_startTag);
        }

        public static string StripSignature(string driverXmldata)
        {
            driverXmldata = driverXmldata.Replace("\r\n", "\n");

            if (CheckSignature(driverXmldata))
            {
                int startIndex = driverXmldata.IndexOf(_startTag);
                // Everything from the first start tag onward is dropped, so if the data itself
                // contains the tag text, the cut happens at that point.
                driverXmldata = driverXmldata.Substring(0, startIndex);
            }

            return driverXmldata;
        }

        public static string Encode(string clearSignature)
        {
            string encodedString = "";

            foreach (var singleChar in clearSignature)
            {
                // The XOR result is never negative, so % 256 keeps its low eight bits; for
                // characters below 256, only the key's low byte affects the output.
                encodedString += ((char)((singleChar ^ _XorKey) % 256)).ToString();
            }

            return Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(encodedString));
        }

        public static string Decode(string encodeSignature)
        {
            byte[] data = Convert.FromBase64String(encodeSignature);
            string decodedString = Encoding.UTF8.GetString(data);

            string decodedSignature = "";

            foreach (var singleChar in decodedString)
            {
                char decodedChar = (char)((singleChar ^ _XorKey) % 256);
                decodedSignature += decodedChar;
            }

            return decodedSignature;
        }

        public static string AddTag(string signature)
        {
            signature = _startTag + signature.Trim() + _endTag;
            return signature;
        }

        public static string RemoveTag(string signature)
        {
            signature = signature.Trim();
            signature = signature.Replace(_startTag, "");
            signature = signature.Replace(_endTag, "");

            return signature;
        }

    }
}
