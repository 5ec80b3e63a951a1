// Stand-in for the host's framework: the definition of a user field.
using System;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;

namespace Fensanix.Foundation.Data.Sbo.Attributes
{
    /// <summary>
    /// A user field: its name, description and size. The stand-in holds character fields only.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class SboColumnDefinitionAttribute : Attribute
    {
        public SboColumnDefinitionAttribute(string name, string description, SboFieldType type, int size, SboFieldSubType subType)
        {
            Name = name;
            Description = description;
            Size = size;
        }

        public string Name { get; }

        public string Description { get; }

        public int Size { get; }

        public Type SboBOColumnConverterType { get; set; }

        public string DefaultValue { get; set; }
    } //class
} //namespace
