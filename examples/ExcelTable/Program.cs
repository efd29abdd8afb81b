/*
 * The example of ExcelTableTools.SetValue: opens the .xls file named on the command line and, for
 * each row of its first sheet, fills a LevelDataTableData (RowID, Cols_0 … Cols_9, one cell each,
 * in that order) and prints it.
 *   dotnet run --project examples/ExcelTable -- levels.xls
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: ExcelTable FILE.xls");
            return 2;
        }

        PropertyInfo[] columns = new PropertyInfo[11];
        columns[0] = typeof(LevelDataTableData).GetProperty("RowID");
        for (int i = 0; i < 10; i++)
        {
            columns[i + 1] = typeof(LevelDataTableData).GetProperty("Cols_" + i);
        }

        ISheet sheet;
        using (FileStream file = File.OpenRead(args[0]))
        {
            sheet = new HSSFWorkbook(file).GetSheetAt(0);
        }
        for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
        {
            IRow row = sheet.GetRow(r);
            LevelDataTableData data = new LevelDataTableData();
            StringBuilder line = new StringBuilder();
            for (int c = 0; c < columns.Length; c++)
            {
                ExcelTableTools.SetValue(columns[c], data, row?.GetCell(c));
                line.Append(c == 0 ? "" : " ").Append(columns[c].Name).Append('=').Append(columns[c].GetValue(data));
            }
            Console.WriteLine(line);
        }
        return 0;
    }
}
