using System.IO;
using Xunit;

/// <summary>
/// The level tables: BinaryHelper's format read by LevelDataTable.
/// </summary>
public class TableTests
{
    [Fact]
    public void LevelDataTableAnswersTheStoredCellsAndZeroForAMissingRow()
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(2);
        for (int row = 1; row <= 2; row++)
        {
            writer.Write(row);
            for (int col = 0; col < 10; col++)
            {
                writer.Write(row * 10 + col);
            }
        }
        LevelDataTable table = new LevelDataTable();
        table.Load(stream.ToArray());

        Assert.Equal(10, table.LookUpBlockerID(1, 0));
        Assert.Equal(29, table.LookUpBlockerID(2, 9));
        Assert.Equal(0, table.LookUpBlockerID(3, 0));
    }
}
