/*
 * Fills a subclass's public properties from a BinaryHelper by reflection, reading one value for
 * each string, int, float, bool or short property in the order GetProperties lists them.
 */
using System;
using System.Reflection;

public abstract class IDataBase
{
    public virtual void Load(BinaryHelper helper)
    {
        Type type = GetType();
        // The byte layout must follow this property order; a property of any other type reads no
        // bytes and keeps its current value.
        PropertyInfo[] propertyInfos = type.GetProperties();
        for (int i = 0; i < propertyInfos.Length; i++)
        {
            PropertyInfo propertyInfo = propertyInfos[i];
            if (propertyInfo.PropertyType == typeof(string))
            {
                propertyInfo.SetValue(this, helper.ReadString(), null);
            }
            else if (propertyInfo.PropertyType == typeof(int))
            {
                propertyInfo.SetValue(this, helper.ReadInt(), null);
            }
            else if (propertyInfo.PropertyType == typeof(float))
            {
                propertyInfo.SetValue(this, helper.ReadFloat(), null);
            }
            else if (propertyInfo.PropertyType == typeof(bool))
            {
                propertyInfo.SetValue(this, helper.ReadBool(), null);
            }
            else if (propertyInfo.PropertyType == typeof(short))
            {
                // Shorts are stored as ints, and the unchecked cast keeps only the low 16 bits, so
                // a stored 70000 becomes 4464.
                propertyInfo.SetValue(this, (short)helper.ReadInt(), null);
            }
        }
    }
}
