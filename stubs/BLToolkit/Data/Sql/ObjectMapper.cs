// Stand-in for BLToolkit's object mapping: fills objects from result columns by MapField name or property name.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using BLToolkit.Mapping;

namespace BLToolkit.Data.Sql
{
    internal static class ObjectMapper
    {
        public static List<T> ReadList<T>(IDataReader reader)
        {
            var result = new List<T>();
            var members = new Action<object, object>[reader.FieldCount];
            for (int i = 0; i < reader.FieldCount; i++)
                members[i] = FindSetter(typeof(T), reader.GetName(i));

            while (reader.Read())
            {
                // BLToolkit can create a generated subclass of an abstract type, but here T itself
                // is created, so it must be concrete.
                object item = Activator.CreateInstance(typeof(T), true);
                for (int i = 0; i < members.Length; i++)
                {
                    if (members[i] != null && !reader.IsDBNull(i))
                        members[i](item, reader.GetValue(i));
                }
                result.Add((T)item);
            }
            return result;
        }

        public static T ConvertValue<T>(object value)
        {
            if (value == null || value is DBNull)
                return default(T);
            return (T)ConvertTo(value, typeof(T));
        }

        static Action<object, object> FindSetter(Type type, string column)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            MemberInfo byName = null;
            foreach (var member in type.GetMembers(flags))
            {
                if (!(member is PropertyInfo || member is FieldInfo && ((FieldInfo)member).IsPublic))
                    continue;
                var map = (MapFieldAttribute)Attribute.GetCustomAttribute(member, typeof(MapFieldAttribute));
                if (map != null && string.Equals(map.MapName, column, StringComparison.OrdinalIgnoreCase))
                {
                    byName = member;
                    break;
                }
                if (map == null && byName == null && member is PropertyInfo && ((PropertyInfo)member).GetGetMethod() != null
                    && string.Equals(member.Name, column, StringComparison.OrdinalIgnoreCase))
                    byName = member;
                if (map == null && byName == null && member is FieldInfo && string.Equals(member.Name, column, StringComparison.OrdinalIgnoreCase))
                    byName = member;
            }

            var property = byName as PropertyInfo;
            if (property != null)
            {
                var setter = property.GetSetMethod(true);
                if (setter == null)
                    return null;
                return (item, value) => setter.Invoke(item, new[] { ConvertTo(value, property.PropertyType) });
            }
            var field = byName as FieldInfo;
            if (field != null)
                return (item, value) => field.SetValue(item, ConvertTo(value, field.FieldType));
            return null;
        }

        static object ConvertTo(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
                return value;
            if (target.IsEnum)
                return Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
            if (target == typeof(Guid))
                return new Guid(value.ToString());
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }
}
