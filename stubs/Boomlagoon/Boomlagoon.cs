// Stand-in for the Boomlagoon JSON plug-in (not here): the game only imports the namespace; this placeholder lets
// `using Boomlagoon.JSON;` compile.
namespace Boomlagoon.JSON
{
	internal static class Placeholder
	{
	}
}
