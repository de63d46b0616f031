/*
 * Gathers host details for the game client (MAC address, IPv4 address, screen resolution, machine
 * name, OS version and a readable OS name) through static getters that share one lazily created
 * instance. Each getter checks its cached string, fills it on first use from System.Net,
 * NetworkInformation, Environment or Unity's Screen, and returns that cached copy from then on. An
 * empty string marks a value as not yet obtained, so a lookup that fails or finds nothing is tried
 * again on the next call. The MAC and IP lookups run only when the constructor detected WINDOWS;
 * on other platforms they return an empty string.
 */
namespace Assets.Scripts.Utils

{
    using UnityEngine;
    using System;
    using System.Net;
    using System.Net.NetworkInformation;

    internal class WinEnvironment
    {
        private static WinEnvironment _inst;

        /// <summary>
        /// Created on first access by any static getter, and the constructor runs InitPlatform at
        /// that point, so the platform is fixed before any lookup checks it.
        /// </summary>
        private static WinEnvironment Instance
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new WinEnvironment();
                }
                return _inst;
            }
        }
        /// <summary>
        /// InitPlatform assigns only WINDOWS or MAC; no code here sets ANDROID or IPHONE, so those
        /// platforms stay UNDEDINED.
        /// </summary>
        private enum Platform
        {
            UNDEDINED = -1,
            WINDOWS,
            ANDROID,
            IPHONE,
            MAC,
        };
        private Platform m_platform = Platform.UNDEDINED;
        /// <summary>
        /// Result caches: string.Empty means not fetched yet, which is why every getter compares
        /// against it before looking anything up.
        /// </summary>
        private string m_deviceID;
        private string m_osName;
        private string m_osVersion;
        private string m_deviceName;
        private string m_screen;
        private string m_ip;
        private string m_macAddress;
        public WinEnvironment()
        {
            m_deviceID = m_osName = m_osVersion = m_deviceName = string.Empty;
            m_screen = m_ip = m_macAddress = string.Empty;
            InitPlatform();
        }

        /// <summary>
        /// Maps Environment.OSVersion.Platform onto the private enum once: Win32NT or Win32Windows
        /// give WINDOWS, MacOSX gives MAC, and anything else, such as Unix, leaves UNDEDINED, which
        /// also turns off the MAC and IP lookups.
        /// </summary>
        private void InitPlatform()
        {
            if (m_platform == Platform.UNDEDINED)
            {
                OperatingSystem os = Environment.OSVersion;
                PlatformID pid = os.Platform;

                if (pid == PlatformID.Win32NT || pid == PlatformID.Win32Windows)
                {
                    m_platform = Platform.WINDOWS;

                    return;
                }
                if (pid == PlatformID.MacOSX)
                {
                    m_platform = Platform.MAC;
                }
            }
        }


        public static string GetMacAddress()
        {

            // Skipped when a value is already cached or the platform is not WINDOWS; in both cases
            // the current cache is returned, and it may be empty.
            if (Instance.m_macAddress == string.Empty && Instance.m_platform == Platform.WINDOWS)
            {
                try
                {
                    NetworkInterface[] msc = NetworkInterface.GetAllNetworkInterfaces();
                    foreach (NetworkInterface ni in msc)
                    {
                        if (ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                        {
                            // PhysicalAddress.ToString gives hex digits with no separators; there
                            // is no break, so with several Ethernet adapters the last one
                            // enumerated overwrites the earlier ones.
                            Instance.m_macAddress = ni.GetPhysicalAddress().ToString();
                        }
                    }
                }
                catch
                {
                    // Any exception from enumerating adapters is logged and swallowed, which
                    // leaves the cache empty so the next call retries.
                    Debug.Log("cannot get mac");
                }
            }
            return Instance.m_macAddress;

        }
        public static string GetSreenSize()
        {
            if (Instance.m_screen == string.Empty)
            {
                // Cached as "width*height", for example 1920 and 1080 give "1920*1080"; once
                // cached, later resolution changes are not picked up.
                Instance.m_screen = Screen.currentResolution.width.ToString() + "*" + Screen.currentResolution.height.ToString();
            }
            return Instance.m_screen;

        }
        public static string GetIP()
        {
            if (Instance.m_ip == string.Empty && Instance.m_platform == Platform.WINDOWS)
            {
                try
                {
                    string HostName = System.Net.Dns.GetHostName();
                    //得到本机的IP地址结构
                    IPHostEntry IpEntry = Dns.GetHostEntry(HostName);
                    //轮循取得本机IP


                    for (int i = 0; i < IpEntry.AddressList.Length; i++)
                    {

                        // Only IPv4 addresses are kept and IPv6 ones are skipped; each match
                        // overwrites the previous one, so the last IPv4 entry in AddressList wins.
                        if (IpEntry.AddressList[i].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            Instance.m_ip = IpEntry.AddressList[i].ToString();
                        }
                    }

                }
                catch
                {
                    Debug.Log("cannot get ip");
                }
            }
            return Instance.m_ip;
        }
        public static string GetDeviceName()
        {
            if (Instance.m_deviceName == string.Empty)
            {
                Instance.m_deviceName = Environment.MachineName;
            }
            return Instance.m_deviceName;
        }
        public static string GetOsVersion()
        {
            if (Instance.m_osVersion == string.Empty)
            {
                Instance.m_osVersion = Environment.OSVersion.Version.ToString();
            }
            return Instance.m_osVersion;

        }
        /// <summary>
        /// The device ID is simply the MAC address; when GetMacAddress returns empty (not Windows,
        /// or no Ethernet adapter) the ID stays empty and is recomputed on every call.
        /// </summary>
        public static string GetDeviceID()
        {
            if (Instance.m_deviceID == string.Empty)
            {
                Instance.m_deviceID = GetMacAddress();
            }
            return Instance.m_deviceID;
        }
        public static string GetOsName()
        {
            if (Instance.m_osName == string.Empty)
            {
                OperatingSystem os = Environment.OSVersion;
                // The PlatformID enum is cast to int because GetOsNameByVersion compares raw
                // values, where 1 is Win32Windows and 2 is Win32NT.
                Instance.m_osName = GetOsNameByVersion((int)os.Platform, os.Version.Major, os.Version.Minor);
            }
            return Instance.m_osName;
        }
        /// <summary>
        /// Turns a platform id and major/minor version into a display name: (2, 6, 1) returns
        /// "Windows7", while (2, 6, 3) matches no branch and returns "Windows unknow".
        /// </summary>
        public static string GetOsNameByVersion(int platformID, int major, int minor)
        {
            if (platformID == 1 && major == 4)
            {
                if (minor == 0)
                {
                    return "Windows95";
                }
                else if (minor == 10)
                {
                    return "Windows98";
                }
                else if (minor == 90)
                {
                    return "WindowsMe";
                }
                return "Windows unknow";
            }
            else if (platformID == 2)
            {
                if (major == 3 && minor == 0)
                {
                    return "WindowsNT3.5";
                }
                else if (major == 4 && minor == 0)
                {
                    return "WindowsNT4.0";
                }
                else if (major == 5 && minor == 0)
                {
                    return "Windows2000";
                }
                else if (major == 5 && minor == 1)
                {
                    return "WindowsXP";
                }
                else if (major == 5 && minor == 2)
                {
                    return "Windows2003";
                }
                else if (major == 6 && minor == 0)
                {
                    return "WindowsVista";
                }
                else if (major == 6 && minor == 1)
                {
                    return "Windows7";
                }
                else if (major == 6 && minor == 2)
                {
                    return "Windows8";
                }
                else if (major == 10 && minor == 0)
                {
                    return "Windows10";
                }
                return "Windows unknow";
            }
            else
            {
                // For ids other than 1 and 2 it returns the enum name of the running process's
                // platform, read from Environment again rather than from the platformID argument.
                return Environment.OSVersion.Platform.ToString();
            }
        }
    }
}
