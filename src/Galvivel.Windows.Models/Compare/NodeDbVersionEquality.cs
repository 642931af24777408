/*
 * Lets hash sets and LINQ operators such as Distinct treat update points as equal when their id
 * strings match. Same-reference and null cases are handled first.
 */
using Galvivel.Windows.Models.Broker;
using System.Collections.Generic;

namespace Galvivel.Windows.Models.Compare
{
    public class NodeDbVersionEquality : IEqualityComparer<NodeDbUpdateInfoDTO>
    {

        public bool Equals(NodeDbUpdateInfoDTO x, NodeDbUpdateInfoDTO y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null)) return false;
            if (ReferenceEquals(y, null)) return false;
            // Objects of different runtime types never compare equal, even when they share an id.
            if (x.GetType() != y.GetType()) return false;
            return x.id == y.id ;
        }




        public int GetHashCode(NodeDbUpdateInfoDTO obj)
        {
           return obj.id.GetHashCode();
        }
    }
}
