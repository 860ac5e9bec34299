/// <summary>
/// Two error cases as enum values: SYTEM_ERROR is 0, NOT_JOINED is 1.
/// </summary>
public enum AlmlError {
    SYTEM_ERROR,
    NOT_JOINED,
}
