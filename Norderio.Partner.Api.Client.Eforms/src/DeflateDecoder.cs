/*
 * Decodes a compressed bit stream of blocks into bytes. Literal and back-reference symbols are
 * resolved against a sliding history of recent output. CopyInflated pumps a DeflateReader, which
 * reads each block header through BitReader and decodes that block's payload into the caller's
 * buffer, mirroring every output byte into an OutputWindow. A back-reference longer than the
 * caller's remaining space is kept in _copyLength and _copyDistance and resumed on the next Read,
 * so output can be pulled in any chunk size.
 */
using System;
using System.IO;

internal sealed class DeflateDecoder
{
    /// <summary>
    /// Copies until Read returns 0, which happens only after the last block has been fully decoded;
    /// output is written in pieces of at most 4096 bytes and is not flushed here.
    /// </summary>
    public static void CopyInflated(Stream input, Stream output)
    {
        var buffer = new byte[4096];
        var reader = new DeflateReader(input);

        int read;
        while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
        {
            output.Write(buffer, 0, read);
        }
    }

    /// <summary>
    /// Pull-based decoder whose fields persist across Read calls, so decoding can stop mid-block or
    /// mid-match and resume. A _blockType of -1 means a new header must be read before any more
    /// data.
    /// </summary>
    public sealed class DeflateReader
    {
        private const int StoredBlock = 9;
        private const int StaticBlock = 11;
        private const int DynamicBlock = 7;
        private const int EndOfBlockSymbol = 256;

        private BitReader _bits;
        private ConstantProvider? _trees;
        private bool _lastBlock;
        private int _storedRemaining;
        private long _blockStart;
        private long _blockEnd;
        private bool _finished;
        private int _copyLength;
        private bool _endOfBlock;
        private OutputWindow _window = new OutputWindow(32769);
        private int _blockType = -1;
        private int _copyDistance = -1;

        public DeflateReader(Stream stream)
        {
            _bits = new BitReader(stream);
        }

        /// <summary>
        /// Fills up to count bytes and returns fewer only once the final block is done; each
        /// exhausted block resets _blockType so the inner loop fetches the next header.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0 || _finished)
                return 0;

            var total = 0;
            while (total < count)
            {
                // ReadBlockHeader returns false only after a block flagged last has been consumed,
                // which ends the stream for all later calls.
                while (_blockType < 0 && !_finished)
                {
                    _finished = !ReadBlockHeader();
                }

                if (_finished)
                    break;

                var read = ReadBlockData(buffer, offset + total, count - total);
                if (read > 0)
                {
                    total += read;
                }
                else
                {
                    // Zero bytes from a block means it is exhausted, since count - total is always
                    // positive here.
                    _blockType = -1;
                }
            }

            return total;
        }

        /// <summary>
        /// Reads a 1-bit last-block flag and a 4-bit type code, then prepares per-type state: a
        /// byte count for stored blocks, or literal and distance trees for coded blocks.
        /// </summary>
        private bool ReadBlockHeader()
        {
            if (_lastBlock)
                return false;

            _blockStart = _bits.BitPosition;
            _lastBlock = _bits.ReadBits(1) > 0;
            _blockType = _bits.ReadBits(4);

            if (_blockType == StoredBlock)
            {
                // Stored payload is byte-aligned, so the rest of the current byte is discarded
                // before the 16-bit count field, which is XORed with a fixed mask to give the byte
                // count.
                _bits.AlignToByte();
                _storedRemaining = _bits.ReadBits(16) ^ 48843;
                _trees = null;
                _endOfBlock = true;
            }
            else if (_blockType == StaticBlock)
            {
                _storedRemaining = 0;
                _trees = DeflateTables.StaticTrees;
                _endOfBlock = false;
            }
            else if (_blockType == DynamicBlock)
            {
                ReadDynamicTrees(_bits, out var literalCodes, out var distanceCodes);
                _storedRemaining = 0;
                _trees = DeflateTables.BuildTrees(literalCodes, distanceCodes);
                _endOfBlock = false;
            }

            _blockEnd = _bits.BitPosition;
            return true;
        }

        /// <summary>
        /// Returns the number of bytes placed at offset, where 0 means the block is exhausted.
        /// Stored bytes are copied straight from the stream; coded blocks first finish any pending
        /// match, then decode symbols until the buffer is full or the end-of-block symbol appears.
        /// </summary>
        private int ReadBlockData(byte[] buffer, int offset, int count)
        {
            var start = offset;

            if (_blockType == StoredBlock)
            {
                if (_storedRemaining > 0)
                {
                    var chunk = Math.Min(count, _storedRemaining);
                    _bits.ReadRawBytes(buffer, offset, chunk);
                    // Stored bytes still enter the history so a later coded block can refer back
                    // into them.
                    _window.Write(buffer, offset, chunk);
                    _storedRemaining -= chunk;
                    offset += chunk;
                }
            }
            else if (!_endOfBlock)
            {
                if (_copyLength > 0)
                {
                    CopyMatch(buffer, ref offset, ref count);
                }

                while (count > 0)
                {
                    var symbol = ReadSymbol(_bits, _trees!.LiteralTree);
                    _endOfBlock = symbol == EndOfBlockSymbol;
                    if (_endOfBlock)
                        break;

                    // Symbols below 256 are literal bytes; 257 through 285 start a back-reference
                    // whose length comes from the symbol plus extra bits and whose distance comes
                    // from the distance tree.
                    if (symbol < 256)
                    {
                        buffer[offset++] = (byte)symbol;
                        _window.WriteByte((byte)symbol);
                        count--;
                    }
                    else if (symbol <= 285)
                    {
                        var length = ReadLength(_bits, symbol);
                        var distance = ReadDistance(_bits, _trees.DistanceTree);
                        // A distance must land inside bytes actually produced and still held in
                        // the window; e.g. after 10 bytes of output a distance of 11 is rejected.
                        if (distance <= 0 || distance > _window.windowSize || distance > _window.totalWritten)
                            throw new InvalidDataException("Back-reference distance is outside the decoded data.");
                        _copyDistance = distance;
                        // The whole match length is recorded first; CopyMatch emits what fits and
                        // leaves the rest in _copyLength for the next call.
                        _copyLength = length;
                        CopyMatch(buffer, ref offset, ref count);
                    }
                }
            }

            _blockEnd = _bits.BitPosition;
            return offset - start;
        }

        /// <summary>
        /// Emits min(_copyLength, count) bytes of a back-reference. Only min(remaining, distance)
        /// bytes exist behind the cursor, so when the length exceeds the distance that chunk is
        /// repeated, giving the periodic output an overlapping match needs. With "ab" as the last
        /// two bytes, distance 2 and length 5, "ab" is written twice and then 1 more byte, giving
        /// "ababa".
        /// </summary>
        private void CopyMatch(byte[] buffer, ref int offset, ref int count)
        {
            var remaining = Math.Min(_copyLength, count);
            var chunk = _window.ReadRecent(_copyDistance, Math.Min(remaining, _copyDistance));
            count -= remaining;
            _copyLength -= remaining;

            while (remaining > chunk.Length)
            {
                Array.Copy(chunk, 0, buffer, offset, chunk.Length);
                offset += chunk.Length;
                remaining -= chunk.Length;
                // Each emitted piece is added to the history so a resumed match reads the bytes
                // just produced.
                _window.Write(chunk, 0, chunk.Length);
            }

            Array.Copy(chunk, 0, buffer, offset, remaining);
            offset += remaining;
            _window.Write(chunk, 0, remaining);
        }

        /// <summary>
        /// Returns false when the stream ends before toSkip bytes were decoded; skipped bytes are
        /// still decoded and enter the history.
        /// </summary>
        public bool SkipBytes(int toSkip)
        {
            var scratch = new byte[1024];

            int count;
            while (toSkip > 0 && (count = Read(scratch, 0, Math.Min(1024, toSkip))) > 0)
            {
                toSkip -= count;
            }

            return toSkip <= 0;
        }

        /// <summary>
        /// Decodes and discards everything up to the end of the last block.
        /// </summary>
        public void Drain()
        {
            var buffer = new byte[1024];

            while (Read(buffer, 0, 1024) > 0)
            {
            }
        }

        /// <summary>
        /// Walks the tree one bit at a time, taking One on 1 and Zero on 0, until a leaf is
        /// reached.
        /// </summary>
        private static int ReadSymbol(BitReader reader, HuffmanNode? node)
        {
            while (node != null && !node.IsLeaf)
            {
                node = reader.ReadBits(1) > 0 ? node.One : node.Zero;
            }

            return node!.Symbol;
        }

        /// <summary>
        /// The base length and extra-bit count come from the symbol; the extra bits are added as an
        /// unsigned value.
        /// </summary>
        private static int ReadLength(BitReader reader, int symbol)
        {
            DeflateTables.GetLengthBase(symbol, out var length, out var extraBits);
            if (extraBits > 0)
            {
                return length + reader.ReadBits(extraBits);
            }

            return length;
        }

        private static int ReadDistance(BitReader reader, HuffmanNode tree)
        {
            var code = ReadSymbol(reader, tree);
            var distance = DeflateTables.DistanceBase[code];
            var extraBits = DeflateTables.DistanceExtraBits[code];
            if (extraBits > 0)
            {
                return distance + reader.ReadBits(extraBits);
            }

            return distance;
        }

        /// <summary>
        /// The header gives 257–288 literal codes, 1–32 distance codes and 4–19 code-length code
        /// lengths of 3 bits each, stored in CodeLengthOrder order; entries not sent stay 0.
        /// Literal and distance lengths are then read as one sequence and split, so a repeat run
        /// may cross from one alphabet into the other.
        /// </summary>
        private void ReadDynamicTrees(BitReader reader, out IntPair[] literalCodes, out IntPair[] distanceCodes)
        {
            var literalCount = reader.ReadBits(5) + 257;
            var distanceCount = reader.ReadBits(5) + 1;
            var codeLengthCount = reader.ReadBits(4) + 4;
            var order = DeflateTables.CodeLengthOrder;
            var codeLengthLengths = new int[19];

            for (var i = 0; i < codeLengthCount; i++)
            {
                codeLengthLengths[order[i]] = reader.ReadBits(3);
            }

            var codeLengthTree = DeflateTables.BuildTree(DeflateTables.CreateCodes(codeLengthLengths));
            var lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

            literalCodes = new IntPair[literalCount];
            for (var i = 0; i < literalCount; i++)
            {
                // Only High is set, to the code length; AssignCodes then works from these lengths.
                literalCodes[i].High = lengths[i];
            }

            DeflateTables.AssignCodes(literalCodes);

            distanceCodes = new IntPair[distanceCount];
            for (var i = 0; i < distanceCount; i++)
            {
                distanceCodes[i].High = lengths[i + literalCount];
            }

            DeflateTables.AssignCodes(distanceCodes);
        }

        /// <summary>
        /// Symbols 0–15 are lengths. Symbol 16 repeats the previous length 3–6 times, and 17 and 18
        /// skip 3–10 and 11–138 entries, which stay 0. The index advances by the run minus one
        /// because the shared index++ adds the last step: at index 5, symbol 18 with extra bits 0
        /// leaves 11 zeros and moves to 16.
        /// </summary>
        private static int[] ReadCodeLengths(BitReader reader, HuffmanNode tree, int count)
        {
            var lengths = new int[count];
            var index = 0;

            while (index < count)
            {
                var symbol = ReadSymbol(reader, tree);
                if (symbol < 16)
                {
                    lengths[index] = symbol;
                }
                else if (symbol == 16)
                {
                    var repeat = reader.ReadBits(2) + 3;
                    // A repeat needs a previous length and must not run past the table.
                    if (index == 0 || index + repeat > count)
                        throw new InvalidDataException("Code length repeat is outside the code length table.");
                    for (var i = 0; i < repeat; i++)
                    {
                        lengths[index + i] = lengths[index - 1];
                    }

                    index += repeat - 1;
                }
                else if (symbol == 17)
                {
                    var zeros = reader.ReadBits(3) + 3;
                    if (index + zeros > count)
                        throw new InvalidDataException("Code length repeat is outside the code length table.");
                    index += zeros - 1;
                }
                else if (symbol == 18)
                {
                    var zeros = reader.ReadBits(7) + 11;
                    if (index + zeros > count)
                        throw new InvalidDataException("Code length repeat is outside the code length table.");
                    index += zeros - 1;
                }

                index++;
            }

            return lengths;
        }
    }

    /// <summary>
    /// Reads bits least-significant first from a byte stream, buffering whole bytes only as needed.
    /// BitPosition counts every bit consumed, including bits discarded by AlignToByte and raw
    /// bytes.
    /// </summary>
    private sealed class BitReader
    {
        private uint _bitBuffer;
        private int _bitOffset;
        private int _bitsLoaded;
        private Stream _stream;
        internal long BitPosition;

        internal BitReader(Stream stream)
        {
            _stream = stream;
        }

        /// <summary>
        /// Loads bytes above the bits already held until count bits are available, returns them
        /// masked, then drops consumed bits. On a fresh reader, 3 bits loads one byte and leaves
        /// offset 3. Then 7 bits loads a second byte (16 loaded) and returns bits 3–9, and the
        /// shift leaves 6 bits at offset 0. Fewer than 8 unread bits remain after each call.
        /// </summary>
        internal int ReadBits(int count)
        {
            BitPosition += count;

            var needed = count - (_bitsLoaded - _bitOffset);
            while (needed > 0)
            {
                // At end of stream ReadByte returns -1 and the checked cast throws
                // OverflowException.
                _bitBuffer |= checked((uint)_stream.ReadByte()) << _bitsLoaded;
                _bitsLoaded += 8;
                needed -= 8;
            }

            var result = (int)(_bitBuffer >> _bitOffset) & ((1 << count) - 1);
            _bitOffset += count;

            // When every loaded bit is consumed the buffer is cleared, keeping later raw reads in
            // step with the stream.
            if (_bitsLoaded == _bitOffset)
            {
                _bitsLoaded = _bitOffset = 0;
                _bitBuffer = 0u;
                return result;
            }

            if (_bitOffset >= 8)
            {
                _bitBuffer >>= _bitOffset;
                _bitsLoaded -= _bitOffset;
                _bitOffset = 0;
            }

            return result;
        }

        /// <summary>
        /// Because fewer than 8 bits stay buffered, this discards only the rest of the current
        /// byte, so the next raw read starts at the following stream byte.
        /// </summary>
        internal void AlignToByte()
        {
            if (_bitsLoaded != _bitOffset)
            {
                BitPosition += _bitsLoaded - _bitOffset;
            }

            _bitsLoaded = _bitOffset = 0;
            _bitBuffer = 0u;
        }

        /// <summary>
        /// Reads straight from the stream, so it relies on AlignToByte having emptied the bit
        /// buffer; short reads are repeated until count bytes arrive.
        /// </summary>
        internal void ReadRawBytes(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                var read = _stream.Read(buffer, offset, count);
                if (read <= 0)
                    throw new EndOfStreamException("Stored block ended before all of its bytes were read.");
                BitPosition += read << 3;
                offset += read;
                count -= read;
            }
        }
    }

    /// <summary>
    /// Circular history of the last windowSize output bytes. _position is the next slot to write
    /// and the point distances are measured from; totalWritten counts every byte ever written,
    /// which bounds valid distances early in the stream.
    /// </summary>
    private sealed class OutputWindow
    {
        private byte[] _window;
        private int _position;
        internal int windowSize;
        internal long totalWritten;

        internal OutputWindow(int size)
        {
            windowSize = size;
            _window = new byte[size];
        }

        internal void WriteByte(byte value)
        {
            _window[_position++] = value;
            if (_position >= windowSize)
            {
                _position = 0;
            }

            totalWritten++;
        }

        internal void Write(byte[] buffer, int offset, int count)
        {
            totalWritten += count;

            // Only the last windowSize bytes matter, so they fill the array in order and the next
            // slot wraps to 0.
            if (count >= windowSize)
            {
                Array.Copy(buffer, offset + count - windowSize, _window, 0, windowSize);
                _position = 0;
                return;
            }

            // Split write: tail fills to the array end and head continues from index 0.
            if (_position + count > windowSize)
            {
                var tail = windowSize - _position;
                var head = _position + count - windowSize;
                Array.Copy(buffer, offset, _window, _position, tail);
                Array.Copy(buffer, offset + tail, _window, 0, head);
                _position = head;
                return;
            }

            Array.Copy(buffer, offset, _window, _position, count);
            _position += count;
            if (_position == windowSize)
            {
                _position = 0;
            }
        }

        /// <summary>
        /// Returns length bytes starting distance bytes back from _position; callers keep length
        /// &lt;= distance &lt;= windowSize. With position 2, distance 5 and length 4, wrapped is 3,
        /// so 3 bytes come from the last three slots and 1 from slot 0.
        /// </summary>
        internal byte[] ReadRecent(int distance, int length)
        {
            var result = new byte[length];

            if (_position < distance)
            {
                var wrapped = distance - _position;
                if (wrapped < length)
                {
                    Array.Copy(_window, windowSize - wrapped, result, 0, wrapped);
                    Array.Copy(_window, 0, result, wrapped, length - wrapped);
                }
                else
                {
                    Array.Copy(_window, windowSize - wrapped, result, 0, length);
                }
            }
            else
            {
                Array.Copy(_window, _position - distance, result, 0, length);
            }

            return result;
        }
    }
}
