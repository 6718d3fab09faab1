/*
 * Defines a contract for objects that turn themselves into a single string.
 */
namespace Telerik.WebControls.Serialization.TreeView
{
    internal interface IClientObject
    {
        string Serialize();
    }
}
