/*
 * Checks the level tables: one test writes a table by hand in the binary layout
 * LevelDataTable.Load reads and looks cells up, the other loads the game's twenty tables through a
 * GameRun and compares them.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The level tables: BinaryHelper's format read by LevelDataTable.
/// </summary>
public class TableTests
{
    [Fact]
    public void LevelDataTableAnswersTheStoredCellsAndZeroForAMissingRow()
    {
        // Layout: an int row count, then for each row an int key and ten int cells; cell value is
        // row * 10 + col, so row 2 column 9 holds 29.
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
        // Row 3 was never written, so its lookup is expected to answer 0.
        Assert.Equal(0, table.LookUpBlockerID(3, 0));
    }

    [Fact]
    public void TheTwentyTablesLoadAsDistinctMapsRowByRow()
    {
        using (GameRun run = new GameRun())
        {
            ResourceManager resources = ResourceManager.Instance;
            Assert.Equal(20, resources.LevelDatas.Count);
            // Joining each map's tiles into one string and counting distinct strings shows no two
            // maps are the same.
            Assert.Equal(20, resources.LevelDatas.Select(level => string.Concat(level.TiledDatas)).Distinct().Count());
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 1, 2, 3, 4, 5, 3 }, resources.LevelDatas[0].TiledDatas.Take(11));
        }
    }
}
