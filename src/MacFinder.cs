using System.Collections.Generic;
using System.Net.NetworkInformation;

public class MacFinder
{
	// The MAC addresses of this machine's network interfaces, upper-case hex without separators.
	public static string[] GetMacAddress()
	{
		List<string> macs = new List<string>();
		foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces()) {
			string mac = nic.GetPhysicalAddress().ToString();
			if (mac != string.Empty)
				macs.Add(mac);
		}
		return macs.ToArray();
	}
}
