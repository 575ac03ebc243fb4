/// <summary>
/// Byte pass-through: both methods return the given array unchanged.
/// </summary>
public class CodeCompress
{
    public static byte[] Compress(byte[] input)
    {
        return input;
    }

    public static byte[] Decompress(byte[] input)
    {
        return input;
    }
}
