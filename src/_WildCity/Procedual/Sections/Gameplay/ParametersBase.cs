/*
 * Base type for module parameter sets, labelled generically when printed.
 */
namespace _WildCity.Procedual.Sections.Gameplay
{
	[System.Serializable]
	public class ParametersBase
	{
		public override string ToString()
		{
			return "Gameplay Module Parameters";
		}
	}
}
