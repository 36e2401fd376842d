/*
 * Empty event data passed when FCommonServer raises SessionOpened.
 */
using System;

namespace Lorvomex.Common.Defs
{
    public class SessionArgs : EventArgs
    {
    }
}
