using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Turns the save object into bytes and back, keeping its runtime type, and reads and writes the
/// save file.
/// </summary>
public static class DatFileTools
{
    public static byte[] Object2Bytes(object obj)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            new BinaryFormatter().Serialize(stream, obj);
            return stream.ToArray();
        }
    }

    /// <summary>
    /// Gives back an object of the type that was written.
    /// </summary>
    public static object Bytes2Object(byte[] bytes)
    {
        using (MemoryStream stream = new MemoryStream(bytes))
        {
            return new BinaryFormatter().Deserialize(stream);
        }
    }

    /// <summary>
    /// Overwrites the whole file.
    /// </summary>
    public static void SaveToDat(string path, byte[] bytes)
    {
        File.WriteAllBytes(path, bytes);
    }

    public static byte[] ReadFormDat(string path)
    {
        return File.ReadAllBytes(path);
    }
}
