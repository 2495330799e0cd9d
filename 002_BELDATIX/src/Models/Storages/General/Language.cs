/*
 * Enumerates the UI languages; English is zero, the default, and members are numbered by position,
 * so inserting one shifts later values.
 */
namespace BELDATIX.Models.Storages.General;

public enum Language
{
    English,
    TraditionalChinese,
    SimplifiedChinese,
    French,
    German,
    Arabic,
    SpanishIntl,
    Italian,
    BahasaIndonesia,
    Polish,
    PortugueseBrazilian,
    Thai,
    Vietnamese,
    Korean,
    Japanese,
    Russian,
    Turkish,
}
