/// <summary>
/// New user welfare payload from JSON: target, task count, guide flag and message.
/// </summary>
public struct NewUserWelfarData
{
    public float new_user_welfare_target;
    public int could_take_tasks_count;
    public bool is_need_guide;
    public string tip_msg;
    public bool is_start_take_task;
}
