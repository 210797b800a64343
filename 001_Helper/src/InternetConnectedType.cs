/*
 * Enumerates connection states: none, or connected through modem, LAN or proxy.
 */
namespace Helper
{
	public enum InternetConnectedType
	{
		/// <summary>
		/// Listed first, so a default enum value equals this member.
		/// </summary>
		NotConnected,
		ConnectedUseModem,
		ConnectedUseLAN,
		ConnectedUseProxy
	}
}
