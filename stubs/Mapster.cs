/*
 * Stand-in for Mapster (no version served here loads on net48): Adapt copies the properties that the
 * source and the new object share by name and type.
 */
using System;

namespace Mapster
{
    public static class TypeAdapterExtensions
    {
        public static T Adapt<T>(this object source)
        {
            if (source == null) return default(T);
            T target = Activator.CreateInstance<T>();
            foreach (var property in typeof(T).GetProperties())
            {
                var from = source.GetType().GetProperty(property.Name);
                if (property.CanWrite && from != null && from.CanRead && property.PropertyType.IsAssignableFrom(from.PropertyType))
                    property.SetValue(target, from.GetValue(source));
            }
            return target;
        }
    }
}
