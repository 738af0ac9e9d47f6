// Stand-in for the CA key wrapper (global AlvoRioCA and AlvorioCaDotNet): the driver loads, but no
// USB key or certificate is inserted on this machine, so nothing is signed. Digests, the machine
// key and the string cipher are computed for real.
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

public static class AlvoRioCA
{
    public static int CAInit(string caType)
    {
        return 1;
    }

    public static int EpCertInit(int flag, string pin, string container)
    {
        return 0;
    }

    public static string GetCertSN()
    {
        return "";
    }

    public static string GetCertUnitName()
    {
        return "";
    }

    public static string GetCertConext()
    {
        return "";
    }

    public static string SignFile(string path, AlvorioCaDotNet.AlvorioCAType.EpCreateTBFileHashMode mode)
    {
        return "";
    }

    public static string HashFile(string path)
    {
        using (SHA1 sha = SHA1.Create())
        {
            return AlvorioCaDotNet.ComFunction.ToHex(sha.ComputeHash(File.ReadAllBytes(path)));
        }
    }

    public static string GetCurrentMachineKey(AlvorioCaDotNet.AlvorioCAType.EpCreateTBFileHashMode mode)
    {
        return AlvorioCaDotNet.ComFunction.HashString(MachineIdentity() + "|" + mode);
    }

    public static string GetCurrentMachineKey2()
    {
        return AlvorioCaDotNet.ComFunction.HashString("2|" + MachineIdentity());
    }

    public static string EncryptStr(string key, string plain)
    {
        using (Aes aes = Aes.Create())
        using (SHA256 sha = SHA256.Create())
        {
            byte[] k = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            aes.Key = k;
            byte[] iv = new byte[16];
            Array.Copy(k, 16, iv, 0, 16);
            aes.IV = iv;
            using (ICryptoTransform enc = aes.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(plain ?? "");
                return Convert.ToBase64String(enc.TransformFinalBlock(data, 0, data.Length));
            }
        }
    }

    private static string MachineIdentity()
    {
        StringBuilder sb = new StringBuilder(Environment.MachineName);
        foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
        {
            if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            {
                sb.Append('|').Append(nic.GetPhysicalAddress());
            }
        }
        return sb.ToString();
    }
}

namespace AlvorioCaDotNet
{
    public class AlvorioCAType
    {
        public enum EpCreateTBFileHashMode
        {
            EpCreateTBFileHashModeStd,
            EpCreateTBFileHashModeNewStd
        }
    }

    public static class ComFunction
    {
        public static string HashString(string s)
        {
            using (SHA1 sha = SHA1.Create())
            {
                return ToHex(sha.ComputeHash(Encoding.UTF8.GetBytes(s ?? "")));
            }
        }

        internal static string ToHex(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
