/*
 * Gives a T intersection's end and cross axes, its main situation, and all its situations.
 */
using System.Collections.Generic;

namespace Zenledex.Alu
{
    public interface ITIntersection
    {
        Axis EndAxis();

        Axis CrossAxis();

        TSituation MainSituation();

        IEnumerable<TSituation> AllSituations();
    }
}
