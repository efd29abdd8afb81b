/*
 * Fills one reflected property of a row object from a spreadsheet cell read through NPOI. It
 * supports string, int, float, bool and short properties. A missing cell, or a cell of the wrong
 * kind, writes the type's default value (empty string, 0 or false) instead of failing.
 */
using System;
using System.Reflection;
using UnityEngine;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;

public class ExcelTableTools
{
    /// <summary>
    /// Returns false, and logs an error, only for a property type it does not support. On any
    /// supported type it returns true, even when it wrote a default.
    /// </summary>
    public static bool SetValue<T>(PropertyInfo info, T obj, ICell cell)
    {
        if (info.PropertyType == typeof(string))
        {
            if (cell != null && cell.CellType == CellType.String)
            {
                info.SetValue(obj, cell.StringCellValue, null);
            }
            else
            {
                info.SetValue(obj, "", null);
            }
        }
        else if (info.PropertyType == typeof(int))
        {
            if (cell != null && cell.CellType == CellType.Numeric)
            {
                // The cast truncates toward zero, so a cell value of 3.7 becomes 3 and -3.7
                // becomes -3.
                info.SetValue(obj, (int)cell.NumericCellValue, null);
            }
            else
            {
                info.SetValue(obj, 0, null);
            }
        }
        else if (info.PropertyType == typeof(float))
        {
            if (cell != null && cell.CellType == CellType.Numeric)
            {
                info.SetValue(obj, (float)cell.NumericCellValue, null);
            }
            else
            {
                info.SetValue(obj, 0f, null);
            }
        }
        else if (info.PropertyType == typeof(bool))
        {
            if (cell != null && cell.CellType == CellType.Numeric)
            {
                // Bools are stored as numbers: 0 is false and any other value, such as 1 or -2, is
                // true. A text cell "TRUE" is not numeric, so it gives false.
                info.SetValue(obj, cell.NumericCellValue != 0, null);
            }
            else
            {
                info.SetValue(obj, false, null);
            }
        }
        else if (info.PropertyType == typeof(short))
        {
            if (cell != null && cell.CellType == CellType.Numeric)
            {
                info.SetValue(obj, (short)cell.NumericCellValue, null);
            }
            else
            {
                info.SetValue(obj, (short)0, null);
            }
        }
        else
        {
            Debug.LogError("不支持的类型：" + info.PropertyType + " " + info.Name);
            return false;
        }

        return true;
    }
}
