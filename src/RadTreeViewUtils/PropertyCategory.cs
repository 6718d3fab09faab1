/*
 * Gathers property category names as public string constants; each value equals its field name
 * except ClientSideEvents, which holds "Client-side events".
 */
using System;

namespace Telerik.RadTreeviewUtils
{
    public class PropertyCategory
    {
        public const string Appearance = "Appearance";        
        public const string Behavior = "Behavior";
        public const string Data = "Data";        
        public const string Layout = "Layout";
        public const string Misc = "Misc";
        public const string Licensing = "Licensing";
        public const string Effects = "Effects";
        public const string Action = "Action";
        /// <summary>
        /// Const values are compiled into the callers, so a changed value reaches them only once
        /// they are rebuilt.
        /// </summary>
        public const string ClientSideEvents = "Client-side events";
    }
}
