using System;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace RegUtil
{
    /// <summary>
    ///     注册码校验
    /// </summary>
    public static class RegisterUtil
    {
        /// <summary>
        ///     机器码: the physical address of the first network card that has one, else the
        ///     machine name.
        /// </summary>
        public static string GetPcCode()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                string address = nic.GetPhysicalAddress().ToString();
                if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && address.Length > 0)
                {
                    return address;
                }
            }
            return Environment.MachineName;
        }

        /// <summary>
        ///     The code is valid only when it is the SHA-256 hash, in hex, of the machine code
        ///     followed by the key.
        /// </summary>
        public static bool Register(string key, string regCode)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(GetPcCode() + key));
                return string.Equals(BitConverter.ToString(hash).Replace("-", ""), regCode,
                                     StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
