namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        /// <summary>
        /// Decoded from Base64 once, when the class is first used.
        /// </summary>
        private static byte[] data = System.Convert.FromBase64String("iA81Z3dFCbM7l+i6UbcqqjoghJDy21AxJm3TA2rbN3ImK2QRfPnMMkGuuy0DN7NeGrd44L+xFJvpXtAIN/vycu5XGGg3iodtgwnkM3FrUEm/d2gK87vuc7FZi0ocSnO7a48BtHn3uxRl89+VIAnvfjMuzKPdiOeNkPn/5w/gdRH6yawjhW1MVWRfRkHFa3ZHRCn2c74QYpAp3YD+plGIB5sXALCSvCOpDvbSM0tIRQzs7p9x99wuQfkDK8V562zdHt/jkg7cMtlt31x/bVBbVHfbFduqUFxcXFhdXjYcttxbZRYqlI9W4dUFo4UJMObd31xSXW3fXFdf31xcXfc2WylRTmO3yIgqEi343b25cpRkhaaJKlFwICZpbZ78oiHxol9eXF1c");
        private static int[] order = new int[] { 12,4,3,6,5,10,13,11,13,11,12,13,12,13,14 };
        private static int key = 93;

        public static byte[] Data() {
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
