/*
 * Supplies the server address, application id and disconnect timeout in milliseconds for a
 * connection.
 */
namespace Geo.Client.Comm
{
	public interface IConnectionSetting
	{
		string ServerAddress { get; }
		string ApplicationId { get; }
		int DisconnectTimeoutMSec { get; }
	}
}
