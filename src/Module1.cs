/*
 * Makes a string by XOR-ing each character with an integer key, and refuses callers outside its
 * own assembly.
 */
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime;
using System.Text;
using System.Windows.Forms;

internal class Module1
{
    public static string SERT(string e, int n)
    {
        // When the caller is in another assembly, the method returns null instead of text.
        if (Assembly.GetExecutingAssembly().FullName != Assembly.GetCallingAssembly().FullName)
        {
            return null;
        }
        else
        {
            StringBuilder stringBuilder = new StringBuilder();
            int i = 0;
            while (i < e.Length)
            {
                // The XOR is done on ints and then cast back to char, so only the low 16 bits of n
                // affect the result.
                stringBuilder.Append((char)(e[i] ^ n));
                i++;
            }
            return stringBuilder.ToString();
        }
    }
}
