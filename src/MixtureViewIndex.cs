/// <summary>
/// Board slot index; the number is the slot's save index.
/// </summary>
public enum MixtureViewIndex
{
    Index_00,
    Index_01,
    Index_02,
    Index_03,
    Index_04,
    Index_05,
    Index_06,
    Index_07,
    Index_08,
    Index_09,
    Index_10,
    Index_11,
}
