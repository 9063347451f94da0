// Stand-in for Sysato.TypeDescription, the type-description host that calls CreateTypeDescriptor
// and shows property values; no registry serves it.
using Moonlit.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Sysato.TypeDescription
{
    public interface ITypeDescriptorBuilder<T>
    {
        PropertyDescriptorBuilder Property<TProperty>(Expression<Func<T, TProperty>> property);
    }

    public class PropertyDescriptorBuilder
    {
        public Func<object, string> Formatter { get; private set; }

        /// <summary>
        /// Shows a stored id as the Name of the TEnumeration with that Id; where none has it, Format shows the value as it is.
        /// </summary>
        public PropertyDescriptorBuilder AddEnumerationFormatter<TEnumeration>()
            where TEnumeration : Enumeration
        {
            var enumerations = typeof(TEnumeration).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(x => x.GetValue(null)).OfType<TEnumeration>().ToList();
            Formatter = value => enumerations.FirstOrDefault(x => Equals(x.Id, value))?.Name;
            return this;
        }
    }

    public class TypeDescriptorBuilder<T> : ITypeDescriptorBuilder<T>
    {
        private readonly Dictionary<string, PropertyDescriptorBuilder> _properties = new Dictionary<string, PropertyDescriptorBuilder>();

        public PropertyDescriptorBuilder Property<TProperty>(Expression<Func<T, TProperty>> property)
        {
            var name = ((MemberExpression)property.Body).Member.Name;
            if (!_properties.ContainsKey(name))
            {
                _properties[name] = new PropertyDescriptorBuilder();
            }
            return _properties[name];
        }

        public string Format(string propertyName, object value)
        {
            _properties.TryGetValue(propertyName, out var builder);
            return builder?.Formatter?.Invoke(value) ?? value?.ToString();
        }
    }
}
