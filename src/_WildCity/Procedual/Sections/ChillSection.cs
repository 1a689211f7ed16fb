using _WildCity.Procedual.Objects;
using _WildCity.Procedual.Sections.Gameplay;

namespace _WildCity.Procedual.Sections
{
    /// <summary>
    /// Rest stretch: inherits random length and adds no special content.
    /// </summary>
    [Code.CodeOnly]
    public class ChillSection : RandomLengthSection
    {
    }
}
