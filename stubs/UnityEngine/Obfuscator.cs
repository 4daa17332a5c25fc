// Stand-in for Unity's receipt-validation obfuscator: the store receipt data in the tangle
// classes stays encoded here; nothing decodes it.
namespace UnityEngine.Purchasing.Security
{
	public static class Obfuscator
	{
		public static byte[] DeObfuscate(byte[] data, int[] order, int key)
		{
			throw new System.NotSupportedException("The store receipt data stays encoded here; nothing decodes it.");
		}
	}
}
