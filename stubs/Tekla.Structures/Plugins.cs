// Stand-in for Tekla Structures' plug-in API (Tekla.Structures.Plugins): the attributes that a
// plug-in carries, and ConnectionBase, whose Primary the host sets before Run().
using System;

namespace Tekla.Structures.Plugins
{
    public class PluginAttribute : Attribute
    {
        public PluginAttribute(string name) { }
    }

    public class PluginUserInterfaceAttribute : Attribute
    {
        public readonly string Description;

        public PluginUserInterfaceAttribute(string description)
        {
            Description = description;
        }
    }

    public class SecondaryTypeAttribute : Attribute
    {
        public SecondaryTypeAttribute(ConnectionBase.SecondaryType type) { }
    }

    public class PositionTypeAttribute : Attribute
    {
        public PositionTypeAttribute(PositionTypeEnum type) { }
    }

    public class AutoDirectionTypeAttribute : Attribute
    {
        public AutoDirectionTypeAttribute(AutoDirectionTypeEnum type) { }
    }

    public class StructuresFieldAttribute : Attribute
    {
        /// <summary>
        /// The attribute name is dropped in this stub; in Tekla it names the attribute that the
        /// field is stored under.
        /// </summary>
        public StructuresFieldAttribute(string attributeName) { }
    }

    public abstract class ConnectionBase
    {
        public enum SecondaryType
        {
            SECONDARY_NONE
        }

        public Identifier Primary { get; set; }

        public abstract bool Run();
    }
}
