/*
 * Each test builds real NPOI cells in a new HSSF workbook, sets one Row property from them through
 * SetValue by reflection and checks the result; the second test also hooks
 * Application.logMessageReceived to catch the error logged for a type SetValue does not convert.
 */
using System.Reflection;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using UnityEngine;
using Xunit;

/// <summary>
/// ExcelTableTools.SetValue on real NPOI cells.
/// </summary>
public class ExcelTests
{
    /// <summary>
    /// One property per kind SetValue is tried on; Unsupported is a double, the type the second
    /// test expects to be refused.
    /// </summary>
    public class Row
    {
        public int Number { get; set; }
        public float Fraction { get; set; }
        public short Small { get; set; }
        public string Name { get; set; }
        public bool Flag { get; set; }
        public double Unsupported { get; set; }
    }

    /// <summary>
    /// The property is looked up by name, so a misspelt name passes a null PropertyInfo.
    /// </summary>
    private static bool Set(string property, Row row, ICell cell)
    {
        return ExcelTableTools.SetValue(typeof(Row).GetProperty(property), row, cell);
    }

    [Fact]
    public void SetValueConvertsCellsAndGivesDefaultsForMissingOrWrongKindCells()
    {
        IRow cells = new HSSFWorkbook().CreateSheet("levels").CreateRow(0);
        ICell positive = cells.CreateCell(0);
        positive.SetCellValue(3.7);
        ICell negative = cells.CreateCell(1);
        negative.SetCellValue(-3.7);
        ICell text = cells.CreateCell(2);
        text.SetCellValue("Ann");
        ICell zero = cells.CreateCell(3);
        zero.SetCellValue(0);
        Row row = new Row();

        // 3.7 gives 3 and -3.7 gives -3: the integer kinds truncate toward zero rather than round
        // or floor.
        Assert.True(Set("Number", row, positive));
        Assert.Equal(3, row.Number);
        Set("Number", row, negative);
        Assert.Equal(-3, row.Number);
        Set("Fraction", row, positive);
        Assert.Equal(3.7f, row.Fraction);
        Set("Small", row, negative);
        Assert.Equal((short)-3, row.Small);
        Set("Name", row, text);
        Assert.Equal("Ann", row.Name);
        // A nonzero number such as -3.7 reads as true, and 0 reads as false.
        Set("Flag", row, negative);
        Assert.True(row.Flag);
        Set("Flag", row, zero);
        Assert.False(row.Flag);

        // Missing or wrong-kind cells still report success and get the type's default: 0 for a
        // null cell, an empty string for a number, false for text.
        Assert.True(Set("Number", row, null));
        Assert.Equal(0, row.Number);
        Set("Name", row, positive);
        Assert.Equal("", row.Name);
        Set("Flag", row, text);
        Assert.False(row.Flag);
    }

    [Fact]
    public void SetValueRefusesAnUnsupportedTypeAndLogsAnError()
    {
        string logged = null;
        // The event is static, so the listener is removed in finally to keep it out of later
        // tests.
        Application.LogCallback listener = (condition, stackTrace, type) => logged = type + " " + condition;
        Application.logMessageReceived += listener;
        try
        {
            ICell cell = new HSSFWorkbook().CreateSheet("levels").CreateRow(0).CreateCell(0);
            cell.SetCellValue(2.5);
            Assert.False(Set("Unsupported", new Row(), cell));
            Assert.StartsWith("Error 不支持的类型：System.Double Unsupported", logged);
        }
        finally
        {
            Application.logMessageReceived -= listener;
        }
    }
}
