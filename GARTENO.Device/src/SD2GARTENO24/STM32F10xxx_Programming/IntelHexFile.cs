using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace GARTENO.Device.SD2GARTENO24.STM32F10xxx_Programming
{
    public static class MyExtensions
    {
        public static void PopulateArray<T>(this T[] arr, T value)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = value;
            }
        }

        public static byte ToHexByte(this string s, int offset = 0)
        {
            // Parses at most two hex digits from offset; fewer remain only near the end of the
            // string.
            return Convert.ToByte(s.Substring(offset, Math.Min(2, s.Length - offset)), 16);
        }

        public static int ToHexInt32(this string s, int offset = 0)
        {
            return Convert.ToInt32(s.Substring(offset, Math.Min(8, s.Length - offset)), 16);
        }
    }

    #region IntelHexFile class

    /// <summary>
    /// Read/Write file in Intel Hex Format.
    /// For some knowledge about the hex file format see:
    ///  - http://en.wikipedia.org/wiki/Intel_HEX
    /// or the original docs:
    ///  - http://www.intel.com/design/intarch/techinfo/pentium/hexfmt.ptm
    /// </summary>
    internal class IntelHexFile
    {
        #region public enums

        /// <summary>
        /// Value of the RecordType-Field of a hex-file line.
        /// </summary>
        public enum RecordType : int
        {
            /// <summary>Invalid record type (read error)</summary>
            Invalid = -1,

            /// <summary>Contains Data to be copied</summary>
            Data = 0,

            /// <summary>Always the last line in the file</summary>
            EndOfFile = 1,

            /// <summary>Extended Segment Address (16 Bit)</summary>
            ExtendedSegmentAddress = 2,

            /// <summary>Set CS and IP of a x86 Processors </summary>
            StartSegmentAddress = 3,

            /// <summary>Set bits 16-31 of the Linear address (at least 2 bytes long)</summary>
            ExtendedLinearAddress = 4,

            /// <summary>Set EIP of a x86 Processor (see http://en.wikipedia.org/wiki/Intel_HEX)</summary>
            StartLinearAddress = 5,
        }

        /// <summary>
        /// What to do with unknown records
        /// </summary>
        public enum UnknownRecordActions : int
        {
            /// <summary>Ignore unknown record</summary>
            IgnoreRecord = 0,

            /// <summary>Throw exception when unknown record is encountered</summary>
            ThrowException = 1,
        }

        /// <summary>
        /// How to fill original data in TargetMemory
        /// </summary>
        public enum FillTypes : byte
        {
            /// <summary>Fill target buffer with 0x00 before loading arch</summary>
            FillWith0x00 = 0x00,

            /// <summary>Fill target buffer with 0xFF before loading arch</summary>
            FillWith0xFF = 0xFF,

            /// <summary>Fill target buffer with CustomFillChar = x</summary>
            FillWithCustomChar = 0x01,
        }
        #endregion

        #region public properties
        /// <summary>
        /// FillType and FillCustomChar must be set before LoadHexFile, because the fill happens
        /// while loading.
        /// </summary>
        public FillTypes FillType { get; set; }
        public byte FillCustomChar { get; set; }
        public byte[] TargetMemory
        {
            get
            { return m_TargetMemory; }
            set
            { m_TargetMemory = value; }
        }
        public UnknownRecordActions UnknownRecordAction { get; set; }

        /// <summary>
        /// Offset when writing data to TargetMemory
        /// </summary>
        public int AddressOffset { get; private set; }
        #endregion

        #region private data
        private byte[] m_TargetMemory;
        private List<HexFileLine> m_FileLines = new List<HexFileLine>();
        #endregion

        /// <summary>
        /// If filename specified then load file
        /// </summary>
        /// <param name="filename">optional filename (if specified loads file automatically)</param>
        public IntelHexFile(string filename = null)
        {
            FillType = FillTypes.FillWith0xFF;
            UnknownRecordAction = UnknownRecordActions.IgnoreRecord;

            if (!String.IsNullOrEmpty(filename))
                LoadHexFile(filename);
        }

        /// <summary>
        /// Load hex file
        /// </summary>
        /// <param name="filename">Filename of hex file</param>
        /// <returns>
        /// true if file can be loaded and is valid
        /// false if file substantially damaged
        /// </returns>
        public bool LoadHexFile(string filename)
        {
            // Two passes: the first validates every line and finds the lowest and highest data
            // address, the second copies the data into a buffer rebased on the lowest address.
            if (!File.Exists(filename))
                return false;

            int SegmentAddress = 0;
            int MaxSegment = 0;
            int MinAddress = Int32.MaxValue;
            m_FileLines.Clear();
            foreach (var fileLine in File.ReadAllLines(filename))
            {
                var hexLine = new HexFileLine(fileLine);
                // A single malformed line rejects the whole file.
                if (!hexLine.IsValidRecord)
                    return false;

                m_FileLines.Add(hexLine);

                if (hexLine.RecordType == RecordType.Data)
                {
                    // SegmentAddress comes from the previous type 02 or 04 record, so a data line
                    // is placed by the extended address in effect before it.
                    MinAddress = Math.Min(SegmentAddress + hexLine.StartAddress, MinAddress);
                    MaxSegment = Math.Max(SegmentAddress + hexLine.StartAddress + hexLine.NumBytes, MaxSegment);
                }
                if (hexLine.ContainsSegmentAddressInfo)
                    SegmentAddress = hexLine.SegmentAddress;
            }

            // The last line must be a valid end-of-file record; an empty file is rejected.
            if (m_FileLines.Count == 0 || !m_FileLines[m_FileLines.Count - 1].IsEndOfFile)
                return false;

            int fileSize = MaxSegment - MinAddress;

            // The buffer size is rounded up to a multiple of 256, for example 1000 bytes become
            // 1024. If the file has no data records, MinAddress stays at Int32.MaxValue and the
            // size calculation overflows.
            int targetSize = fileSize / 256;
            if ((fileSize % 256) != 0)
                targetSize++;

            m_TargetMemory = new byte[targetSize * 256];

            if (FillType != FillTypes.FillWithCustomChar)
                m_TargetMemory.PopulateArray((byte)FillType);
            else
                m_TargetMemory.PopulateArray(FillCustomChar);

            SegmentAddress = -MinAddress;
            foreach (HexFileLine line in m_FileLines)
            {
                if (line.ContainsSegmentAddressInfo)
                    SegmentAddress = line.SegmentAddress - MinAddress;

                switch (line.RecordType)
                {
                    case RecordType.Data:
                        Array.Copy(line.DataBytes, 0, m_TargetMemory, SegmentAddress + line.StartAddress, line.NumBytes);
                        break;

                    // Record types 03, 04 and 05 only throw under ThrowException. Type 04 still
                    // moves the segment address earlier in the loop.
                    case RecordType.StartSegmentAddress:
                        if (UnknownRecordAction == UnknownRecordActions.ThrowException)
                            throw new NotSupportedException();
                        break;

                    case RecordType.ExtendedLinearAddress:
                        if (UnknownRecordAction == UnknownRecordActions.ThrowException)
                            throw new NotSupportedException();
                        break;

                    case RecordType.StartLinearAddress:
                        if (UnknownRecordAction == UnknownRecordActions.ThrowException)
                            throw new NotSupportedException();
                        break;
                }
            }
            // Lets callers turn a buffer index back into a device address.
            AddressOffset = MinAddress;
            return true;
        }

        /// <summary>
        /// Write hexfile to disk
        /// </summary>
        /// <param name="filename">filename to write to</param>
        public void WriteBufferToHexFile(string filename, int bytesInLine = 16)
        {
            if (m_TargetMemory == null || m_TargetMemory.Length == 0)
                return;

            var lines = new List<string>(m_TargetMemory.Length % bytesInLine);

            int upperAddress = 0;
            for (int i = 0; i < m_TargetMemory.Length; i += bytesInLine)
            {
                var max = Math.Min(i + bytesInLine, m_TargetMemory.Length);
                int address = AddressOffset + i;
                if ((address >> 16) != upperAddress)
                {
                    upperAddress = address >> 16;
                    string extLine = String.Format(":02000004{0:X4}", upperAddress);
                    extLine += HexFileLine.calculateCrc(extLine, 2).ToString("X2");
                    lines.Add(extLine);
                }

                // The byte count field shows the number of bytes actually in this line;
                // calculateCrc is given the same count.
                string line = String.Format(":{0:X2}{1:X4}{2:X2}", max - i, address & 0xFFFF, (byte)RecordType.Data);
                for (int j = i; j < max; j++)
                {
                    line += m_TargetMemory[j].ToString("X2");
                }

                int crc = HexFileLine.calculateCrc(line, max - i);
                line += crc.ToString("X2");

                lines.Add(line);
            }
            lines.Add(HexFileLine.EndOfFileString);

            File.WriteAllLines(filename, lines.ToArray());
        }

        public static bool ConvertHexFileTo(string inputFilename, int outBytesInLine, string outputFilename = "")
        {
            IntelHexFile ihf = new IntelHexFile();
            if (!ihf.LoadHexFile(inputFilename))
                return false;

            if (String.IsNullOrEmpty(outputFilename))
                outputFilename = Path.ChangeExtension(inputFilename, String.Format(".{0} bytes for line.hex", outBytesInLine));

            ihf.WriteBufferToHexFile(outputFilename, outBytesInLine > 0 ? outBytesInLine : 16);
            return true;
        }

        #region HexFileLine class
        private class HexFileLine
        {
            #region public properties

            /// <summary>The whole line</summary>
            public string FileLine
            {
                get { return m_FileLine; }
                private set { m_FileLine = value; }
            }

            /// <summary>Number of Bytes stored in this line (0-255)</summary>
            public int NumBytes
            {
                get { return m_NumBytes; }
                private set { m_NumBytes = value; }
            }

            /// <summary>Line read Start address</summary>
            public int StartAddress
            {
                get { return m_StartAddress; }
                private set { m_StartAddress = value; }
            }

            /// <summary>Type of this record</summary>
            public RecordType RecordType
            {
                get { return m_RecordType; }
                private set { m_RecordType = value; }
            }

            /// <summary>Databytes stored in this record</summary>
            public byte[] DataBytes
            {
                get { return m_DataBytes; }
                private set { m_DataBytes = value; }
            }

            /// <summary>Checksum of this line (1-Complement)</summary>
            public int Checksum
            {
                get { return m_Checksum; }
                private set { m_Checksum = value; }
            }

            /// <summary>
            /// returns true wenn the line is in a proper format
            /// (Length, StartSing etc.), a valid line may contain a invalid record :
            /// e.g. Unknown Recordtype.
            /// </summary>
            public bool IsValidLine { get { return m_IsValidLine; } }

            /// <summary>
            /// Returns true when this record is in a proper format
            /// (line length and format is correct, all fields in record
            /// have the right value)
            /// </summary>
            public bool IsValidRecord
            {
                get
                {
                    var result = IsValidLine;
                    switch (RecordType)
                    {
                        case RecordType.EndOfFile:
                            result &= NumBytes == 0 && StartAddress == 0;
                            break;

                        case RecordType.ExtendedSegmentAddress:     // upper 16 bits of the Segment Base Address (Postion 4,5) Always 0000
                            result &= NumBytes == 2 && StartAddress == 0;
                            break;

                        case RecordType.StartSegmentAddress:        // Address where execution starts (EIP Register)
                            result &= NumBytes == 4 && StartAddress == 0;
                            break;

                        case RecordType.ExtendedLinearAddress:      // upper 16 bits of the 32-bit address (Postion 4,5) Always 0000
                            result &= NumBytes == 2 && StartAddress == 0;
                            break;

                        case RecordType.StartLinearAddress:         // 32-bit program execution start address. Typically pointing to the Reset Vector.
                            result &= NumBytes == 4 && StartAddress == 0;
                            break;
                    }
                    return result;
                }
            }

            /// <summary>
            /// Returns true when this file is the End of file
            /// </summary>
            public bool IsEndOfFile
            {
                get { return (RecordType == RecordType.EndOfFile && IsValidRecord); }
            }

            /// <summary>
            /// Returns true when this Line contains Segment-address info
            /// </summary>
            public bool ContainsSegmentAddressInfo
            {
                get { return RecordType == RecordType.ExtendedSegmentAddress || RecordType == RecordType.ExtendedLinearAddress; }
            }

            /// <summary>
            /// Returns Segment address stored in this line.
            /// Valid only when ContainsSegmentAddressInfo is true
            /// </summary>
            public int SegmentAddress
            {
                get
                {
                    if (IsValidRecord)
                        switch (RecordType)
                        {
                            case RecordType.ExtendedSegmentAddress:
                                return ((DataBytes[0] << 8) + DataBytes[1]) << 4;
                            case RecordType.ExtendedLinearAddress:
                                return ((DataBytes[0] << 8) + DataBytes[1]) << 16;
                        }
                    return 0;
                }
            }
            #endregion

            #region private data

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string m_FileLine;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int m_NumBytes;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int m_StartAddress;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private RecordType m_RecordType = RecordType.Invalid;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private byte[] m_DataBytes;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int m_Checksum;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool m_IsValidLine;

            #endregion

            #region public methods

            public const string EndOfFileString = ":00000001FF";

            /// <summary>
            /// Parse a line from hexfile
            /// </summary>
            /// <param name="line">One Record Line in Hex-File Format</param>
            public HexFileLine(string line)
            {
                this.FileLine = line;
                m_IsValidLine = CheckIfValidLine(line);
            }

            /// <summary>
            /// Returns true if the content of this line is OK
            /// </summary>
            /// <returns>
            /// true when this is a valid hexfile line,
            /// false on invalid content
            /// </returns>
            private bool CheckIfValidLine(string line)
            {
                // Field positions count in bytes after the colon: byte 1 is the count, bytes 2 and
                // 3 the address, byte 4 the type, and then the data and checksum.
                if (!line.StartsWith(":"))
                    return false;

                m_NumBytes = readBytes(line, 1, 1);
                if (m_NumBytes == int.MaxValue)
                    return false;

                m_StartAddress = readBytes(line, 2, 2);
                if (m_StartAddress == int.MaxValue)
                    return false;

                var recordType = readBytes(line, 4, 1);
                if (recordType == int.MaxValue)
                    return false;

                if (!Enum.IsDefined(typeof(RecordType), recordType))
                    return false;

                m_RecordType = (RecordType)recordType;

                m_DataBytes = new Byte[m_NumBytes];
                for (int i = 5; i < 5 + m_NumBytes; i++)
                {
                    var b = readBytes(line, i, 1);
                    if (b == int.MaxValue)
                        return false;
                    m_DataBytes[i - 5] = (byte)b;
                }

                m_Checksum = readBytes(line, 5 + m_NumBytes, 1);
                if (m_Checksum == int.MaxValue)
                    return false;

                return calculateCrc(line, m_NumBytes) == m_Checksum;
            }

            private static int readBytes(string line, int startByte, int numBytes = 1)
            {
                // Byte n starts at character 2n-1, so byte 1 covers characters 1 and 2.
                // int.MaxValue marks a parse error, because real field values are far smaller.
                int start = startByte * 2 - 1, end = start + numBytes * 2;
                if (start <= 0 || start > line.Length || end > line.Length)
                    return int.MaxValue;

                int result;
                if (!int.TryParse(line.Substring(start, end - start), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out result))
                    return int.MaxValue;

                return result;
            }

            /// <summary>
            /// Two's-complement checksum over the count, address, type and data bytes. For example,
            /// if those bytes sum to 0x1F3, the low byte is 0xF3 and the checksum is 0x100 - 0xF3 =
            /// 0x0D.
            /// </summary>
            public static int calculateCrc(string line, int numDataBytes)
            {
                int result = 0;
                for (int i = 1; i < 5 + numDataBytes; i++)
                {
                    var b = readBytes(line, i, 1);
                    if (b == int.MaxValue)
                        return int.MaxValue;
                    result += b;
                }
                result &= 0xFF;
                result = 0x100 - result;
                result &= 0xFF;
                return result;
            }
            #endregion
        }
        #endregion
    }
    #endregion
}
