/*
 * Enumerates the language choices; the last value, none, represents no language.
 */
namespace Assets._Scripts.All
{
    public enum Local
    {
        ENG,
        ISP,
        ITAL,
        GER,
        POL,
        PORT,
        RUS,
        FRA,
        GRES,
        CHI,
        CHE,
        DAU,
        none
    }
}
