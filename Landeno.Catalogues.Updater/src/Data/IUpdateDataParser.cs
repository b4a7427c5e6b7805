/*
 * Common contract for sources that produce UpdateData items.
 */
using System.Collections.Generic;

namespace Landeno.Catalogues.Updater.Data
{
    internal interface IUpdateDataParser
    {
        IEnumerable<UpdateData> Parse();
    }
}
