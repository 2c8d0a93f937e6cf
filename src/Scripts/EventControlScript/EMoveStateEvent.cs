/// <summary>
/// Three event states, with NONE as 0, the enum's default value.
/// </summary>
public enum EMoveStateEvent
{
    NONE,
    ON_POSITIVE,
    ON_NEGATIVE
}
