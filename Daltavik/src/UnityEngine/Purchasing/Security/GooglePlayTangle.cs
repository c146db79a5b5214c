namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        public GooglePlayTangle()
        {
        }
        private static byte[] data = System.Convert.FromBase64String("mHabt2minaijwiyMtflxwJ73pXwfGe33JGYJi5iM0f3C3s0Qb80jbIlgJUSoLs7sxwM53P+nmILDb+u/2xRkdSefGkLpizkgM4/+OvrYY2kAgaUPFwGv9CEshnFGmCgDmjwQTdDbC6hh2nyeoNUwcN7XkN7B2CpRDIn+h2V223WbpQRRV3vcpGdHr04zgQIhMw4FCimFS4X0DgICAgYDAIECDAMzgQIJAYECAgPpZJH5/ao2TJA1uiM1cUX0IhzIBRsvP12PHzv9Ofv1jJyutceqC3XFNaPuwCB6do52EOTp8sWcph2yvGSIoi8ojrdpdOl6NVaQZxc1N6xbMqil1ix6jkujX92j/ExHUBmZgRZRGhNxnm0l/581Ii10YlogdgEAAgMC");
        /// <summary>
        /// This sequence is used only as the second argument in Data, beside this file's data and
        /// key.
        /// </summary>
        private static int[] order = new int[] { 8,4,9,6,5,10,6,8,10,10,11,13,13,13,14 };
        private static int key = 3;

        public static byte[] Data() {
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
