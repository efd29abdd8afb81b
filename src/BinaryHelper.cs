/*
 * Reads the values of a binary table one after another, little-endian, as System.IO.BinaryReader
 * reads them: ints and floats of four bytes, bools of one byte, and strings with a 7-bit encoded
 * length before their UTF-8 bytes.
 */
using System.IO;

public class BinaryHelper
{
    private BinaryReader m_Reader;

    public BinaryHelper(byte[] bytes)
    {
        m_Reader = new BinaryReader(new MemoryStream(bytes));
    }

    public int ReadInt()
    {
        return m_Reader.ReadInt32();
    }

    public float ReadFloat()
    {
        return m_Reader.ReadSingle();
    }

    public bool ReadBool()
    {
        return m_Reader.ReadBoolean();
    }

    public string ReadString()
    {
        return m_Reader.ReadString();
    }
}
