/*
 * Parses an Intel HEX text file into one contiguous byte image, and can write such an image back
 * out as HEX text. LoadHexFile makes two passes over the lines, each line parsed and
 * checksum-checked by the nested HexFileLine. The first pass finds the lowest and highest absolute
 * data addresses. The second copies every data record into TargetMemory at its address minus that
 * lowest one. AddressOffset keeps the lowest address, so TargetMemory[0] stands for it, and
 * WriteBufferToHexFile rebuilds absolute addresses from the pair. ConvertHexFileTo chains a load
 * and a write to re-emit a file with another number of data bytes per line.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GARTENO.Device.SD2GARTENO24.Stm32
{
    internal class IntelHexFile
    {
        /// <summary>
        /// The values of FillWith0x00 and FillWith0xFF are themselves the fill bytes;
        /// FillWithCustomChar is only a marker that makes LoadHexFile use FillCustomChar instead.
        /// </summary>
        public enum FillTypes : byte {
            FillWith0x00 = 0,
            FillWith0xFF = 0xFF,
            FillWithCustomChar = 1
        }

        public enum UnknownRecordActions{
            IgnoreRecord = 0,
            ThrowException = 1
        }

        public FillTypes FillType { get; set; }
        public byte FillCustomChar { get; set; }
        /// <summary>
        /// Allocated and filled by LoadHexFile; WriteBufferToHexFile treats element 0 of whatever
        /// array is here as address AddressOffset.
        /// </summary>
        public byte[] TargetMemory { get => m_TargetMemory; set => m_TargetMemory = value; }
        public UnknownRecordActions UnknownRecordAction { get; set; }

        /// <summary>
        /// Absolute address of TargetMemory[0], i.e. the lowest data address found by the last
        /// successful LoadHexFile; 0 until one succeeds.
        /// </summary>
        public int AddressOffset { 
            get; 
            private set; 
        }

        /// <summary>
        /// Parsed records of the last load, kept in file order because each data record's address
        /// depends on the segment record that precedes it.
        /// </summary>
        private List<HexFileLine> m_FileLines = new List<HexFileLine>();
        private byte[] m_TargetMemory;

        public IntelHexFile(string filename = null)
        {
            this.FillType = FillTypes.FillWith0xFF;
            this.UnknownRecordAction = IntelHexFile.UnknownRecordActions.IgnoreRecord;
            if (!string.IsNullOrEmpty(filename))
            {
                this.LoadHexFile(filename);
            }
        }

        // Carica il file in memoria, ne scopre l'indirizzo di inizio e prepara
        // una variabile che rappresenta l'intera memoria da programmare.
        public bool LoadHexFile(string filename)
        {
            if (!File.Exists(filename))
            {
                return false;
            }

            // Base added to each data record's 16-bit address; every extended segment or linear
            // address record replaces it rather than adding to it.
            Int32 addressOffset = 0;
            var maxAddress = 0;
            var minAddress = Int32.MaxValue;
            this.m_FileLines.Clear();
            // Parse every line and stores the content in fileLines
            foreach (var line in File.ReadAllLines(filename))
            {
                var newLine = new HexFileLine(line);

                // A missing colon, too few or non-hex characters, an unknown type, a wrong
                // checksum, or a length/address field that doesn't suit the record type aborts the
                // whole load.
                if (newLine.IsValidRecord == false)
                {
                    return false;
                }

                this.m_FileLines.Add(newLine);

                // Only data records widen the range; maxAddress is exclusive, one past the last
                // data byte.
                if (newLine.RecordType == RecordType.Data)
                {
                    // compute the lower address
                    minAddress = Math.Min(addressOffset + newLine.StartAddress, minAddress);
                    // compute the upper address
                    maxAddress = Math.Max(addressOffset + newLine.StartAddress + newLine.NumBytes, maxAddress);
                }
                // update address offset as needed

                if (newLine.ContainsSegmentAddressInfo)
                {
                    addressOffset = newLine.SegmentAddress;
                }

            }

            // The final line must be a valid end-of-file record, so a file with any text after
            // that record is rejected.
            if (this.m_FileLines.Count == 0 || !this.m_FileLines.Last().IsEndOfFile)
            {
                return false;
            }

            // The image spans the data range rounded up to whole 256-byte pages: for data from
            // 0x08000000 up to 0x08000310, memorySize is 0x310, giving 3 full pages plus a
            // remainder, so 4 pages and 0x400 bytes.
            int memorySize = maxAddress - minAddress;
            // page size 256byte
            int numOfPages = memorySize / (0x100); 
            if ((memorySize % (0x100)) != 0) numOfPages++;
            
            this.m_TargetMemory = new byte[numOfPages * 0x100];
            // Pre-filling means gaps between records and the padding after the last one keep the
            // fill byte.
            if (this.FillType != FillTypes.FillWithCustomChar)
            {
                this.m_TargetMemory.PopulateArray((byte)this.FillType);
            }
            else
            {
                this.m_TargetMemory.PopulateArray(this.FillCustomChar);
            }

            // Before any segment record the offset is just -minAddress; after one it is that
            // segment's base minus minAddress, so the copy index is always the absolute address
            // less minAddress.
            addressOffset = -minAddress;
            foreach (var line in this.m_FileLines)
            {
                if (line.ContainsSegmentAddressInfo)
                {
                    addressOffset = line.SegmentAddress - minAddress;
                }
                switch (line.RecordType)
                {
                    case RecordType.Data:
                        Array.Copy(line.DataBytes, 0, m_TargetMemory, addressOffset + line.StartAddress, line.NumBytes);
                        break;
                    // With ThrowException, start segment, extended linear and start linear records
                    // make the load throw NotSupportedException here, after the image was already
                    // allocated and partly filled; extended segment records pass either way.
                    case RecordType.StartSegmentAddress:
                        if (this.UnknownRecordAction == IntelHexFile.UnknownRecordActions.ThrowException)
                        {
                            throw new NotSupportedException();
                        }
                        break;
                    case RecordType.ExtendedLinearAddress:
                        if (this.UnknownRecordAction == IntelHexFile.UnknownRecordActions.ThrowException)
                        {
                            throw new NotSupportedException();
                        }
                        break;
                    case RecordType.StartLinearAddress:
                        if (this.UnknownRecordAction == IntelHexFile.UnknownRecordActions.ThrowException)
                        {
                            throw new NotSupportedException();
                        }
                        break;
                    default:
                        break;
                }
            }

            // Set only once the whole image is built, so a failed load leaves the previous value.
            this.AddressOffset = minAddress;
            return true;
        }

        /// <summary>
        /// Emits TargetMemory as data records of at most bytesInLine bytes, each at address
        /// AddressOffset plus its index. A null or empty buffer returns without creating a file.
        /// </summary>
        public void WriteBufferToHexFile(string filename, int bytesInLine = 16)
        {
            if (this.m_TargetMemory == null || this.m_TargetMemory.Length == 0)
            {
                // nothing to write, return
                return;
            }
            List<String> outLines = new List<string>(this.m_TargetMemory.Length % bytesInLine);
            // -1 can never equal a 16-bit upper half, so the first iteration always emits an
            // extended linear address record.
            int currentUpper = -1;
            for (int i = 0; i < this.m_TargetMemory.Length; )
            {
                int address = this.AddressOffset + i;
                int upper = (address >> 16) & 0xFFFF;
                if (upper != currentUpper)
                {
                    // Record with length 02, address 0000 and type 04 carrying the upper 16 bits,
                    // then its checksum computed over those two data bytes.
                    String extLine = $":020000{(byte)RecordType.ExtendedLinearAddress:X2}{upper:X4}";
                    extLine += HexFileLine.calculateCrc(extLine, 2).ToString("X2");
                    outLines.Add(extLine);
                    currentUpper = upper;
                }
                // Exclusive end index; the final line, or one reaching a 64 KB boundary, may be shorter than bytesInLine.
                int bytesToWrite = Math.Min(Math.Min(i + bytesInLine, this.m_TargetMemory.Length), i + 0x10000 - (address & 0xFFFF));
                // Example with AddressOffset 0x0800FFF8 and 16 bytes per line: the first line is
                // cut at the 64 KB boundary to 0x10000 - 0xFFF8 = 8 bytes; the next address,
                // 0x08010000, changes upper to 0x0801 and triggers a new extended record.
                int lineLength = bytesToWrite - i;
                // Addresses are written as the low 16 bits of the absolute address, preceded by an
                // extended linear address record whenever the upper 16 bits change.
                String nextOutLine = $":{lineLength:X2}{address & 0xFFFF:X4}{(byte)RecordType.Data:X2}";
                for (int j = i; j < bytesToWrite; j++)
                {
                    nextOutLine += this.m_TargetMemory[j].ToString("X2");
                }
                // The checksum is computed on the line so far; calculateCrc reads only the count,
                // address, type and lineLength data bytes, so the absent checksum field doesn't
                // matter.
                int crc = HexFileLine.calculateCrc(nextOutLine, lineLength);

                nextOutLine += crc.ToString("X2");

                outLines.Add(nextOutLine);
                i = bytesToWrite;
            }
            outLines.Add(HexFileLine.EndOfFileString);

            File.WriteAllLines(filename, outLines.ToArray());
        }

        /// <summary>
        /// Returns false only when loading fails; errors while writing surface as exceptions from
        /// File.WriteAllLines.
        /// </summary>
        public static bool ConvertHexFileTo(string inputFilename, int outBytesInLine, string outputFilename = "")
        {
            var hexFile = new IntelHexFile();
            if (!hexFile.LoadHexFile(inputFilename))
            {
                return false;
            }

            if (String.IsNullOrEmpty(outputFilename))
            {
                // For "fw.hex" and 32 bytes per line this yields "fw.32 bytes for line.hex".
                outputFilename = Path.ChangeExtension(inputFilename, String.Format(".{0} bytes for line.hex", outBytesInLine));
            }

            // Counts outside 1 to 255 become 16, since the record length field holds only two hex
            // digits.
            hexFile.WriteBufferToHexFile(outputFilename, outBytesInLine > 0 && outBytesInLine <= 0xFF ? outBytesInLine : 16);
            return true;
        }

        /// <summary>
        /// One text line of a HEX file, parsed in the constructor. Field values mean something only
        /// when IsValidLine is true, because parsing stops at the first failure.
        /// </summary>
        private class HexFileLine
        {
            public const string EndOfFileString = ":00000001FF";

            #region fields
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string m_FileLine;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int m_NumBytes;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int m_StartAddress;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private byte[] m_DataBytes;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 m_Checksum;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Boolean m_IsValidLine;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private RecordType m_RecordType = RecordType.Invalid;
            #endregion

            #region properties
            public string FileLine { get => m_FileLine; private set => m_FileLine = value; }
            public int NumBytes { get => m_NumBytes; private set => m_NumBytes = value; }
            public int StartAddress { get => m_StartAddress; private set => m_StartAddress = value; }
            public RecordType RecordType { get => m_RecordType; private set => m_RecordType = value; }
            public byte[] DataBytes { get => m_DataBytes; private set => m_DataBytes = value; }
            public Int32 Checksum { get => m_Checksum; private set => m_Checksum = value; }
            public bool IsValidLine { get => m_IsValidLine; }
            /// <summary>
            /// Adds type-specific checks on top of syntax and checksum: control records must have
            /// address field 0 and the fixed data length of their type, while data records get no
            /// further check.
            /// </summary>
            public bool IsValidRecord
            {
                get
                {
                    bool valid = IsValidLine;
                    switch (this.RecordType)
                    {
                        case RecordType.EndOfFile:
                            valid &= (NumBytes == 0 && StartAddress == 0);
                            break;
                        case RecordType.ExtendedSegmentAddress:
                            valid &= (NumBytes == 2 && StartAddress == 0);
                            break;
                        case RecordType.StartSegmentAddress:
                            valid &= (NumBytes == 4 && StartAddress == 0);
                            break;
                        case RecordType.ExtendedLinearAddress:
                            valid &= (NumBytes == 2 && StartAddress == 0);
                            break;
                        case RecordType.StartLinearAddress:
                            valid &= (NumBytes == 4 && StartAddress == 0);
                            break;
                        default:
                            break;
                    }
                    return valid;
                }
            }
            public bool IsEndOfFile
            {
                get
                {
                    return (RecordType == RecordType.EndOfFile && IsValidRecord);
                }
            }
            public bool ContainsSegmentAddressInfo
            {
                get
                {
                    return RecordType == RecordType.ExtendedSegmentAddress ||
                           RecordType == RecordType.ExtendedLinearAddress;
                }
            }
            /// <summary>
            /// For an extended linear record ":020000040800F2", the data bytes 08 00 give 0x0800
            /// &lt;&lt; 16 = 0x08000000. A segment record shifts by 4 instead, so 0x1000 gives
            /// 0x10000. Any other type, or an invalid record, yields 0.
            /// </summary>
            public int SegmentAddress
            {
                get
                {
                    if (IsValidRecord)
                    {
                        switch (RecordType)
                        {
                            case RecordType.ExtendedSegmentAddress:
                                return ((DataBytes[0] << 8) + DataBytes[1]) << 4;
                            case RecordType.ExtendedLinearAddress:
                                return ((DataBytes[0] << 8) + DataBytes[1]) << 16;
                            default:
                                break;
                        }
                    }
                    return 0;
                }
            }
            #endregion
            public HexFileLine(string line)
            {
                this.FileLine = line;
                this.m_IsValidLine = CheckIfValidLine(line);
            }

            #region Private functions
            /// <summary>
            /// Fields are stored as they are read, so on failure the earlier ones keep their parsed
            /// values and the rest stay at their defaults.
            /// </summary>
            private bool CheckIfValidLine(string line)
            {
                if (line.StartsWith(":") == false)
                {
                    // Every line starts with a ':'
                    return false;
                }
                // Byte positions count from the first character after the colon: 1 is the length,
                // 2 and 3 the address, 4 the type, 5 onward the data, and then the checksum.
                this.m_NumBytes = readBytes(line, 1, 1);
                if (this.m_NumBytes == Int32.MaxValue)
                {
                    // The line is too short to contain the proper information
                    return false;
                }
                this.m_StartAddress = readBytes(line, 2, 2);
                if (this.m_StartAddress == Int32.MaxValue)
                {
                    // The line is too short to contain the proper information
                    return false;
                }

                var recordType = readBytes(line, 4, 1);
                if (recordType == Int32.MaxValue)
                {
                    // The line is too short to contain the proper information
                    return false;
                }
                if (!Enum.IsDefined(typeof(RecordType), recordType))
                {
                    return false;
                }
                this.m_RecordType = (RecordType)recordType;

                this.m_DataBytes = new byte[this.m_NumBytes];
                for (int i = 5; i < (5 + this.m_NumBytes); i++)
                {
                    var newByte = readBytes(line, i, 1);
                    if (newByte == Int32.MaxValue)
                    {
                        // The line is too short to contain the proper information
                        return false;
                    }
                    this.m_DataBytes[i - 5] = (byte)newByte;
                }
                this.m_Checksum = readBytes(line, 5 + this.m_NumBytes, 1);
                if (this.m_Checksum == Int32.MaxValue)
                {
                    // The line is too short to contain the proper information
                    return false;
                }
                // Valid only if the stored checksum equals the one recomputed from the count,
                // address, type and data bytes.
                return calculateCrc(line, this.m_NumBytes) == this.m_Checksum;
            }

            // This function converts the "string" hex bytes to "real" bytes and extracts
            // the requested amount of bytes.
            // This requires the string to be a regex of {[0-9]|[a-f]|[A-F]}
            //      numBytes*2 {character}
            private static int readBytes(string line, int startByte, int numBytes = 1)
            {
                // Byte n occupies characters 2n-1 and 2n, so n = 1 means characters 1 and 2, right
                // after the colon. Int32.MaxValue is the failure sentinel; no value of one or two
                // bytes can reach it.
                int startLocation = (startByte * 2) - 1;
                int endLocation = startLocation + (numBytes * 2);
                if (startLocation <= 0 || startLocation > line.Length ||
                   endLocation > line.Length)
                {
                    return Int32.MaxValue;
                }
                // Parsing uses the invariant culture and accepts upper- or lower-case hex digits;
                // a sign, space or other character makes TryParse fail.
                if (!Int32.TryParse(line.Substring(startLocation, (endLocation - startLocation)), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out int value))
                    return Int32.MaxValue;
                return value;
            }

            /// <summary>
            /// Sums the count, both address bytes, the type and numDataBytes data bytes, then takes
            /// the two's complement of the low byte. For ":00000001" the sum is 1 and 0x100 - 1 =
            /// 0xFF, matching EndOfFileString. The final mask turns a zero sum into 0 rather than
            /// 0x100.
            /// </summary>
            public static int calculateCrc(string line, int numDataBytes)
            {

                int crc = 0;
                for (int i = 1; i < (5 + numDataBytes); i++)
                {
                    var newByte = readBytes(line, i, 1);
                    if (newByte == Int32.MaxValue)
                    {
                        // The line is too short to contain the proper information
                        return Int32.MaxValue;
                    }
                    crc += newByte;
                }
                crc &= 0xFF;
                crc = 0x100 - crc;
                crc &= 0xFF;
                return (crc);
            }
            #endregion
        }

        /// <summary>
        /// Values equal the record type byte in the file; Invalid is only the default before a line
        /// parses.
        /// </summary>
        public enum RecordType : int
        {
            Invalid = (-1),
            Data = 0,
            EndOfFile = 1,
            ExtendedSegmentAddress = 2,
            StartSegmentAddress = 3,
            ExtendedLinearAddress = 4,
            StartLinearAddress = 5,
        }
    }
}
