// Stand-in for the MapFan SDK's GlobalMercator (namespace incrementp.MapFan.Utilities): the game
// only constructs it.
namespace incrementp.MapFan.Utilities
{
	public class GlobalMercator
	{
	}
}
