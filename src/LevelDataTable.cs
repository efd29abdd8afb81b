/*
 * Parses a binary level table into rows keyed by row id, each holding ten int columns. Load reads
 * a row count and then that many records through the reflective base loader. It copies each
 * record's ten columns into a list so LookUpBlockerID can index them by number and return 0 for
 * any row or column that is missing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The base Load reads its eleven int properties, so each record is eleven ints: the row id and
/// then the ten column values.
/// </summary>
public class LevelDataTableData : IDataBase
{
    public int RowID
    {
        get;
        protected set;
    }

    public int Cols_0
    {
        get;
        protected set;
    }

    public int Cols_1
    {
        get;
        protected set;
    }

    public int Cols_2
    {
        get;
        protected set;
    }

    public int Cols_3
    {
        get;
        protected set;
    }

    public int Cols_4
    {
        get;
        protected set;
    }

    public int Cols_5
    {
        get;
        protected set;
    }

    public int Cols_6
    {
        get;
        protected set;
    }

    public int Cols_7
    {
        get;
        protected set;
    }

    public int Cols_8
    {
        get;
        protected set;
    }

    public int Cols_9
    {
        get;
        protected set;
    }
}

/// <summary>
/// The same row with its ten columns gathered into a list, so a column can be chosen by index.
/// </summary>
public class LevelDataTableRealData
{
    public int RowID;

    public List<int> Cols;
}


public class LevelDataTable
{
    public Dictionary<int, LevelDataTableData> m_List
    {
        get;
        protected set;
    }

    Dictionary<int, LevelDataTableRealData> m_RealList;
    /// <summary>
    /// Load must run first, because the lookup dictionary is only created there. An absent row id
    /// or a column at or past the list count gives 0; for example, row 3 with col 12 returns 0.
    /// </summary>
    public int LookUpBlockerID(int row, int col)
    {
        LevelDataTableRealData item;
        m_RealList.TryGetValue(row, out item);
        if (item != null && col < item.Cols.Count)
        {
            return item.Cols[col];
        }

        return 0;
    }

    /// <summary>
    /// Each call replaces both dictionaries. A repeated RowID in the data makes Dictionary.Add
    /// throw partway through.
    /// </summary>
    public void Load(byte[] bytes)
    {
        m_List = new Dictionary<int, LevelDataTableData>();
        m_RealList = new Dictionary<int, LevelDataTableRealData>();

        BinaryHelper helper = new BinaryHelper(bytes);
        int line = helper.ReadInt();
        for (int i = 0; i < line; i++)
        {
            LevelDataTableData data = new LevelDataTableData();
            data.Load(helper);
            m_List.Add(data.RowID, data);

            LevelDataTableRealData real = new LevelDataTableRealData();
            real.RowID = data.RowID;
            real.Cols = new List<int>();
            real.Cols.Add(data.Cols_0);
            real.Cols.Add(data.Cols_1);
            real.Cols.Add(data.Cols_2);
            real.Cols.Add(data.Cols_3);
            real.Cols.Add(data.Cols_4);
            real.Cols.Add(data.Cols_5);
            real.Cols.Add(data.Cols_6);
            real.Cols.Add(data.Cols_7);
            real.Cols.Add(data.Cols_8);
            real.Cols.Add(data.Cols_9);
            m_RealList.Add(real.RowID, real);
        }
    }
}

/// <summary>
/// Adds nothing to LevelDataTable.
/// </summary>
public class LevelDataTableConvert : LevelDataTable
{ }
