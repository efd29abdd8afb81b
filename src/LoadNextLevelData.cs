/// <summary>
/// Next-level payload from JSON that carries only the highest level number.
/// </summary>
public struct LoadNextLevelData
    {
        public int highest_level;
    }
