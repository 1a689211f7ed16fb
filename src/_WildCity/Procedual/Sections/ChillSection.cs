/*
 * Adds nothing to RandomLengthSection and is marked CodeOnly.
 */
using _WildCity.Procedual.Sections.Gameplay;

namespace _WildCity.Procedual.Sections
{
    [CodeOnly]
    public class ChillSection : RandomLengthSection
    {
    }
}
