/// <summary>
/// Kinds of mission task; a Task's title is the enum name, such as "Eat".
/// </summary>
public enum TaskType
{
    None,
    Eat
}
