/// <summary>
/// Four target kinds: three numbered types and HOSTAEGE.
/// </summary>
public enum TargetType
{
    TYPE1,
    TYPE2,
    TYPE3,
    HOSTAEGE
}
