/// <summary>
/// Game status parsed from JSON; when guide_needed is true, User sets the level guide.
/// </summary>
public struct GameStatusData
{
    public string head_image_url;
    public string user_name;
    public bool guide_needed;
    public long coin_value;
    public int highest_level;
    public bool task_finished_not_reward;
}
