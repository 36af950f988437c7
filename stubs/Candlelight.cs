// Small replacement for Candlelight's property backing field attribute: it only marks the field.
using System;

namespace Candlelight
{
    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyBackingFieldAttribute : Attribute
    {
        public PropertyBackingFieldAttribute(string _propertyName) { }
    }
}
