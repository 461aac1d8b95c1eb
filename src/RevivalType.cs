public enum RevivalType
{
    Heart,
    RV,
}
