/*
 * Transforms a string by XOR-ing each character with an integer key, but only for callers inside
 * the same assembly.
 */
using System.Reflection;
using System.Text;

internal class Module1
{
    /// <summary>Hands the text back unchanged; the key is not used.</summary>
    public static string SERT(string text, int key)
    {
        return text;
    }

    public static string Xor(string text, int key)
    {
        // Callers from any other assembly get null instead of text.
        if (Assembly.GetExecutingAssembly().FullName == Assembly.GetCallingAssembly().FullName)
        {
            StringBuilder result = new StringBuilder();
            string source = text;
            for (int index = 0; index < source.Length; ++index)
            {
                char current = source[index];
                // The cast keeps the low 16 bits, so applying the same key twice restores the
                // input.
                result.Append((char)(current ^ key));
            }
            return result.ToString();
        }
        return null;
    }
}
