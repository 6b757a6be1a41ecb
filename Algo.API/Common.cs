/*
 * Holds one shared constant, EmptyValue, fixed at -1e10.
 */
namespace Algo.API
{
	public class Common
	{
        public const double EmptyValue = -1e10;
	}
}
