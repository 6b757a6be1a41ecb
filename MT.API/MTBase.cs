/*
 * Derives from AlgoBase without adding or overriding any members.
 */
using Algo.API;
  

namespace MT.API
{
    public class MTBase : AlgoBase
    { 
    }
}
