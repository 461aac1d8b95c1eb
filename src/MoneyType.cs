public enum MoneyType
{
    Glod,
    Gem,
}
