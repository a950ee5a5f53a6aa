/*
 * Activates a product online and records the activation in the registry, tied to this machine's
 * name. Register derives a product name from the serial number and asks a remote endpoint for an
 * XML verdict. On success it writes a hash value under HKLM, and IsRegistered later recomputes
 * that value and compares it. The static fields are shared state: productName must be set before
 * the key path or hash is computed, and registerResult is overwritten by each step, so Register
 * returns whichever step ran last.
 */
using System;
using System.Text;
using System.Xml;

namespace TaldaZo
{
    internal static class Registration
    {
        private static RegisterResult registerResult = RegisterResult.None;
        /// <summary>
        /// Selects the registry path and the hashing factor; the methods that switch on it call
        /// ToUpper on it, so it must be set before they run.
        /// </summary>
        private static string productName;

        internal static RegisterResult Register(string serialNumber)
        {
            // The query string carries the derived product name, the serial number and the machine
            // name.
            productName = GetProductName(serialNumber);
            string url = string.Format("http://install.taldazo.example/InstallManager.aspx?InstallAction=UserInstall&InstallType=Full&ProductName={0}&ProductID={1}&MechineName={2}",
                productName, serialNumber, Environment.MachineName);
            if (PostToMatherShip(url))
            {
                BuildRegistryKey();
            }
            return registerResult;
        }

        /// <summary>
        /// 把信息写入注册表中
        /// </summary>
        private static void BuildRegistryKey()
        {
            // Any failure here, such as lacking the rights to write under HKLM, turns a successful
            // activation into NeedAdministration.
            try
            {
                string fullPath = GetRegistryKeyFullPath();
                string value = GetRegistryValue();
                Microsoft.Win32.Registry.LocalMachine.CreateSubKey(fullPath);
                Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(fullPath, true);
                registryKey.SetValue("Design", value);
                registerResult = RegisterResult.RegisterSuccessed;
            }
            catch
            {
                registerResult = RegisterResult.NeedAdministration;
            }
        }

        /// <summary>
        /// 检查注册表中是否有 BuildRegistryKey 写入的本机注册信息
        /// </summary>
        internal static bool IsRegistered()
        {
            // Checks only the VirtualEarthEngine key, overwriting whatever product name Register
            // set.
            productName = "VirtualEarthEngine";
            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(GetRegistryKeyFullPath());
            // A missing key gives false; otherwise the stored Design value must equal the value
            // recomputed for this machine, so a key carried over from a machine with another name
            // fails.
            return registryKey != null && GetRegistryValue().Equals(registryKey.GetValue("Design"));
        }

        /// <summary>
        /// 本机的注册信息，由加密因子和机器名计算
        /// </summary>
        private static string GetRegistryValue()
        {
            // Hashes base64(factor) + machine name + base64(factor), so the result changes with
            // either the product or the machine name.
            string encryptFactor = GetEncryptFactor();
            return Sha1Encrypt(GetBase64Encoding(encryptFactor) + Environment.MachineName + GetBase64Encoding(encryptFactor));
        }

      
        private static string GetRegistryKeyFullPath()
        {
            string fullPath = "";
            // Unknown or empty product names fall through and yield an empty path.
            switch (productName.ToUpper(System.Globalization.CultureInfo.InvariantCulture))
            {
                case "SCREENCOLORCAPTURE":
                    fullPath = @"SOFTWARE\TaldaZo\Screen Color Capture\";
                    break;
                case "VIRTUALEARTHENGINE":
                    fullPath = @"SOFTWARE\TaldaZo\MapDownloader\VirtualEarth Engine\";
                    break;
                case "GOOGLEMAPENGINE":
                    fullPath = @"SOFTWARE\TaldaZo\MapDownloader\GoogleMap Engine\";
                    break;
            }
            return fullPath;
        }

        /// <summary>
        /// 获取加密因子
        /// </summary>
        private static string GetEncryptFactor()
        {
            string factor = "";
            switch (productName.ToUpper(System.Globalization.CultureInfo.InvariantCulture))
            {
                case "SCREENCOLORCAPTURE":
                    factor = "http://www.taldazo.example/Screen Color Capture";
                    break;
                case "VIRTUALEARTHENGINE":
                    factor = "http://www.taldazo.example/Mapdownloader/VirtualEarth Engine";
                    break;
                case "GOOGLEMAPENGINE":
                    factor = "http://www.taldazo.example/Mapdownloader/GoogleMap Engine";
                    break;
            }
            return factor;
        }

        private static string GetBase64Encoding(string plainText)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Hashes the UTF-16 bytes of the input and reads the 20 hash bytes back as UTF-16, giving
        /// a 10-character string that is stored and compared as is, not as hex.
        /// </summary>
        private static string Sha1Encrypt(string plainText)
        {
            System.Security.Cryptography.SHA1CryptoServiceProvider sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            byte[] buffer = System.Text.Encoding.Unicode.GetBytes(plainText);
            byte[] sha1OutBuffer = sha1.ComputeHash(buffer);
            string result = System.Text.Encoding.Unicode.GetString(sha1OutBuffer, 0, sha1OutBuffer.Length);
            return result;
        }

        private static bool PostToMatherShip(string url)
        {
            bool result = false;
            try
            {
                XmlDocument document = new XmlDocument();
                // With no resolver and DTDs prohibited, a response containing a DTD fails to load
                // and ends as NeedInternet.
                document.XmlResolver = null;
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                using (XmlReader reader = XmlReader.Create(url, settings))
                {
                    document.Load(reader);
                }
                // A missing Activation element makes SelectSingleNode return null and the
                // InnerText access throw, which is also reported as NeedInternet.
                string activation = document.SelectSingleNode("//Activation").InnerText.Trim();
                // Only "Success", in any letter case, activates; any other text marks the serial
                // as invalid.
                if (activation.Equals("Success", StringComparison.OrdinalIgnoreCase))
                {
                    result = true;
                    registerResult = RegisterResult.RegisterSuccessed;
                }
                else
                {
                    registerResult = RegisterResult.SerialNumberInvalid;
                }
            }
            catch (Exception)
            {
                registerResult = RegisterResult.NeedInternet;
            }
            return result;
        }

        /// <summary>
        /// Reads the second dash-separated part of the serial, so "XXXX-VEE-YYYY" gives
        /// VirtualEarthEngine; fewer than two parts or an unrecognised code give an empty string.
        /// </summary>
        private static string GetProductName(string serialNumber)
        {
            string result = "";
            string[] productSymbol = serialNumber.Split(new char[] { '-' });
            if (productSymbol.Length > 1)
            {
                switch (productSymbol[1].Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture))
                {
                    case "SCC":
                        result = "ScreenColorCapture";
                        break;
                    case "VEE":
                        result = "VirtualEarthEngine";
                        break;
                    case "GME":
                        result = "GoogleMapEngine";
                        break;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Outcome reported by Register, reflecting the last step that set it.
    /// </summary>
    internal enum RegisterResult
    {
        None = 0,
        NeedInternet = 1,
        SerialNumberInvalid = 2,
        RegisterSuccessed = 3,
        NeedAdministration = 4,
    }
}
