/*
 * Static pass-throughs to System.IO.File that read or write a whole file at once. Missing paths or
 * failed I/O raise File's exceptions to the caller, and each write replaces any earlier content of
 * the file.
 */
using System.IO;

//reads and writes the client's files (avatars, downloads, predefined chat messages)
public static class FileHelper
{
    public static bool Exists(string path)
    {
        return File.Exists(path);
    }

    public static byte[] ReadAllBytes(string path)
    {
        return File.ReadAllBytes(path);
    }

    public static void WriteAllBytes(string path, byte[] bytes)
    {
        File.WriteAllBytes(path, bytes);
    }

    public static string ReadAllText(string path)
    {
        return File.ReadAllText(path);
    }

    public static void WriteAllText(string path, string text)
    {
        File.WriteAllText(path, text);
    }
}
