/*
 * Returns the input with each character XORed by n, or null when called from another assembly.
 */
using System.Linq;
using System.Text;
using System.Reflection;

internal class Module1
{
	public static string SERT(string e, int n)
	{
		if (Assembly.GetExecutingAssembly().FullName != Assembly.GetCallingAssembly().FullName)
		{
			return null;
		}

		string value = e;
		StringBuilder result = new StringBuilder();

		for (int num = 0; num < value.Length; num++)
		{
			result.Append((char)(value[num] ^ n));
		}

		return result.ToString();
	}
}
