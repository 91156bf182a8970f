/*
 * Wraps one MemoryStream with a BinaryWriter and a BinaryReader so that a message can be built and
 * parsed in the same buffer. Every read and write goes through the shared stream position. After
 * writing, set Position back to the start before reading the data. The numbers use
 * BinaryReader/BinaryWriter byte order, which is little-endian. Strings are UTF-8, either with a
 * 16-bit byte-count prefix (WriteUTF/ReadUTF) or raw with the length supplied by the caller
 * (WriteUTFBytes/ReadUTFBytes).
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// Action 消息二进制编码类
/// </summary>
public class ByteArray
{
	/// <summary>
	/// Shared by the reader and the writer, so writing advances the position that the next read
	/// starts from.
	/// </summary>
	MemoryStream _memoryStream;
	BinaryWriter _dataOutput;
	BinaryReader _dataInput;

	/// 初始化一个空的二进制编码数组
	public ByteArray()
	{
		_memoryStream = new MemoryStream ();
		_dataOutput = new BinaryWriter (_memoryStream);
		_dataInput = new BinaryReader (_memoryStream);
	}
	
	/// <summary>
	/// Uses the given stream as it is, without copying it or changing its position.
	/// </summary>
	public ByteArray(MemoryStream ms)
	{
		_memoryStream = ms;
		_dataOutput = new BinaryWriter (_memoryStream);
		_dataInput = new BinaryReader (_memoryStream);
	}
	/// 用数组初始话编码对象
	public ByteArray (byte[] buffer)
	{
		_memoryStream = new MemoryStream ();
		// Copies the bytes into a new growable stream, so later writes do not touch the caller's
		// array.
		_memoryStream.Write (buffer, 0, buffer.Length);
		// Rewinds to the start so the first read returns buffer[0]; without this, reads would
		// begin at the end and fail.
		_memoryStream.Position = 0;
		_dataOutput = new BinaryWriter (_memoryStream);
		_dataInput = new BinaryReader (_memoryStream);
	}
	///编码数组长亿，只读
	public uint Length {
		get { return (uint)_memoryStream.Length; }
	}	
	///编码数组位置，定位数据用
	public uint Position {
		get { return (uint)_memoryStream.Position; }
		set { _memoryStream.Position = (long)value; }
	}
	/// 数组可用长度
	public uint BytesAvailable {
		// Bytes left to read from the current position, for example Length 10 and Position 4 give
		// 6; the result is only meaningful while Position is not past Length.
		get { return this.Length - this.Position; }
	}
	/// 返回编码数组 数据不可读
	public byte[] GetBuffer ()
	{
		// Returns the stream's internal array, which can be longer than Length because it includes
		// unused capacity.
		return _memoryStream.GetBuffer ();
	}
	/// 返回编码数组 数据可读
	public byte[] ToArray ()
	{
		// Copies exactly Length bytes, whatever the current Position is.
		return _memoryStream.ToArray ();
	}
	
	internal MemoryStream MemoryStream {
		get { return _memoryStream; }
	}
	
	public bool ReadBoolean ()
	{
		return _dataInput.ReadBoolean ();
	}
	/// 读byte
	public byte ReadByte ()
	{
		return _dataInput.ReadByte ();
	}
	
	/// <summary>
	/// Fills bytes from index offset onward with bytes read from this stream; a length of 0 means
	/// everything left in BytesAvailable.
	/// </summary>
	public void ReadBytes (byte[] bytes, uint offset, uint length)
	{
		///当length为0的会话 数组中的数据全读出
		int count = (int)(length != 0 ? length : this.BytesAvailable);		
		for (int i = 0; i < count; i++) {
			bytes [i + offset] = ReadByte ();
		}
	}
	
	public void ReadBytes (ByteArray bytes, uint offset, uint length)
	{		
		// Saved so the target's read position is unchanged after it has been filled.
		uint p = bytes.Position;
		
		int count = (int)(length != 0 ? length : this.BytesAvailable);			
		for (int i = 0; i < count; i++) {
			///指针定位
			bytes._memoryStream.Position = i + offset;
			bytes._memoryStream.WriteByte (ReadByte ());
		}

		bytes.Position = p;
	}
	
	public void ReadBytes (ByteArray bytes)
	{
		ReadBytes (bytes, 0, 0);
	}
	///读double
	public double ReadDouble ()
	{
		return _dataInput.ReadDouble ();
	}
	///读float
	public float ReadFloat ()
	{
		return _dataInput.ReadSingle ();
	}
	///读int
	public int ReadInt ()
	{
		return _dataInput.ReadInt32 ();
	}
	///读unit
	public ulong ReadUInt64 ()
	{
		return _dataInput.ReadUInt64 ();
	}
	///读long
	public Int64 ReadInt64 ()
	{
		return _dataInput.ReadInt64 ();
	}
	///读short
	public short ReadShort ()
	{
		return _dataInput.ReadInt16 ();
	}

	public byte ReadUnsignedByte ()
	{
		return _dataInput.ReadByte ();
	}
	
	public uint ReadUnsignedInt ()
	{
		return _dataInput.ReadUInt32 ();
	}
	
	public ushort ReadUnsignedShort ()
	{
		return _dataInput.ReadUInt16 ();
	}
	///读string
	public string ReadUTF ()
	{
		// Reads the unsigned 16-bit byte count written by WriteUTF, then that many UTF-8 bytes.
		uint n = _dataInput.ReadUInt16 ();
		return ReadUTFBytes (n);
	}
	///读string
	public string ReadUTFBytes (uint length)
	{
		if (length == 0)
			return string.Empty;
		// throwOnInvalidBytes is true, so malformed UTF-8 raises an exception instead of being
		// replaced.
		UTF8Encoding UTF8 = new UTF8Encoding (false, true);
		byte[] bytes = _dataInput.ReadBytes((int)length);		
		return UTF8.GetString (bytes, 0, bytes.Length);
	}

	/// 写bool
	public void WriteBoolean (bool value)
	{
		_dataOutput.Write (value);
	}
	
	public void WriteByte (byte value)
	{
		_dataOutput.Write (value);
	}
	///写byte[]
	public void WriteBytes (byte[] bytes, int offset, int length)
	{
		_dataOutput.Write (bytes, offset, length);
	}
	///写double
	public void WriteDouble (double value)
	{
		_dataOutput.Write (value);
	}
	///写float
	public void WriteFloat (float value)
	{
		_dataOutput.Write (value);
	}
	///写int
	public void WriteInt (int value)
	{
		_dataOutput.Write (value);
	}
	///写short
	public void WriteShort (short value)
	{
		_dataOutput.Write (value);
	}
	///写int
	public void WriteUnsignedInt (uint value)
	{
		_dataOutput.Write (value);
	}
	///写string
	public void WriteUTF (string value)
	{
		UTF8Encoding UTF8 = new UTF8Encoding ();
		// The prefix is a byte count, not a character count; a character outside ASCII takes two
		// to four bytes.
		int byteCount = UTF8.GetByteCount (value);		
		byte[] bytes = UTF8.GetBytes (value);
		
		WriteShort ((short)byteCount);
		if (bytes.Length > 0)
			_dataOutput.Write (bytes);
	}
	///写string
	public void WriteUTFBytes (string value)
	{
		UTF8Encoding UTF8 = new UTF8Encoding ();
		// No length prefix is written, so the reader must know the byte count and pass it to
		// ReadUTFBytes.
		byte[] bytes = UTF8.GetBytes (value);
		if (bytes.Length > 0)
			_dataOutput.Write (bytes);
	}
	/// 把整个二进制编码数组打印为字符串
	public string ToString ()
	{
		// Decodes the whole buffer from byte 0 as UTF-8, whatever the read position is.
		byte[] bytes = ToArray ();
		return Encoding.UTF8.GetString (bytes, 0, bytes.Length);
	}

	public void Dispose(){
		_dataInput = null;
		_dataOutput = null;
		_memoryStream.Dispose();
	}
}
