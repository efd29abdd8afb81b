/// <summary>
/// Resource path strings. FlyCorePath and FlyCoinPath also serve as ResourcePool keys:
/// FSDestroyBlockers and AppFacade pop objects under them, and the objects are pushed back under
/// the same key. IconsPath and AudiosPath point under scriptable/ rather than prefabs/.
/// LevelDataTablePath has 20 entries, with index i naming LevelData_(i+1), so index 0 is
/// LevelData_1.
/// </summary>
public class GlobalResPath
{
    public static string TiledMapPath = "prefabs/map/TiledMap";
    public static string TiledPath = "prefabs/map/NormalTiled";
    public static string BlockPath = "prefabs/map/BaseBlock";

    public static string IconsPath = "scriptable/icons";
    public static string AudiosPath = "scriptable/audios";

    public static string BlockDestroyPath = "prefabs/effect/BaseBlockDestroy";
    public static string RedPacketPath = "prefabs/effect/RedPacket";
    public static string FlyCorePath = "prefabs/effect/FlyCore";
    public static string FlyCoinPath = "prefabs/effect/FlyCoin";

    public static string[] LevelDataTablePath = new string[] {
        "table/LevelData_1",
        "table/LevelData_2",
        "table/LevelData_3",
        "table/LevelData_4",
        "table/LevelData_5",
        "table/LevelData_6",
        "table/LevelData_7",
        "table/LevelData_8",
        "table/LevelData_9",
        "table/LevelData_10",
        "table/LevelData_11",
        "table/LevelData_12",
        "table/LevelData_13",
        "table/LevelData_14",
        "table/LevelData_15",
        "table/LevelData_16",
        "table/LevelData_17",
        "table/LevelData_18",
        "table/LevelData_19",
        "table/LevelData_20"
    };
}
