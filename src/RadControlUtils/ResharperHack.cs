/*
 * Declares an internal class whose only member is an empty public constructor.
 */
namespace Telerik.RadControlUtils
{
    internal class ResharperHack
    {
        /// <since>2009.01.02</since>
        public ResharperHack()
        {
        }
    }
}
