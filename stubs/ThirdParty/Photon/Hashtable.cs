// Stand-in for the Photon client SDK (ExitGames.Client.Photon): the SDK's key/value table type.
// The client only names it in a using alias.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
	}
}
